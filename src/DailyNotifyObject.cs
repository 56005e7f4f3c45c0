/*
 * Drives an Android Java plugin for daily notifications. Init creates the plugin and passes
 * timing, request code and text. SetNotifyAppearance does nothing until Init has run.
 * cancelNotification creates the plugin itself if needed, so it can be called without Init.
 */
using UnityEngine;

public class DailyNotifyObject : MonoBehaviour
{
	private AndroidJavaObject notifier;

	public void Init(int min, int reqCode, string title, string content)
	{
		notifier = new AndroidJavaObject ("com.lanmetia.boopthesnoot.DailyNotifyPlugin");



		// Call matches the Java method by name and argument types, so this order must match the
		// plugin's Init signature.
		notifier.Call("Init", new object[] { min, reqCode, title, content });
	}
		


	public void SetNotifyAppearance(string title, string content, int reqCode, int minutes = 0)
	{
		if (this.notifier == null) {
			return;
		} 

		this.notifier.Call("SetNotifyAppearance", new object[]{ title, content });
	}

	void ScheduleNotificationForiOSWithMessage (string title, string content, int min, int reqCode)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
		}

	}


	public void cancelNotification(int reqCode)
	{

		if (this.notifier == null)
			notifier = new AndroidJavaObject ("com.lanmetia.boopthesnoot.DailyNotifyPlugin");


		notifier.Call("CancelNotification",new object[] { reqCode });
	}

}
