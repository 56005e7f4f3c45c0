/*
 * Drives the main menu through player commands on a fresh install: browsing pets with the arrow
 * buttons and swipes, opening each page and coming back, picking a pet from a BoopEmAll card, the
 * Google Play Services popup, and the charity gift. Each test starts with ToMenu and then checks
 * the printed show output. It also reads live game state such as the name text's colour, the
 * active character and the save's profile and inventory.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void ArrowsAndSwipesBrowseThePets()
	{
		ToMenu();
		// The colour table is read up front so the name text can be compared after each move: the
		// asserts below expect entry 1 while Cola (shown with a price) is selected and entry 0 on
		// Kush.
		Color[] colors = { GameController.instance.UI.nameColorArray[0], GameController.instance.UI.nameColorArray[1] };
		Text name = host.Scene.CharacterSelect.characterNameText;

		string cola = Run("click Right\nwait 2\nshow");
		Assert.Contains("Name: \"Cola\"", cola);
		Assert.Contains("Price: \"3\"", cola);
		// Matches is a regex with a trailing space, so Lock has to be the first button listed and
		// must be a whole name.
		Assert.Matches("buttons: Lock ", cola);
		Assert.DoesNotContain("StarCountText", cola);
		Assert.Equal(colors[1], name.color);

		// A swipe of -400 moves on from Cola to Tiffo and one of +400 moves back to Cola.
		Assert.Contains("Name: \"Tiffo\"", Run("swipe -400\nwait 2\nshow"));
		Assert.Contains("Name: \"Cola\"", Run("swipe 400\nwait 2\nshow"));

		string kush = Run("click Left\nwait 2\nshow");
		Assert.Contains("Name: \"Kush\"", kush);
		Assert.Contains("StarCountText: \"0/10\"", kush);
		Assert.Matches("buttons: Play ", kush);
		Assert.Equal(colors[0], name.color);
	}

	[Fact]
	public void PagesOpenFromTheirButtonsAndBackOrHomeReturnsToTheMenu()
	{
		// Each page row holds four things: the button that opens it, the menu name it shows, a
		// line only that page prints, and the command that leaves it. Most pages leave with back,
		// but the Store leaves with its Home button.
		string menu = "state MENU  menu HOME\nName: \"Kush\"";
		string menuButtons = "buttons: Play Left Right Charity Info BoopEmAll Settings Store Leaderboard\n";
		string[][] pages = {
			new[] { "Settings", "SETTINGS", "sliders: SoundSlider=1 MusicSlider=1 VibrationSlider=1", "back" },
			new[] { "Store", "INVENTORY", "BuyStar1Price: \"USD 0.99\"", "click Home" },
			new[] { "Charity", "CHARITY", "Donation: \"$0.0000*\"", "back" },
			new[] { "Info", "INFO", "PetDetails: \"Birthday: 12 March 2014\\nGender: Male", "back" },
			new[] { "BoopEmAll", "BOOPEMALL", "CardName: \"Diddy Kong\"", "back" }
		};
		ToMenu();
		foreach (string[] page in pages)
		{
			string shown = Run("click " + page[0] + "\nwait 1\nshow");
			Assert.Contains("menu " + page[1], shown);
			Assert.Contains(page[2], shown);
			// While a page is open, the menu's last three buttons must not be listed.
			Assert.DoesNotContain("Settings Store Leaderboard", shown);

			string back = Run(page[3] + "\nwait 1\nshow");
			Assert.Contains(menu, back);
			Assert.Contains(menuButtons, back);
			Assert.DoesNotContain(page[2], back);
		}
	}

	[Fact]
	public void ABoopEmAllCardSelectsItsPetAndBackReturnsToThePage()
	{
		ToMenu();
		string page = Run("click BoopEmAll\nwait 1\nshow");
		Assert.Contains("buttons: Kush Cola Tiffo DiddyKong River Milla boopthegame Home", page);

		string cola = Run("click Cola\nwait 2\nshow");
		Assert.Contains("menu HOME\nPrice: \"3\"\nName: \"Cola\"", cola);
		Assert.Equal("Cola", GameController.instance.ActiveCharacter.name);

		Assert.Contains("menu BOOPEMALL", Run("back\nwait 1\nshow"));
	}

	[Fact]
	public void TheLeaderboardButtonOpensTheGooglePlayServicesPopup()
	{
		ToMenu();
		string popup = Run("click Leaderboard\nwait 1\nshow");
		Assert.Contains("social: sign in succeeded", popup);
		Assert.Contains("GPSStatus: \"Signed in\"", popup);
		Assert.Contains("ShowLeaderboard ShowAchievements CloseGPS", popup);

		Assert.Contains("social: show leaderboard", Run("click ShowLeaderboard"));
		Assert.Contains("social: show achievements", Run("click ShowAchievements"));

		string closed = Run("click CloseGPS\nwait 1\nshow");
		Assert.DoesNotContain("GPSStatus", closed);
		Assert.Contains("buttons: Play Left Right Charity Info BoopEmAll Settings Store Leaderboard\n", closed);
	}

	[Fact]
	public void CharityGiftIsGrantedWhenItsClipEndsAndTheGiftButtonGoesToTheCharityPet()
	{
		ToMenu();
		// With MoneyContribution at 0.5, the charity clip ends after wait 4 in a 10-star gift. At
		// 1, it grants the charity pet and offers a Gift button instead.
		SaveLoad.PlayerProfile.MoneyContribution = 0.5f;
		string stars = Run("click Charity\nwait 4\nshow");
		Assert.Contains("Currency: \"10\"", stars);
		Assert.Equal(10, SaveLoad.PlayerProfile.Currency);

		SaveLoad.PlayerProfile.MoneyContribution = 1f;
		string pet = Run("click Home\nwait 1\nclick Charity\nwait 4\nshow");
		Assert.True(SaveLoad.Inventory.IsCharityCharacterGranted);
		Assert.Contains("buttons: Home Gift", pet);

		// Gift returns to the menu with Milla selected and playable, so Play is the first button.
		string milla = Run("click Gift\nwait 3\nshow");
		Assert.Contains("menu HOME", milla);
		Assert.Contains("Name: \"Milla\"", milla);
		Assert.Matches("buttons: Play ", milla);
	}
}
