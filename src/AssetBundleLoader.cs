/*
 * Two coroutines, each fetching one bundle from the address the URL dictionary keeps for it. The
 * level text is written to persistent storage, while the characters text is passed to the JSON
 * manager. Errors are only logged, and the request is disposed either way. Both must be run with
 * StartCoroutine to do anything.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Fetches the bundles of the level file and the characters file when the server has newer ones.
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
	private const string LEVEL_BUNDLE = "level_bundle";
	private const string CHARS_BUNDLE = "chars_bundle";

	public IEnumerator DownloadLevelFileBundle()
	{
		WWW www = new WWW(JSONManager.UrlDictionary[LEVEL_BUNDLE]);
		yield return www;

		if (www.error != null)
		{
			Debug.Log("Couldn't download the level file. Reason : " + www.error);
		}
		else
		{
			string level = www.assetBundle.LoadAsset<TextAsset>("level").text;
			File.WriteAllText(Path.Combine(Application.persistentDataPath, JSONManager.DOWNLOADED_LEVEL_FILE), level);
			// The version is read from the same text just written, so the setting matches the file
			// on disk.
			SaveLoad.GameSettings.LevelFileVersion = SimpleJSON.JSON.Parse(level)["l_json_version"].AsInt;
		}

		www.Dispose();
	}

	public IEnumerator DownloadCharacterJSONBundle()
	{
		WWW www = new WWW(JSONManager.UrlDictionary[CHARS_BUNDLE]);
		yield return www;

		if (www.error != null)
		{
			Debug.Log("Couldn't download the characters file. Reason : " + www.error);
		}
		else
		{
			GameController.instance.JsonManager.UpdateCharactersJsonInInventory(www.assetBundle.LoadAsset<TextAsset>("chars"));
		}

		www.Dispose();
	}
}
