/*
 * Plays rounds of the first pet, Kush, through player commands and checks scoring, streaks, bonus
 * stars, the progress bar, the result screen, the tutorial, pausing and audio. StartRound reaches
 * the menu and presses Play with the tutorial already marked as seen. BoopOnNose, SnoutBoop and
 * Miss then release the hand near the nose, on the snout or far from the pet, and show prints the
 * round's state. The tests also read live objects: the heart animators, Kush's CharacterModel
 * counters, Social.Reports and the AudioController's sources.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	//From a fresh start past the tutorial: a round of the first pet
	string StartRound()
	{
		ToMenu();
		return Play();
	}

	string Play()
	{
		// The tutorial flag is set before Play so the round starts directly. Without it a fresh
		// save would run the tutorial first, as AFreshSaveRunsTheTutorialOnItsFirstPlay shows.
		SkipTutorial();
		return Run("click Play\nwait 1\nshow");
	}

	//Releases with the finger on the snout: within its radius (1.5) but outside the nose's (0.5)
	string SnoutBoop()
	{
		Run("hold");
		// Steps one frame at a time until the fingertip is within 1 unit of the nose, which lies
		// between the nose radius of 0.5 and the snout radius of 1.5. After 300 frames it gives up
		// and releases wherever the hand is.
		for (int i = 0; i < 300 && Vector2.Distance(host.Scene.Hand.FingerTipPosition, GameController.instance.nosePosition) > 1f; i++)
		{
			Engine.Step();
		}
		return Run("release\nshow");
	}

	static Animator Heart(int n)
	{
		// Takes the first active object named Heart1, Heart2 and so on, and throws if no such
		// object is active.
		return Host.ActiveObjects().First(go => go.name == "Heart" + n).GetComponent<Animator>();
	}

	static CharacterModel Kush
	{
		get { return SaveLoad.Inventory.Characters["Kush"]; }
	}

	[Fact]
	public void BoopsScoreByWhereTheHandIsReleased()
	{
		string start = StartRound();
		Assert.Contains("buttons: Pause", start);
		Assert.Contains("score 0  strikes 0", start);

		string perfect = BoopOnNose();
		Assert.Matches("BoopText: \"(Great|Bravo)!\"", perfect);
		// A nose boop scores 2, which shows as the first score digit.
		Assert.Contains("ScoreDigit1: \"2\"", perfect);
		Assert.Contains("score 2  strikes 0", perfect);

		Run("wait 1");
		string normal = SnoutBoop();
		Assert.Contains("BoopText: \"Boop!\"", normal);
		Assert.Contains("ScoreDigit1: \"1\"", normal);
		// The snout boop adds 1, so the score is 2 + 1 = 3.
		Assert.Contains("score 3  strikes 0", normal);
		Assert.Contains("Score: \"3\"", Run("wait 1\nshow"));

		string missed = Miss();
		Assert.Contains("BoopText: \"Missed!\"", missed);
		Assert.Contains("score 3  strikes 1", missed);
		// Each miss pops one heart: Heart1 on the first miss and Heart2 on the second.
		Assert.Equal("LifePop", Heart(1).CurrentClipName);
		Miss();
		Assert.Equal("LifePop", Heart(2).CurrentClipName);
	}

	[Fact]
	public void PerfectStreaksScoreFiveAndTenAndReportAchievements()
	{
		StartRound();
		for (int i = 0; i < 4; i++)
		{
			BoopOnNose();
		}
		string fifth = BoopOnNose();
		Assert.Matches("BoopText: \"(Perfect|Excellent)!\"", fifth);
		Assert.Contains("ScoreDigit1: \"5\"", fifth);
		// Four nose boops at 2 each make 8, and the fifth in the streak scores 5, giving 13.
		Assert.Contains("score 13 ", fifth);

		for (int i = 0; i < 4; i++)
		{
			BoopOnNose();
		}
		string tenth = BoopOnNose();
		Assert.Matches("BoopText: \"(Expert|Spectacular|Unbelievable)!!\"", tenth);
		Assert.Contains("ScoreDigit1: \"1\"\nScoreDigit2: \"0\"", tenth);
		// Four more nose boops at 2 take 13 to 21, and the tenth in the streak scores 10, giving
		// 31. The 10 is printed as two digits, "1" and "0".
		Assert.Contains("score 31 ", tenth);

		Assert.Contains("progress achievement_5_perfect_boops 100", Social.Reports);
		Assert.Contains("progress achievement_10_perfect_boops 100", Social.Reports);
		Assert.Contains("progress achievement_10_boops 100", Social.Reports);
	}

	[Fact]
	public void EveryFifthBoopSpawnsABonusStarThatBoopingCollects()
	{
		// The pet's stars are all earned, so the progress bar pays none and only the bonus star counts
		ToMenu();
		Kush.CurrencyEarned = Kush.CapCurrencyAt;
		Play();
		for (int i = 0; i < 4; i++)
		{
			Assert.DoesNotContain("  star ", BoopOnNose());
		}
		Assert.Contains("  star (0.00, 0.30)", BoopOnNose());
		// Not collected: gone after three revolutions
		Assert.DoesNotContain("  star ", Run("wait 6.5\nshow"));

		for (int i = 0; i < 4; i++)
		{
			BoopOnNose();
		}
		Assert.Contains("  star ", BoopOnNose());
		// The hand reaches the nose within a revolution's first half, while the star passes in front
		Assert.Contains("  star ", BoopOnNose());
		// The collection shows only after a short wait. By 0.6 s the star is gone and the profile
		// holds exactly one star.
		string after = Run("wait 0.6\nshow");
		Assert.Contains("Currency: \"1\"", after);
		Assert.DoesNotContain("  star ", after);
		Assert.Equal(1, SaveLoad.PlayerProfile.Currency);
	}

	[Fact]
	public void TheProgressBarPaysItsShownStarsAtEachCheckpointUpToThePetsCap()
	{
		ToMenu();
		// This leaves three stars before the cap. The first checkpoint, after five snout boops,
		// pays 1 (Currency 1). Ten more boops pay the remaining 2 (Currency 3), after which the
		// progress bar is no longer shown.
		Kush.CurrencyEarned = Kush.CapCurrencyAt - 3;
		Play();
		for (int i = 0; i < 5; i++)
		{
			SnoutBoop();
		}
		Assert.Contains("Currency: \"1\"", Run("wait 2\nshow"));
		Assert.Equal(1, Kush.CurrencyUnlocked);

		for (int i = 0; i < 10; i++)
		{
			SnoutBoop();
		}
		string capped = Run("wait 2\nshow");
		Assert.Contains("Currency: \"3\"", capped);
		Assert.DoesNotContain("ProgressSlider", capped);
		Assert.Equal(Kush.CapCurrencyAt, Kush.CurrencyEarned);
	}

	[Fact]
	public void ThreeMissesEndInTheResultScreenThenPlayAgainAndHome()
	{
		StartRound();
		BoopOnNose();
		Miss();
		Miss();
		Miss();
		// The round's only boop was on the nose, so the result score is 2. The wait of 5 lets the
		// result's buttons appear.
		string result = Run("wait 5\nshow");
		Assert.Contains("state RESULT", result);
		Assert.Contains("RibbonText: \"SCORE\"", result);
		// A first session's result never counts as a high score
		Assert.DoesNotContain("sound: Highscore", result);
		Assert.Contains("ResultScore: \"2\"", result);
		Assert.Contains("ResultBest: \"BEST  2\"", result);
		Assert.Contains("ResultProgressText: \"3 stars to go\"", result);
		Assert.Contains("buttons: Home PlayAgain ResultHome Share ResultCharity SocialProfile", result);
		Assert.Contains("score leaderboard_high_score 2", Social.Reports);

		// One star short of the next pet: this round's first checkpoint earns it
		SaveLoad.PlayerProfile.Currency = SaveLoad.Inventory.Characters["Cola"].Cost - 1;
		// UpdateCurrency is called after the profile is set directly, so the UI shows Cost - 1
		// stars and a single paid star makes the next pet affordable.
		GameController.instance.UI.UpdateCurrency();
		string again = Run("click PlayAgain\nwait 1\nshow");
		Assert.Contains("state GAME", again);
		Assert.Contains("score 0  strikes 0", again);
		BoopOnNose();
		BoopOnNose();
		BoopOnNose();
		Run("wait 2");
		Miss();
		Miss();
		Miss();
		string best = Run("wait 5\nshow");
		Assert.Contains("RibbonText: \"NEW HIGHSCORE\"", best);
		Assert.Contains("sound: Highscore", best);
		// Three nose boops make 2 + 2 + 2 = 6, which beats the stored best of 2.
		Assert.Contains("ResultBest: \"BEST  6\"", best);
		Assert.Contains("ResultProgressText: \"New pets available!\"", best);
		// The regex only needs NewPets to appear somewhere before PlayAgain.
		Assert.Matches("buttons: .*NewPets.* PlayAgain ResultHome", best);
		Assert.Equal(6, SaveLoad.PlayerProfile.HighScore);
		Assert.Contains("score leaderboard_high_score 6", Social.Reports);

		Assert.Contains("state MENU", Run("click ResultHome\nwait 1\nshow"));
	}

	[Fact]
	public void AFreshSaveRunsTheTutorialOnItsFirstPlay()
	{
		ToMenu();
		string first = Run("click Play\nwait 2.5\nshow");
		Assert.Contains("\"Tap and Hold anywhere on the screen \"", first);
		// The tutorial's first step lists no buttons at all.
		Assert.Contains("buttons:\n", first);
		Assert.Contains("Release your finger!", Run("hold\nwait 1\nshow"));
		Assert.Contains("\"Great job! \"", Run("release\nshow"));
		// Five more nose boops, each after a 3-second pause, carry the tutorial to its end.
		for (int i = 0; i < 5; i++)
		{
			Run("wait 3");
			BoopOnNose();
		}
		string after = Run("wait 1\nshow");
		Assert.DoesNotContain("Tutorial", after);
		Assert.Contains("buttons: Pause", after);
		Assert.True(SaveLoad.GameSettings.TutorialShown);

		// Quitting and restarting on the same data folder shows that the tutorial flag was saved.
		Run("quit");
		Restart();
		ToMenu();
		string second = Run("click Play\nwait 1\nshow");
		Assert.DoesNotContain("Tutorial", second);
		Assert.Contains("buttons: Pause", second);
	}

	[Fact]
	public void BackPausesARoundAndResumeGoesOn()
	{
		StartRound();
		string paused = Run("back\nshow");
		Assert.Contains("buttons: Resume Home", paused);
		// A touch while paused neither moves the hand nor boops
		Assert.Contains("hand (0.00, -6.70)", Run("hold\nwait 0.5\nshow"));
		Assert.Contains("score 0  strikes 0", Run("release\nshow"));

		Assert.Contains("buttons: Pause", Run("click Resume\nwait 0.5\nshow"));
		Assert.Contains("score 2", BoopOnNose());
		// The first back pauses the round and the second resumes it, so the playing buttons
		// return.
		Assert.Contains("buttons: Pause", Run("back\nback\nwait 0.5\nshow"));
		// Back pauses the round, and Home on the pause screen leaves to the menu.
		Assert.Contains("state MENU", Run("back\nclick Home\nwait 1\nshow"));

		// On a result, Back goes to the menu
		Assert.Contains("state RESULT", PlayToResult());
		Assert.Contains("state MENU", Run("back\nwait 1\nshow"));
	}

	[Fact]
	public void PlayFadesTheMenuMusicOutForAGameTrackAndSplashBoopsAndEarningPlayTheirSounds()
	{
		AudioController audio = AudioController.instance;
		Assert.Contains("sound: Splash", ToMenu());
		SkipTutorial();
		Assert.True(audio.musicSource.isPlaying);
		Assert.Equal("MenuTheme", audio.musicSource.clip.name);

		Run("click Play\nwait 0.3");
		// Within 0.3 s of Play, the menu music has faded to half volume or lower while PlayDog
		// plays on the boop source.
		Assert.InRange(audio.musicSource.volume, 0f, 0.5f);
		Assert.Equal("PlayDog", audio.boopFx.clip.name);
		Assert.True(audio.boopFx.isPlaying);
		Run("wait 0.7");
		Assert.StartsWith("GameTrack", audio.musicSource.clip.name);
		Assert.True(audio.musicSource.isPlaying);
		// One second after Play, a game track runs at full volume.
		Assert.Equal(1f, audio.musicSource.volume);

		BoopOnNose();
		Assert.Equal("Plus1_2", audio.boopFx.clip.name);
		Assert.True(audio.boopFx.isPlaying);
		Miss();
		Assert.Equal("Missed", audio.boopFx.clip.name);
		Assert.True(audio.boopFx.isPlaying);

		// The full bar pays its star over the earning loop, which stops once it is paid
		BoopOnNose();
		BoopOnNose();
		Assert.Contains("sound: CurrencyEarnA", Run("wait 2"));
		// efxSource_III carries the earning loop, which must have stopped once the star is paid.
		Assert.False(audio.efxSource_III.isPlaying);

		// Back pauses the round and Home leaves it, which brings the menu theme back.
		Run("back\nclick Home\nwait 1");
		Assert.Equal("MenuTheme", audio.musicSource.clip.name);
		Assert.True(audio.musicSource.isPlaying);
	}
}
