/*
 * Checks what survives a restart on the same data folder. This covers the inventory built on first
 * launch and merged with chars.json later, newer config files fetched from a mapped server, stars
 * and best score, settings and a pending unlock saved on pause, and the start language. A quit or
 * pause command writes the save before each Restart, and the tests then read SaveLoad's static
 * objects directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class SaveTests : GameTest
{
	[Fact]
	public void FirstLaunchBuildsTheInventoryAndALaterLaunchRefreshesTheSave()
	{
		Assert.Contains("Name: \"Kush\"", ToMenu());
		// Equal compares the keys as a sequence, so the order of the pets is checked too.
		Assert.Equal(new[] { "Kush", "Cola", "Tiffo", "DiddyKong", "River", "Milla" }, SaveLoad.Inventory.Characters.Keys);
		Assert.Equal("Diddy Kong", SaveLoad.Inventory.Characters["DiddyKong"].PlayerName);
		Assert.True(File.Exists(Path.Combine(dataDir, "inventory.sav")));

		// The save keeps the player's state; chars.json wins for its own fields
		CharacterModel cola = SaveLoad.Inventory.Characters["Cola"];
		cola.PlayerName = "Old Name";
		cola.Purchasetype = CharacterModel.PurchasableType.coin;
		cola.IsUnlocked = true;
		SaveLoad.Inventory.Characters.Remove("Milla");
		// Quit writes these changes to the save before the restart.
		Run("quit");

		Restart();
		string shown = Run("wait 10\nclick Right\nwait 2\nshow");
		Assert.Contains("Name: \"Cola\"", shown);
		Assert.Matches("buttons: Play ", shown);
		// The second launch counts as launch 2.
		Assert.Equal(2, SaveLoad.GameSettings.LaunchCount);
		// Purchasetype comes back from chars.json, while the unlocked flag kept by the save still
		// gives Cola a Play button.
		Assert.Equal(CharacterModel.PurchasableType.unavailable, SaveLoad.Inventory.Characters["Cola"].Purchasetype);
		// Milla was removed from the save but reappears from chars.json.
		Assert.True(SaveLoad.Inventory.Characters.ContainsKey("Milla"));

		// A second controller, as a scene loaded again holds, leaves the running game's state alone
		SaveLoad.PlayerProfile.Currency = 7;
		new UnityEngine.GameObject("GameController").AddComponent<GameController>();
		Assert.Equal(7, SaveLoad.PlayerProfile.Currency);
		Assert.Equal(2, SaveLoad.GameSettings.LaunchCount);
	}

	[Fact]
	public void NewerLevelAndCharactersFilesOnTheServerAreFetchedAndApplied()
	{
		string server = Path.Combine(dataDir, "server");
		Directory.CreateDirectory(Path.Combine(server, "ConfigFiles"));
		Directory.CreateDirectory(Path.Combine(server, "bundles"));
		// Versions of 2 on the server, above the shipped 1 in both files, are what make the game
		// fetch both bundles.
		File.WriteAllText(Path.Combine(server, "ConfigFiles", "config.json"), "{\"l_json_version\": 2, \"c_json_version\": 2}");
		string data = Path.Combine(AppContext.BaseDirectory, "Resources", "JSONData");
		File.WriteAllText(Path.Combine(server, "bundles", "chars_bundle"), File.ReadAllText(Path.Combine(data, "chars.json")).Replace("\"c_json_version\": 1", "\"c_json_version\": 2").Replace("\"playerName\": \"Cola\"", "\"playerName\": \"Coco\""));
		// The new level file has a bonus star on every boop
		File.WriteAllText(Path.Combine(server, "bundles", "level_bundle"), File.ReadAllText(Path.Combine(data, "level.json")).Replace("\"l_json_version\": 1", "\"l_json_version\": 2").Replace("\"every\": 5", "\"every\": 1"));
		// Both URL prefixes map to the local server folder. The map goes to Restart, so WWW reads
		// files from that folder instead of using the network.
		string map = "https://config.example/=file://" + server + "/;https://cdn.example/=file://" + server + "/";

		Restart(map);
		Assert.Contains("Name: \"Coco\"", Run("wait 10\nclick Right\nwait 2\nshow"));
		Assert.Equal(2, SaveLoad.Inventory.CharacterJSONVersion);
		Assert.Equal(2, SaveLoad.GameSettings.LevelFileVersion);

		// The level file is read at start, so it applies from the next one
		Run("quit");
		Restart(map);
		SkipTutorial();
		Run("wait 10\nclick Play\nwait 1");
		Assert.Contains("  star ", BoopOnNose());
	}

	[Fact]
	public void StarsAndBestScoreSurviveQuit()
	{
		SkipTutorial();
		ToMenu();
		Run("click Play\nwait 2");
		for (int i = 0; i < 6; i++)
		{
			BoopOnNose();
		}
		for (int i = 0; i < 3; i++)
		{
			Miss();
		}
		// The three misses end the round, and the wait lets the result record the stars and the
		// best score before they are read.
		Run("wait 6");
		int stars = SaveLoad.PlayerProfile.Currency;
		int best = SaveLoad.PlayerProfile.HighScore;
		Assert.True(stars > 0 && best > 0);
		Run("quit");

		Restart();
		Assert.Contains("Currency: \"" + stars + "\"", ToMenu());
		Assert.Contains("Best: \"BEST " + best + "\"", Run("click Play\nwait 2\nshow"));
	}

	[Fact]
	public void PauseSavesSettingsAndAPetBeingUnlocked()
	{
		ToMenu();
		// Cola's unlock takes 3 of these 40 stars, so 40 - 3 = 37 are expected after the restart.
		SaveLoad.PlayerProfile.Currency = 40;
		GameController.instance.UI.UpdateCurrency();
		// Unlocks Cola and turns Sound off, then saves through the pause command alone, without a
		// quit.
		Run("click Right\nwait 2\nclick Lock\nwait 1\nclick Yes\nwait 2\nclick Settings\nwait 2\nclick Sound\nwait 1\npause");

		Restart();
		Assert.Contains("SoundSlider=0 MusicSlider=1", Run("wait 10\nclick Settings\nwait 2\nshow"));
		string cola = Run("click Home\nwait 2\nclick Right\nwait 2\nshow");
		Assert.Contains("Currency: \"37\"", cola);
		// The ring message shows the unlock was saved as still pending.
		Assert.Contains("RingMessage: \"Cola unlocks in\"", cola);
	}

	[Fact]
	public void StartsInTheSystemLanguageElseEnglish()
	{
		// LC_ALL is cleared so that LANG decides the language. German gives "Shop", while French
		// shows the English title.
		Environment.SetEnvironmentVariable("LC_ALL", null);
		Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
		Restart();
		Assert.Contains("StoreTitle: \"Shop\"", Run("wait 10\nclick Store\nwait 1\nshow"));

		Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
		Restart();
		Assert.Contains("StoreTitle: \"Store\"", Run("wait 10\nclick Store\nwait 1\nshow"));
	}
}
