using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads a pet's bundle ("<pet>_bundle") from the URL file's address, or loads the copy kept from an earlier
/// download, and hands its prefab to the game.
/// </summary>
public static class AssetBundleController
{
	private const string BUNDLE_SUFFIX = "_bundle";

	//Running downloads, keyed by the lower-case pet name
	private static Dictionary<string, WWW> downloads = new Dictionary<string, WWW>();

	public static void DownloadAssetBundle(string bundleName)
	{
		GameController.instance.StartCoroutine(download(bundleName));
	}

	public static float getProgress(string name)
	{
		if (downloads.ContainsKey(name))
		{
			return downloads[name].progress;
		}
		return 0f;
	}

	private static IEnumerator download(string bundleName)
	{
		// The caller shows its download ring right after starting this, so the work begins a frame later.
		yield return null;

		if (!JSONManager.UrlDictionary.ContainsKey(bundleName))
		{
			fail("No URL for " + bundleName);
			yield break;
		}

		string name = bundleName.Substring(0, bundleName.Length - BUNDLE_SUFFIX.Length);
		WWW www = WWW.LoadFromCacheOrDownload(JSONManager.UrlDictionary[bundleName], SaveLoad.Inventory.CharacterJSONVersion);
		downloads[name] = www;

		yield return www;

		downloads.Remove(name);

		if (www.error != null)
		{
			fail("Couldn't download " + bundleName + ". Reason : " + www.error);
			www.Dispose();
			yield break;
		}

		string key = getCharacterKey(bundleName);
		GameObject prefab = null;
		if (key != null && www.assetBundle != null)
		{
			prefab = www.assetBundle.LoadAsset<GameObject>(key);
		}
		www.Dispose();

		if (prefab == null)
		{
			fail("No pet found in " + bundleName);
		}
		else if (SaveLoad.Inventory.Characters[key].Purchasetype == CharacterModel.PurchasableType.charity)
		{
			GameController.instance.UI.CharacterSelect.updateCharacter(prefab);
			GameController.instance.unlockCharityCharacter();
			// An unlocked pet gets its currency cap, as when a time gate ends.
			GameController.instance.updateProgressParameters();
			GameController.instance.updateCharacterState();

			if (GameController.instance.UI.downloadingDict != null)
			{
				GameController.instance.UI.downloadingDict.Remove(key);
			}
		}
		else
		{
			GameController.instance.addGameObject(prefab);
		}
	}

	//The inventory key whose bundle this is
	private static string getCharacterKey(string bundleName)
	{
		foreach (string key in SaveLoad.Inventory.Characters.Keys)
		{
			if ((key.ToLower() + BUNDLE_SUFFIX).Equals(bundleName))
			{
				return key;
			}
		}
		return null;
	}

	private static void fail(string log)
	{
		Debug.Log(log);
		// A pet reloaded at start fails before any pet is shown: nobody waits on it then.
		if (GameController.instance.ActiveCharacter == null)
		{
			return;
		}
		GameController.instance.UI.DownloadFailed(LanguageManager.getText(Constants.LangId.download_failed));
	}
}
