using UnityEngine;

/// <summary>
/// Push notifications.
/// </summary>
public class OneSignalManager : MonoBehaviour
{
	private const string APP_ID = "YOUR_PUSH_APP_ID";

	public void Init()
	{
		OneSignal.StartInit(APP_ID).EndInit();
	}

	//Asks the player to allow notifications
	public void AskPermission()
	{
		OneSignal.RegisterForPushNotifications();
	}
}
