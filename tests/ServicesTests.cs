/*
 * Drives the game through newline-separated command scripts and checks the services around play:
 * the Android storage permission, sharing, the rate-us panel, sound settings, language, analytics
 * and the 4:3 layout. Each check reads either the text that Run returns or the saved settings and
 * scene objects directly. Restart starts the game again on the same saved data, so a value written
 * before it, such as a granted permission or sound turned off, is what the later checks expect to
 * find.
 */
using System;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
	const string Share = "I'm booping snoots! Come and boop with me: https://share.example/boop-the-snoot";

	//Starts again with that setting
	void RestartWith(string setting, string value, Action check)
	{
		Environment.SetEnvironmentVariable(setting, value);
		Restart();
		check();
	}

	[Fact]
	public void TheStoragePermissionIsAskedFromApi23UntilGranted()
	{
		// API 22 is below the level the test name gives, so the menu comes up with no permission
		// popup.
		RestartWith("BOOP_OS", "Android OS 5.1 / API-22 (LMY47D/1234)", () => Assert.DoesNotContain("popup \"Permissions\"", ToMenu()));

		RestartWith("BOOP_OS", "Android OS 7.0 / API-24 (NRD90M/1234)", () =>
		{
			Assert.Contains("popup \"Permissions\"", ToMenu());
			// Ok on the explanation leads to the Allow/Deny choice; Deny then offers Retry/Cancel
			// and leaves the granted flag false.
			Assert.Contains("[Allow] [Deny]", Run("click Ok\nshow"));
			Assert.Contains("[Retry] [Cancel]", Run("click Deny\nshow"));
			Assert.False(SaveLoad.GameSettings.IsAndroidPermissionGranted);
			// Each denial offers Retry again
			Assert.Contains("[Retry] [Cancel]", Run("click Retry\nclick Deny\nshow"));
			Run("click Retry\nclick Allow");
			Assert.True(SaveLoad.GameSettings.IsAndroidPermissionGranted);

			Run("quit");
			// After a quit and a Restart, the granted flag keeps the popup away.
			Restart();
			Assert.DoesNotContain("popup", ToMenu());
		});
	}

	[Fact]
	public void PetInfoSharesTheTextAndTheResultAScreenshot()
	{
		ToMenu();
		// The pet info share outputs the share text after a colon; the share on the result screen
		// adds a screenshot to the same text.
		Assert.Contains(": " + Share, Run("click Info\nwait 1\nclick PetShare"));

		Run("click Home\nwait 1");
		SkipTutorial();
		PlayToResult();
		Assert.Contains("share: screenshot: " + Share, Run("click Share\nwait 1"));
		ShareButtonScript screenshot = host.Scene.Result.GetComponent<ShareButtonScript>();
		Assert.Equal(screenshot.ScreenShotPanel.rect.size, screenshot.RectScreenShot.size);
		Assert.Matches(@"buttons:.* PlayAgain\b", Run("show"));
	}

	[Fact]
	public void RateUsOpensOnEveryFifthSessionsResultUntilAnswered()
	{
		ToMenu();
		SkipTutorial();
		SaveLoad.GameSettings.SessionCount = 3;
		// Each result raises SessionCount by one, so 3 becomes 4 here and no panel shows; the next
		// result makes it 5, a fifth session, and the panel opens.
		Assert.DoesNotContain("ReviewMessage", PlayToResult());

		string review = PlayToResult("PlayAgain");
		Assert.Contains("ReviewMessage: \"Enjoying the game? Show us some love!\"", review);
		Assert.DoesNotContain("RemindMeLater", review);
		// Four stars counts as a like and brings the store choice; RemindMeLater closes the panel
		// without setting IsRateUsShown, so the panel can come back.
		string liked = Run("click Star4\nshow");
		Assert.Contains("ReviewMessage: \"Thank you! Would you rate us in the store?\"", liked);
		Assert.Matches(@"buttons:.* NoThanks RemindMeLater TakeMeToStore\b", liked);
		Assert.DoesNotContain("ReviewMessage", Run("click RemindMeLater\nshow"));
		Assert.False(SaveLoad.GameSettings.IsRateUsShown);

		SaveLoad.GameSettings.SessionCount = 9;
		// 9 becomes 10, the next fifth session, so the panel shows again; going to the store then
		// sets IsRateUsShown.
		Assert.Contains("ReviewMessage", PlayToResult("PlayAgain"));
		Assert.Contains("open URL: https://store.example/android/boopthegame", Run("click Star5\nclick TakeMeToStore"));
		Assert.True(SaveLoad.GameSettings.IsRateUsShown);

		SaveLoad.GameSettings.SessionCount = 14;
		// 15 is also a fifth session, but IsRateUsShown now keeps the panel closed.
		Assert.DoesNotContain("ReviewMessage", PlayToResult("PlayAgain"));
	}

	[Fact]
	public void TwoStarsOrFewerOfferFeedbackAndNoThanksAlsoStopsTheRateUs()
	{
		ToMenu();
		GameController.instance.UI.OpenReviewPanel();
		string disliked = Run("click Star2\nshow");
		Assert.Contains("ReviewMessage: \"Sorry to hear that. Tell us how we can do better.\"", disliked);
		Assert.Matches(@"buttons:.* NoThanks Feedback\b", disliked);
		Assert.DoesNotContain("TakeMeToStore", disliked);
		Assert.Contains("open URL: mailto:contact@studio.example?subject=FEEDBACK", Run("click Feedback"));
		Assert.True(SaveLoad.GameSettings.IsRateUsShown);

		SaveLoad.GameSettings.IsRateUsShown = false;
		GameController.instance.UI.OpenReviewPanel();
		Assert.DoesNotContain("ReviewMessage", Run("click Star1\nclick NoThanks\nshow"));
		Assert.True(SaveLoad.GameSettings.IsRateUsShown);
	}

	[Fact]
	public void SoundAndMusicTogglesAreSavedAndObeyed()
	{
		ToMenu();
		AudioSource music = host.Scene.Audio.musicSource;
		Assert.Contains("sliders: SoundSlider=1 MusicSlider=1 VibrationSlider=1", Run("click Settings\nwait 1\nshow"));
		Assert.True(music.isPlaying);
		// Each toggle flips its slider from 1 to 0, and turning music off stops the music source.
		Assert.Contains("sliders: SoundSlider=0 MusicSlider=0 VibrationSlider=0", Run("click Sound\nclick Music\nclick Vibration\nshow"));
		Assert.False(music.isPlaying);
		Run("click Music");
		Assert.True(music.isPlaying);

		SkipTutorial();
		Run("click Home\nwait 1\nclick Play\nwait 0.1");
		Assert.False(host.Scene.Audio.boopFx.isPlaying);

		Run("quit");
		Restart();
		ToMenu();
		// Only the music was turned back on, so the restart finds sound and vibration still off.
		Assert.Contains("sliders: SoundSlider=0 MusicSlider=1 VibrationSlider=0", Run("click Settings\nwait 1\nshow"));
		Run("click Sound\nclick Home\nwait 1\nclick Play\nwait 0.1");
		Assert.True(host.Scene.Audio.boopFx.isPlaying);
	}

	[Fact]
	public void TheLanguageButtonsSwitchTheLabelsAndTheGameTexts()
	{
		ToMenu();
		Assert.Contains("StoreTitle: \"Store\"", Run("click Store\nwait 1\nshow"));
		Assert.Matches(@"buttons:.* English German\b", Run("click Home\nwait 1\nclick Settings\nwait 1\nshow"));
		Run("click German\nclick Home\nwait 1");
		Assert.Contains("StoreTitle: \"Shop\"", Run("click Store\nwait 1\nshow"));
		// The German texts reach the pet unlock dialog as well as the store title.
		string unlock = Run("click Home\nwait 1\nclick Right\nwait 1\nclick Lock\nshow");
		Assert.Contains("UnlockText: \"Cola freischalten für 3 Sterne?\"", unlock);
		Assert.Contains("YesText: \"Ja\"", unlock);
	}

	[Fact]
	public void GameEventsReachTheAnalyticsSdkWithTheirParameters()
	{
		ToMenu();
		Assert.True(Analytics.Flurry.SessionStarted);
		// The same event appears both in the command output and in the analytics SDK's recorded
		// event list.
		Assert.Contains("analytics: Viewed New Character {Method=Arrow, Character Moved To=Cola}", Run("click Right\nwait 1"));
		Assert.Contains("Viewed New Character {Method=Arrow, Character Moved To=Cola}", Analytics.Flurry.Events);
	}

	[Fact]
	public void OnA4To3ScreenTheLockButtonAndTheRingMoveByTheIPadOffsets()
	{
		ToMenu();
		Assert.Equal(CameraScaler.ASPECT_RATIO._16_9, CameraScaler.AspectRatio);
		Run("click Right\nwait 1");
		Assert.Equal(Vector2.zero, Host.FindButton("Lock").GetComponent<RectTransform>().anchoredPosition);

		// 1536x2048 is portrait with 2048/1536 = 4/3, so the scaler picks the 4:3 ratio; 3 stars
		// is just enough to unlock the pet and bring up the ring.
		RestartWith("BOOP_SCREEN", "1536x2048", () =>
		{
			ToMenu();
			Assert.Equal(CameraScaler.ASPECT_RATIO._4_3, CameraScaler.AspectRatio);
			SaveLoad.PlayerProfile.Currency = 3;
			Run("click Right\nwait 1");
			Vector2 offset = new Vector2(CameraScaler.IPAD_X_OFFSET, CameraScaler.IPAD_Y_OFFSET);
			Assert.Equal(offset, Host.FindButton("Lock").GetComponent<RectTransform>().anchoredPosition);
			Run("click Lock\nclick Yes\nwait 1");
			Assert.Equal(offset, host.Scene.DownloadRing.GetComponent<RectTransform>().anchoredPosition);
		});
	}
}
