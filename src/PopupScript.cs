using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Message popup of the menu: an error with a close button, or a question with yes and no buttons.
/// Each button closes the popup, then runs its action.
/// </summary>
public class PopupScript : MonoBehaviour
{
	[SerializeField]
	private Text message;
	[SerializeField]
	private Button yesButton, noButton, closeButton;
	[SerializeField]
	private Text yesText, noText;

	public void showErrMesg(string err)
	{
		message.text = err;

		yesButton.gameObject.SetActive(false);
		noButton.gameObject.SetActive(false);
		closeButton.gameObject.SetActive(true);
		setListeners(closeButton, null);

		gameObject.SetActive(true);
	}

	public void showMesg(string msg, string yes = "", string no = "", UnityAction yesAction = null, UnityAction noAction = null)
	{
		message.text = msg;

		closeButton.gameObject.SetActive(false);
		setButton(yesButton, yesText, yes, yesAction);
		setButton(noButton, noText, no, noAction);

		gameObject.SetActive(true);
	}

	//An empty text hides the button
	private void setButton(Button button, Text label, string text, UnityAction action)
	{
		label.text = text;
		button.gameObject.SetActive(!string.IsNullOrEmpty(text));
		setListeners(button, action);
	}

	private void setListeners(Button button, UnityAction action)
	{
		button.onClick.RemoveAllListeners();
		// Closing first lets an action open the popup again.
		button.onClick.AddListener(closePopup);
		if (action != null)
		{
			button.onClick.AddListener(action);
		}
	}

	private void closePopup()
	{
		gameObject.SetActive(false);
	}
}
