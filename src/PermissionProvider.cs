using System;
using UnityEngine;
using Platform.Android;

/// <summary>
/// Asks the system for the storage permission and keeps a grant in the settings.
/// </summary>
public class PermissionProvider : MonoBehaviour
{
	public void VerifyStorage(Action<bool> callback)
	{
		AndroidPermission.RequestStorage((bool granted) => {
			if (granted)
			{
				SaveLoad.GameSettings.IsAndroidPermissionGranted = true;
			}
			callback(granted);
		});
	}
}
