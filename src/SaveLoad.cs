using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

//Saved game: settings, inventory and player profile, one file each under the persistent data path

public static class SaveLoad
{
	private const string SETTINGS_FILE	= "settings.sav";
	private const string INVENTORY_FILE	= "inventory.sav";
	private const string PROFILE_FILE	= "profile.sav";

	private static GameSettingsModel	gameSettings;
	private static InventoryModel		inventory;
	private static PlayerProfileModel	playerProfile;

	public static GameSettingsModel GameSettings{get{ return gameSettings; }}

	public static InventoryModel Inventory{get{ return inventory; }}

	public static PlayerProfileModel PlayerProfile{get{ return playerProfile; }}

	/// <summary>
	/// Reads the saved game; a part never saved starts fresh.
	/// </summary>
	public static void LoadGame()
	{
		gameSettings	= File.Exists(getPath(SETTINGS_FILE)) ? read<GameSettingsModel>(SETTINGS_FILE) : new GameSettingsModel();
		inventory		= File.Exists(getPath(INVENTORY_FILE)) ? read<InventoryModel>(INVENTORY_FILE) : new InventoryModel();
		playerProfile	= File.Exists(getPath(PROFILE_FILE)) ? read<PlayerProfileModel>(PROFILE_FILE) : new PlayerProfileModel();
	}

	public static void SaveGame()
	{
		write(gameSettings, SETTINGS_FILE);
		write(inventory, INVENTORY_FILE);
		write(playerProfile, PROFILE_FILE);
	}

	public static void SaveInventory(int version)
	{
		inventory.CharacterJSONVersion = version;
		write(inventory, INVENTORY_FILE);
	}

	private static string getPath(string file)
	{
		return Path.Combine(Application.persistentDataPath, file);
	}

	//The models are [Serializable], so the serializer keeps their private fields
	private static T read<T>(string file)
	{
		using (FileStream stream = File.OpenRead(getPath(file)))
		{
			return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
		}
	}

	private static void write<T>(T model, string file)
	{
		using (FileStream stream = File.Create(getPath(file)))
		{
			new DataContractSerializer(typeof(T)).WriteObject(stream, model);
		}
	}
}
