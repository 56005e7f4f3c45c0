using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Collections.Generic;

public class LanguageManager : MonoBehaviour {


	[SerializeField] private TextAsset resourceFile;
	public static readonly string DEFAULT_LANGUAGE = "english";
	private static string language;
	private SimpleJSON.JSONNode rootNode;
	private static SimpleJSON.JSONNode langNode;
	private static Dictionary<string, string> languageDictionary;

	public delegate void OnLanguageChange ();
	public static event OnLanguageChange onLanguageChange;

	public void setLanguage(string lang) {
		if (lang == null || lang.Length < 1) lang = DEFAULT_LANGUAGE;
		language = lang.Trim().ToLower();
		SimpleJSON.JSONArray jsonArr = RootNode[language].AsArray;
		if (jsonArr == null || jsonArr.Count < 1) {
			jsonArr = RootNode[DEFAULT_LANGUAGE].AsArray;
		}
		SetLanguageNode(jsonArr[0]);
	}

	public static string getText(Constants.LangId key) {
		string strKey = key.ToString();
		if (languageDictionary.ContainsKey(strKey)) 
			return languageDictionary[strKey];

		Debug.LogError("No value found for key : "+strKey);
		return null;
	}

	public static string Currentlanguage {
		get {
			if (SaveLoad.GameSettings != null && SaveLoad.GameSettings.LocalizedLanguage != null && language == null)
				language = SaveLoad.GameSettings.LocalizedLanguage;
			
			return language;
		}
	}

	private void SetLanguageNode(SimpleJSON.JSONNode node) {
		if (langNode == null || !langNode.Equals(node)) {
			langNode = node;
			updateDictionary();
			if (onLanguageChange != null) {
				onLanguageChange();
			}
		}
	}

	private void updateDictionary() {
		languageDictionary = new Dictionary<string, string>();
		SimpleJSON.JSONClass langClass = langNode.AsObject;
		foreach (string s in langClass.Keys) {
			languageDictionary.Add(s, (string)langClass[s]);
		}
		if (SaveLoad.GameSettings != null) {
			SaveLoad.GameSettings.LocalizedLanguage = Currentlanguage;
		}
	}

	private SimpleJSON.JSONNode RootNode {
		get {
			if (rootNode == null) {
				rootNode = SimpleJSON.JSON.Parse(resourceFile.text);
			}
			return rootNode;
		}
	}

}
