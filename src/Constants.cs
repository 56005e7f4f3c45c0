public static class Constants
{
	//Seconds of time gate that one star fast forwards
	public const int FAST_FORWARD_FACTOR = 10;

	//How far in front of the nose the finger stops
	public const float FINGER_NOSE_DISTANCE = 2f;

	public const int INTERSTITIAL_ADS_AT_EVERY_X_COUNT = 3;
	public const int RATE_US_EVERY_X_COUNT = 5;

	//Inventory key of the pet granted through charity
	public const string CHARITY_CHARACTER_NAME = "Milla";

	//Achievements
	public const string achievement10BoopsAchieved = "achievement_10_boops";
	public const string achievement50BoopsAchieved = "achievement_50_boops";
	public const string achievement100BoopsAchieved = "achievement_100_boops";
	public const string achievement500BoopsAchieved = "achievement_500_boops";
	public const string achievement5PerfectBoopsWithinOneSession = "achievement_5_perfect_boops";
	public const string achievement10PerfectBoopsWithinOneSession = "achievement_10_perfect_boops";
	public const string achievementEarned20Stars = "achievement_earned_20_stars";
	public const string achievementUnlockedMsSparkles = "achievement_unlocked_charity_pet";
	public const string achievementLoveForAnimals = "achievement_love_for_animals";

	//Leaderboard
	public const string leaderboardHighScore = "leaderboard_high_score";

	//The game's own card on the Boop 'Em All page and its links
	public const string BOOP_THE_GAME_INSTA = "boopthegame";
	public const string BOOP_THE_GAME_INSTA_URL = "https://social.example/boopthegame/";
	public const string BOOP_THE_GAME_ANDROID_URL = "https://store.example/android/boopthegame";
	public const string BOOP_THE_GAME_IOS_URL = "https://store.example/ios/boopthegame";

	//Keys of the language file
	public enum LangId
	{
		unknown,
		best,
		boop,
		bravo,
		cant_fast_forward,
		close,
		confirm_fast_forward,
		downloading,
		excellent,
		expert,
		great,
		missed,
		new_pets_available,
		no,
		not_enough,
		one_star_to_go,
		or,
		perfect,
		rate_us,
		share_text,
		show_love,
		sorry,
		spectacular,
		star,
		stars,
		store,
		timegate,
		unbelievable,
		unlock_charity,
		unlock_confirm,
		when_you_donate,
		x_stars_to_go,
		yes,
		birthday,
		gender,
		download_failed,
		notify_title,
		notify_unlocked,
		signing_in,
		signed_in,
		sign_in_failed
	}

	/// <summary>
	/// The pet's details for the pet info page: birthday, gender and bio.
	/// </summary>
	public static string getBio(string name)
	{
		CharacterModel model = SaveLoad.Inventory.Characters[name];

		return LanguageManager.getText(LangId.birthday) + " " + model.DOB + "\n" +
			LanguageManager.getText(LangId.gender) + " " + model.Gender + "\n\n" +
			model.Bio;
	}
}
