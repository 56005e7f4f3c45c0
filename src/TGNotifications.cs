using UnityEngine;

/// <summary>
/// Local notification that a pet is unlocked when its time gate ends.
/// </summary>
public class TGNotifications : MonoBehaviour
{
	[SerializeField]
	private DailyNotifyObject dailyNotify;

	public void initNotification(int minutes, string name)
	{
		string content = string.Format(LanguageManager.getText(Constants.LangId.notify_unlocked), SaveLoad.Inventory.Characters[name].PlayerName);
		dailyNotify.Init(minutes, getRequestCode(name), LanguageManager.getText(Constants.LangId.notify_title), content);
	}

	public void cancelNotification(string name)
	{
		dailyNotify.cancelNotification(getRequestCode(name));
	}

	//One notification per pet, told apart by its position
	private int getRequestCode(string name)
	{
		return SaveLoad.Inventory.Characters[name].Position;
	}
}
