/*
 * Asks for storage permission on Android when the device reports API level 23 or higher. Start
 * subscribes to the native dialog and message completion events. It then takes the two characters
 * after the first '-' in the operating-system string as the API level. If the saved settings don't
 * record the permission as granted, it shows an informational message. Dismissing that message
 * asks the PermissionProvider component to verify storage, and a refusal opens a Retry/Cancel
 * dialog that can loop back into the same request. OnDestroy removes both subscriptions.
 */
using UnityEngine;
using Platform.Android;
using static SaveLoad;
using Analytics;
public class AndroidPermissionsManager : MonoBehaviour {

	/// <summary>
	/// True while the Retry/Cancel dialog is open. It is set when that dialog is created and
	/// cleared by either button in OnDialogPopupComplete.
	/// </summary>
	bool isShowing;


	void Start () {


		AndroidDialog.onDialogPopupComplete += OnDialogPopupComplete;
		AndroidMessage.onMessagePopupComplete += OnMessagePopupComplete;

		// Only used to confirm that some space-separated token contains "API"; the number itself
		// is parsed from a second split below.
		string [] apiLevelString = SystemInfo.operatingSystem.Split (new char[]{' '});

		string apiLevel = null;

		if (apiLevelString != null) {

			for (int i = 0; i < apiLevelString.Length; i++) {


				if (apiLevelString [i].Contains ("API")) {
					apiLevel = apiLevelString [i];
					break;
				}

			}


		}

		if (apiLevel != null) {
			
			string [] seperateApiLevel = SystemInfo.operatingSystem.Split (new char[]{'-'});

			int apiLevelInt = 0;
			if (seperateApiLevel != null && seperateApiLevel.Length > 1) {
				
				// Example: "Android OS 7.0 / API-24 (NRD90M)" splits on '-' into a second part "24
				// (NRD90M)", whose first two characters parse to 24. A failed parse leaves 0,
				// which skips the popup.
				int.TryParse (seperateApiLevel [1].Substring (0, 2), out apiLevelInt);

				if (apiLevelInt != 0 && apiLevelInt >= 23) {
					ShowNativePopup ();
				}

			}


		}		
	}

	bool isRuntimePermissions(){

		string operatingSystem = SystemInfo.operatingSystem;
		return operatingSystem.Contains ("API-23") || operatingSystem.Contains ("API-24") || operatingSystem.Contains ("API-25")
		|| operatingSystem.Contains ("API-26");


	}

	void ShowNativePopup(){

		Debug.Log ("AndroidPermissionsManager Awake");

		// When no settings are loaded, no message is shown and the permission request chain never
		// starts.
		if (GameSettings != null) {

			if (!GameSettings.IsAndroidPermissionGranted) {	

				new NativeMessage ("Permissions", "Boop the Snoot would like you to enable storage permission to serve you a seamless experience.");

			
			}



		}



	}


	void ShowNativePopupRetry(bool isPermissionGranted = false){

		Debug.Log ("AndroidPermissionsManager Awake");

		// Keeps repeated refusals from stacking several dialogs on screen.
		if (isShowing) {
			
			
			return;
			
		}
		
		if (!isPermissionGranted) {


			NativeDialog dialog = new NativeDialog ("Permissions",
				"Boop the Snoot would like you to enable storage permission to serve you a seamless experience. To do this, please go to Settings/Apps/Boop The Snoot/Permission",
				"Retry",
				"Cancel");

			dialog.init ();


			isShowing = true;


		}


	}

	void OnMessagePopupComplete(MessageState state) {

		Debug.Log ("Ok button Clicked");

		// Every message result, whatever its state, leads straight to the permission request.
		AskAndroidPermission ();




	}
	void OnDialogPopupComplete(MessageState state) {

		switch (state) {


		case MessageState.YES:
			Debug.Log ("Yes button pressed");
			isShowing = false;

			AskAndroidPermission ();

			break;

		case MessageState.NO:
			Debug.Log ("No button pressed");
			isShowing = false;
			break;

		}
	}

	void AskAndroidPermission(){
	
		// Requires a PermissionProvider on the same GameObject. The callback feeds the grant
		// result back into the retry dialog, so a refusal reopens it.
		GetComponent<PermissionProvider>().VerifyStorage((bool hasBeenGranted) => {

			ShowNativePopupRetry(hasBeenGranted);
			
		});

	}

	/// <summary>
	/// This method is called when the attached GameObject is destroyed.
	/// </summary>
	void OnDestroy()
	{
		// The events are reached through their types, so the handlers must be removed here or they
		// stay subscribed after this object is destroyed.
		AndroidDialog.onDialogPopupComplete -= OnDialogPopupComplete;
		AndroidMessage.onMessagePopupComplete -= OnMessagePopupComplete;


	}
}
