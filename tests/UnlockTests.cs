/*
 * Covers unlocking pets with stars: the time gate, fast forward, too few stars, bundle downloads
 * that succeed, fail or come from a kept copy, the charity pet and the cross promo. ToPet sets the
 * star count before moving along the carousel, and EndTimeGate rewrites a pet's saved DownloadDate
 * so that the next wait finds the gate over. A Restart with an empty urlMap leaves the downloads
 * with no network to reach, which the failure and cache cases depend on.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

public class UnlockTests : GameTest
{
	static CharacterModel Pet(string name)
	{
		// Returns the saved inventory entry itself, which the cases read and change in place.
		return SaveLoad.Inventory.Characters[name];
	}

	//The menu with that many stars, the pet that many Right presses from the first one in front
	string ToPet(int rights, int stars)
	{
		ToMenu();
		SaveLoad.PlayerProfile.Currency = stars;
		// UpdateCurrency brings the shown star count in line with the value just set.
		GameController.instance.UI.UpdateCurrency();
		for (int i = 0; i < rights; i++)
		{
			Run("click Right\nwait 1");
		}
		return Run("show");
	}

	//Ends the pet's time gate as the wall clock would
	static void EndTimeGate(string name)
	{
		// Dates the download one second earlier than the gate interval allows; with an interval of
		// 30 seconds, the date is set 31 seconds back.
		Pet(name).DownloadDate = DateTime.Now.AddSeconds(-Pet(name).TimeGateInterval - 1).ToString();
	}

	[Fact]
	public void UnlockingWithStarsRunsTheTimeGateThenThePetPlays()
	{
		Assert.Matches(@"buttons:.* Lock\b", ToPet(1, 40));
		Assert.True(OneSignal.Initialized);
		Assert.Equal(0, OneSignal.PermissionAsked);
		Assert.Contains("UnlockText: \"Unlock Cola for 3 stars?\"", Run("click Lock\nshow"));

		string gate = Run("click Yes\nwait 1\nshow");
		// Unlocking Cola costs 3 stars, so 40 becomes 37 as the gate starts; the countdown reads
		// between 00:20 and 00:39.
		Assert.Contains("Currency: \"37\"", gate);
		Assert.Contains("RingMessage: \"Cola unlocks in\"", gate);
		Assert.Matches("RingStatus: \"00:[23][0-9]\"", gate);
		Assert.Matches(@"buttons:.* FastForward\b", gate);
		Assert.DoesNotMatch(@"buttons:.* (Lock|Play)\b", gate);
		// Starting the gate also calls the notification plugin's Init and asks for the push
		// permission once.
		Assert.Contains(".DailyNotifyPlugin.Init(1, 1, ", gate);
		Assert.Equal(1, OneSignal.PermissionAsked);
		Assert.Equal(37, SaveLoad.PlayerProfile.Currency);

		EndTimeGate("Cola");
		string open = Run("wait 1\nshow");
		Assert.Matches(@"buttons:.* Play\b", open);
		Assert.DoesNotContain("RingStatus", open);
		Assert.Contains("StarCountText: \"0/20\"", open);
		Assert.True(Pet("Cola").IsUnlocked);
		Assert.Contains("state GAME", Run("click Play\nwait 1\nshow"));
	}

	[Fact]
	public void AGateEndingWhileAnotherRunsShowsItsPetPlayable()
	{
		ToPet(1, 40);
		Run("click Lock\nclick Yes\nwait 1");
		// A second pet is marked as downloaded; the gate that ends must still show Cola as
		// playable.
		Pet("Tiffo").IsDownloaded = true;

		EndTimeGate("Cola");
		string open = Run("wait 1\nshow");
		Assert.Matches(@"buttons:.* Play\b", open);
		Assert.DoesNotContain("RingStatus", open);
	}

	[Fact]
	public void FastForwardUnlocksAtOnceForStarsOrOffersTheStore()
	{
		ToPet(1, 3);
		Run("click Lock\nclick Yes\nwait 1");
		// The 3-star unlock left 0 stars, under the 3 that fast forward costs.
		string poor = Run("click FastForward\nshow");
		Assert.Contains("PopupMessage: \"You need 3 stars to fast forward.\"", poor);
		Assert.Contains("PopupYesText: \"Store\"", poor);
		Run("click PopupNo");

		SaveLoad.PlayerProfile.Currency = 5;
		Assert.Contains("PopupMessage: \"Unlock Cola now for 3 stars?\"", Run("click FastForward\nshow"));
		// Fast forward takes 3 of the 5 stars, leaving 2, and cancels the notification 1 that the
		// gate set up.
		string open = Run("click PopupYes\nwait 1\nshow");
		Assert.Contains(".DailyNotifyPlugin.CancelNotification(1)", open);
		Assert.Contains("Currency: \"2\"", open);
		Assert.Matches(@"buttons:.* Play\b", open);
		Assert.True(Pet("Cola").IsUnlocked);
	}

	[Fact]
	public void UnlockingWithoutEnoughStarsOpensTheStore()
	{
		ToPet(1, 2);
		// 2 stars is under the 3-star price, so the store opens and nothing is charged or
		// downloaded.
		string store = Run("click Lock\nclick Yes\nwait 1\nshow");
		Assert.Contains("menu INVENTORY", store);
		Assert.Contains("Currency: \"2\"", store);
		Assert.False(Pet("Cola").IsDownloaded);
	}

	[Fact]
	public void APetNotInTheAppDownloadsThenRunsItsTimeGate()
	{
		// Four Right presses reach a pet whose bundle is not in the app, so it shows
		// Downloading... before its gate.
		Assert.Contains("Name: \"River\"", ToPet(4, 40));
		string downloading = Run("click Lock\nclick Yes\nshow");
		Assert.Contains("RingStatus: \"Downloading...\"", downloading);
		Assert.DoesNotMatch(@"buttons:.* (Lock|Play)\b", downloading);

		// After the 2-second wait the download is done and 3 stars are charged.
		string gate = Run("wait 2\nshow");
		Assert.Contains("RingMessage: \"River unlocks in\"", gate);
		Assert.Contains("Currency: \"37\"", gate);
		Assert.True(Pet("River").IsDownloaded);

		EndTimeGate("River");
		Run("wait 1");
		Assert.Contains("state GAME", Run("click Play\nwait 1\nshow"));
	}

	[Fact]
	public void AnUnreachableDownloadShowsTheErrorAndTheLockAgain()
	{
		Restart(urlMap: "");
		ToPet(4, 40);
		Run("click Lock\nclick Yes");
		// The request really goes out and fails on the closed network, in its own time
		for (int i = 0; i < 300 && host.Scene.DownloadRing.gameObject.activeSelf; i++)
		{
			Thread.Sleep(50);
			Run("wait 0.1");
		}
		string failed = Run("show");
		Assert.Contains("PopupMessage: \"The download failed. Please check your connection and try again.\"", failed);
		Assert.Matches(@"buttons:.* Lock\b", failed);
		Assert.DoesNotContain("RingStatus", failed);
		Assert.Contains("Currency: \"40\"", failed);
		Assert.False(Pet("River").IsDownloaded);
	}

	[Fact]
	public void ADownloadedPetThatCannotBeFetchedAtStartLeavesTheMenuAsItIs()
	{
		ToPet(4, 40);
		Run("click Lock\nclick Yes\nwait 2\nquit");
		// Its kept copy gone too
		Directory.Delete(Path.Combine(dataDir, "Bundles"), true);

		// The mapping sends the CDN address to a local folder that is never created.
		Restart("https://cdn.example/=file://" + dataDir + "/nothing/");
		string menu = ToMenu();
		Assert.Contains("Name: \"Kush\"", menu);
		Assert.DoesNotContain("Popup", menu);
	}

	[Fact]
	public void ADownloadedPetLoadsFromTheCacheAndPlaysAfterARestartWithNoNetwork()
	{
		ToPet(4, 40);
		Run("click Lock\nclick Yes\nwait 2");
		EndTimeGate("River");
		Run("wait 1\nquit");

		Restart(urlMap: "");
		// 37 is what was left after the River unlock.
		string menu = ToPet(4, 37);
		Assert.Contains("Name: \"River\"", menu);
		Assert.Matches(@"buttons:.* Play\b", menu);
		SkipTutorial();
		Assert.Contains("state GAME", Run("click Play\nwait 1\nshow"));
		Assert.Contains("score 2", BoopOnNose());
	}

	[Fact]
	public void TheCharityPetDownloadsOnceGranted()
	{
		string locked = ToPet(5, 0);
		Assert.Contains("RingMessage: \"Unlocked when you donate\"", locked);
		Assert.DoesNotMatch(@"buttons:.* Play\b", locked);

		SaveLoad.Inventory.IsCharityCharacterGranted = true;
		// Leaving and coming back redraws the pet with the granted flag, which turns the lock into
		// Play.
		Assert.Matches(@"buttons:.* Play\b", Run("click Left\nwait 1\nclick Right\nwait 1\nshow"));
		Assert.Contains("RingStatus: \"Downloading...\"", Run("click Play\nshow"));
		string open = Run("wait 2\nshow");
		Assert.Matches(@"buttons:.* Play\b", open);
		Assert.True(Pet("Milla").IsUnlocked);
		Assert.Contains("state GAME", Run("click Play\nwait 1\nshow"));
	}

	[Fact]
	public void TheCrossPromoFileComesThroughTheUrlMappingAndItsButtonOpensTheLink()
	{
		ToMenu();
		Assert.True(SaveLoad.GameSettings.IsCrossPromoReleased);
		// No promo entry is in the carousel (GameController._SHOWPROMOCHARACTER): the ring is put in its promo state
		host.Scene.DownloadRing.showPromo();
		string promo = Run("show");
		Assert.Contains("CrossPromoMessage: \"Play our next game!\"", promo);
		Assert.Contains("open URL: https://promo.example/boop-friends", Run("click CrossPromo"));
	}
}
