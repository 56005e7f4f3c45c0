using System;
using System.Collections.Generic;

[Serializable]
public class InventoryModel
{
	//Keyed by prefab name, in the characters file's order
	private Dictionary<string, CharacterModel> characters;

	private int characterJSONVersion;

	//Indexed by the number of pets downloaded (cost, time gate) or unlocked (cap)
	private int[] costToUnlockCharacter;
	private int[] timeGateArray;
	private int[] currencyCapArray;

	private bool isCharityCharacterGranted;

	public InventoryModel()
	{
		characters = new Dictionary<string, CharacterModel>();
	}

	public Dictionary<string, CharacterModel> Characters{get{ return characters; }}

	public int CharacterJSONVersion{get{ return characterJSONVersion; } set{ characterJSONVersion = value; } }

	public int[] CostToUnlockCharacter{get{ return costToUnlockCharacter; } set{ costToUnlockCharacter = value; } }

	public int[] TimeGateArray{get{ return timeGateArray; } set{ timeGateArray = value; } }

	public int[] CurrencyCapArray{get{ return currencyCapArray; } set{ currencyCapArray = value; } }

	public bool IsCharityCharacterGranted{get{ return isCharityCharacterGranted; } set{ isCharityCharacterGranted = value; } }
}
