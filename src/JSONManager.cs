using UnityEngine;

using System;
using System.Collections.Generic;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class JSONManager:MonoBehaviour {
	
	private SimpleJSON.JSONNode characterArrayRootNode;
	private SimpleJSON.JSONNode[] bonusJSONNodeArray;
	private SimpleJSON.JSONNode[] charityJSONNodeArray;

	[SerializeField] private TextAsset urlJSON;
	private TextAsset charsJSON;

	private int timeGateIntervalInSeconds;
	private SimpleJSON.JSONNode rootNode;
	private static SimpleJSON.JSONNode urlChildNode;
	private static Dictionary<string, string> urlDictionary;

	// Where AssetBundleLoader keeps a level file downloaded from the server.
	public const string DOWNLOADED_LEVEL_FILE = "level.json";

	public void InitFirstLaunchParameters() {
		SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(LevelText());
		SaveLoad.GameSettings.LevelFileVersion = node["l_json_version"].AsInt;
		UpdateCharactersJsonInInventory();
	}

	// The downloaded level file if there is one, else the one the app ships.
	private static string LevelText() {
		string downloaded = System.IO.Path.Combine(Application.persistentDataPath, DOWNLOADED_LEVEL_FILE);
		return System.IO.File.Exists(downloaded) ? System.IO.File.ReadAllText(downloaded) : Resources.Load<TextAsset>("JSONData/level").text;
	}

	public void UpdateCharactersJsonInInventory() {
		if (charsJSON == null) {
			charsJSON = Resources.Load<TextAsset>("JSONData/chars");
		}
		UpdateCharactersJsonInInventory(charsJSON);
			
	}

	public void UpdateCharactersJsonInInventory(TextAsset textasset) {
		CharacterArrayRootNode = SimpleJSON.JSON.Parse(textasset.text);
		SimpleJSON.JSONArray ary = CharacterArrayRootNode["chars"].AsArray;
		SimpleJSON.JSONNode[] jNodeArray = new SimpleJSON.JSONNode[ary.Count];
		for(int i = 0; i < ary.Count; i++){
			jNodeArray[i] = ary[i];
		}
		updateSerializedInventory(jNodeArray);

	}

	private void updateSerializedInventory(SimpleJSON.JSONNode[] jNodeArray)
	{
		for(int i = 0; i < jNodeArray.Length; i++){
			SimpleJSON.JSONNode node = jNodeArray[i];
			string charkey = (string)node["prefabName"];
			if(!SaveLoad.Inventory.Characters.ContainsKey(charkey)) {
				addCharacter(charkey, node);
			} else {
				updateCharacter(node);
			}
		}
		setupCostArray();
		setupTimeGateArray();
		setupCurrencyCap();
		SaveLoad.SaveInventory(CharacterArrayRootNode["c_json_version"].AsInt);
	}
	
	private void addCharacter(string key, SimpleJSON.JSONNode charnode) {
		SimpleJSON.JSONArray intervalNodes = charnode["currencyUnlockIntervals"].AsArray;
		int[] unlockIntervals = new int[intervalNodes.Count];
		for(int i = 0; i < unlockIntervals.Length; i++) {
			unlockIntervals[i] = intervalNodes[i].AsInt;
		}
		
		CharacterModel charToAdd = new CharacterModel((string)charnode["prefabName"], // prefab name 
													  (string)charnode["playerName"], // player name
													  (CharacterModel.PurchasableType)System.Enum.Parse(typeof(CharacterModel.PurchasableType), (string)charnode["purchaseType"]), // mapping enum string to type as purchase type recieved as string from backend
													  charnode["position"].AsInt,
													  unlockIntervals,
													  charnode["postUnlock"].AsInt,
													  (string)charnode["url"], // url
													  (string)charnode["dob"], // dob
													  (string)charnode["bio"],// bio
													  (string)charnode["gender"] //gender
													  );
		SaveLoad.Inventory.Characters.Add(key, charToAdd);
	}

	private void setupCostArray() {
		SimpleJSON.JSONArray costAryJSON = CharacterArrayRootNode["costArray"].AsArray;
		if (SaveLoad.Inventory.CostToUnlockCharacter == null ||
				costAryJSON.Count > SaveLoad.Inventory.CostToUnlockCharacter.Length) {
			SaveLoad.Inventory.CostToUnlockCharacter = new int[costAryJSON.Count]; 
		}
		for (int i = 0; i < costAryJSON.Count; i++) {
			SaveLoad.Inventory.CostToUnlockCharacter[i] = costAryJSON[i].AsInt;
		}
		GameController.instance.updateCharacterPrices();
	}
	
	private void setupTimeGateArray() {
		SimpleJSON.JSONArray timeGateJSON = CharacterArrayRootNode["timeGateIntervalArray"].AsArray;
		if (SaveLoad.Inventory.TimeGateArray == null || SaveLoad.Inventory.TimeGateArray.Length < timeGateJSON.Count) {
			SaveLoad.Inventory.TimeGateArray = new int[timeGateJSON.Count]; 
		}
		for (int i = 0; i < timeGateJSON.Count; i++) {
			SaveLoad.Inventory.TimeGateArray[i] = timeGateJSON[i].AsInt;
		}
		GameController.instance.updateCharacterTimeGateValues();
	}
	
	private void setupCurrencyCap() {
		SimpleJSON.JSONArray currencyCapAryJSON = CharacterArrayRootNode["currencyCap"].AsArray;
		if (SaveLoad.Inventory.CurrencyCapArray == null || SaveLoad.Inventory.CurrencyCapArray.Length < currencyCapAryJSON.Count) {
			SaveLoad.Inventory.CurrencyCapArray = new int[currencyCapAryJSON.Count]; 
		}
		for (int i = 0; i < currencyCapAryJSON.Count; i++) {
			SaveLoad.Inventory.CurrencyCapArray[i] = currencyCapAryJSON[i].AsInt;
		}
		GameController.instance.updateCurrencyCapValues();
	}

	private void setupHandSpeedArray(SimpleJSON.JSONArray minspeeds, SimpleJSON.JSONArray maxspeeds) {
		
		if (SaveLoad.GameSettings.HandSpeedMinArr == null || SaveLoad.GameSettings.HandSpeedMinArr.Length < minspeeds.Count) {
			SaveLoad.GameSettings.HandSpeedMinArr = new float[minspeeds.Count];
		}
		for (int i = 0; i < minspeeds.Count; i++) {
			SaveLoad.GameSettings.HandSpeedMinArr[i] = minspeeds[i].AsFloat;
		}
		
		if (SaveLoad.GameSettings.HandSpeedMaxArr == null || SaveLoad.GameSettings.HandSpeedMaxArr.Length < maxspeeds.Count) {
			SaveLoad.GameSettings.HandSpeedMaxArr = new float[maxspeeds.Count];
		}
		for (int i = 0; i < maxspeeds.Count; i++) {
			SaveLoad.GameSettings.HandSpeedMaxArr[i] = maxspeeds[i].AsFloat;
		}
		GameController.instance.updateHandSpeeds();
	}
	
	public void InitAnimationDictionaries() {
		SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(LevelText());
		
		setupHandSpeedArray(node["handSpeedMinArr"].AsArray, node["handSpeedMaxArr"].AsArray);
		
		SimpleJSON.JSONArray missedC = node["missedAnimation"].AsArray;
		for(int i = 0; i < missedC.Count; i++){
			GameController.instance.missedAnimationDict.Add((string)missedC[i], (string)missedC[i]);
		}
		
		SimpleJSON.JSONArray leftright = node["leftRightBoopAnimation"].AsArray;
		for(int i = 0; i < leftright.Count; i++){
			GameController.instance.LeftRightBoopAnimationDict.Add((string)leftright[i], (string)leftright[i]);
		}
		
		SimpleJSON.JSONArray sp1 = node["specialboop1"].AsArray;
		for(int i = 0; i < sp1.Count; i++){
			GameController.instance.specialboop1Dict.Add((string)sp1[i], (string)sp1[i]);
		}
		SimpleJSON.JSONArray sp2 = node["specialboop2"].AsArray;
		for(int i = 0; i < sp2.Count; i++){
			GameController.instance.specialboop2Dict.Add((string)sp2[i], (string)sp2[i]);
		}
	}
	
	private void updateCharacter(SimpleJSON.JSONNode charnode) {
		string prefabname =  (string)charnode["prefabName"];
		// getting purchase type from SimpleJSON purchaseType is string so typecasting to enum
		CharacterModel.PurchasableType newPurType = (CharacterModel.PurchasableType)System.Enum.Parse(typeof(CharacterModel.PurchasableType), (string)charnode["purchaseType"]);
		string playerName = (string)charnode["playerName"];
		
		CharacterModel charModel = SaveLoad.Inventory.Characters[prefabname]; // get modal from save load
		
		if(charModel.Purchasetype != newPurType) {
			SaveLoad.Inventory.Characters[prefabname].Purchasetype = newPurType; 
		}
		if(!charModel.PlayerName.Equals(playerName)) {
			SaveLoad.Inventory.Characters[prefabname].PlayerName = playerName; 
		}
	}
	
	#region BONUS PARAMS
	
	public void LoadBonusStarParameters() {
		SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(LevelText());
		SimpleJSON.JSONArray bonusArray = node["bonusCurrency"].AsArray;
		bonusJSONNodeArray = new SimpleJSON.JSONNode[bonusArray.Count];
		for(int i = 0; i < bonusArray.Count; i++){
			bonusJSONNodeArray[i] = bonusArray[i];
		}
		setRanges();
		GameController.instance.UpdateGameBonusParams();
	}
	
	private void setRanges() {
		GameController.instance.BonusUpperBoundArray = new int[bonusJSONNodeArray.Length];
		GameController.instance.BonusLowerBoundArray = new int[bonusJSONNodeArray.Length];
		for(int i = 0; i < bonusJSONNodeArray.Length; i++){
			SimpleJSON.JSONNode node = bonusJSONNodeArray[i];
			GameController.instance.BonusUpperBoundArray[i] = node["upperBound"].AsInt;
			GameController.instance.BonusLowerBoundArray[i] = node["lowerBound"].AsInt;
		}
	}

	public SimpleJSON.JSONNode[] BonusJSONNodeArray {
		get {
			return bonusJSONNodeArray;
		}
	}
	#endregion
	#region CharitySettings
	
	public void LoadCharityParameters() {
		SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(LevelText());
		
		SimpleJSON.JSONArray charityArray = node["charity"].AsArray;
		charityJSONNodeArray = new SimpleJSON.JSONNode[charityArray.Count];
		for(int i = 0; i < charityArray.Count; i++){
			charityJSONNodeArray[i] = charityArray[i];
		}
		setCharityRanges();
	}
	
	private void setCharityRanges() {
		if (SaveLoad.PlayerProfile.CharityGrantArray == null || SaveLoad.PlayerProfile.CharityGrantArray.Length < charityJSONNodeArray.Length) {
			SaveLoad.PlayerProfile.CharityGrantArray = new CharityModel[charityJSONNodeArray.Length];
			for(int i = 0; i < charityJSONNodeArray.Length; i++){
				SimpleJSON.JSONNode node = charityJSONNodeArray[i];
				SaveLoad.PlayerProfile.CharityGrantArray[i] = new CharityModel(node["atContribution"].AsFloat, (string)node["grant"], node["number"].AsInt);
			}
		}
	}
	#endregion
	
	#region Character Format Methods
	
	private SimpleJSON.JSONNode RootNode {
		get {
			if (rootNode == null) {
				rootNode = SimpleJSON.JSON.Parse(urlJSON.text);
			}
			return rootNode;
		}
	}
	
	public SimpleJSON.JSONNode CharacterArrayRootNode {
		get {
			if (characterArrayRootNode == null) {
				characterArrayRootNode = SimpleJSON.JSON.Parse(Resources.Load<TextAsset>("JSONData/chars").text);
			}
			return characterArrayRootNode;
		}
		set {
			characterArrayRootNode = value;
		}
	}

	#endregion

	public static Dictionary<string, string> UrlDictionary {
		get {
			return urlDictionary;
		}
	}
	
	public void setAssetBundleUrls() {
		string platformname = "android";
		if (platformname != null) {
			SimpleJSON.JSONArray jsonArr = RootNode[platformname].AsArray;
			if (jsonArr != null && jsonArr.Count > 0) {
					SetURLNode(jsonArr[0]); // Setting child URL node at [0]. this may change
			}
		}
	}
	
	private void SetURLNode(SimpleJSON.JSONNode node) {
		if (urlChildNode == null || !urlChildNode.Equals(node)) {
			urlChildNode = node;
			updateURLDictionary();
		}
	}

	private void updateURLDictionary() {
		urlDictionary = new Dictionary<string, string>();
		SimpleJSON.JSONClass urlClass = urlChildNode.AsObject;
		foreach (string s in urlClass.Keys) {
			urlDictionary.Add(s, (string)urlClass[s]);
		}
	}
}
