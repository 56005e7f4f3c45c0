/*
 * Opening activates this object, stops the pet carousel from scrolling and shows the popup with a
 * signing-in status; the authentication callback later replaces that status with the result.
 * Closing undoes all three steps. The leaderboard and achievement buttons open the Social UIs
 * directly, whether or not sign-in succeeded.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup of the leaderboard button: signs the player in and offers the leaderboard and the achievements.
/// </summary>
public class ElririoGooglePlayServices : MonoBehaviour
{
	[SerializeField]
	private GameObject popup;
	[SerializeField]
	private Text statusText;

	public void OpenGPS()
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		GameController.instance.BlockCharacterScroll = true;
		popup.SetActive(true);

		statusText.text = LanguageManager.getText(Constants.LangId.signing_in);
		Social.localUser.Authenticate((bool success) => {
			statusText.text = LanguageManager.getText(success ? Constants.LangId.signed_in : Constants.LangId.sign_in_failed);
		});
	}

	public void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}

	public void ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}

	public void ExitGPSPopup()
	{
		GameController.instance.BlockCharacterScroll = false;
		popup.SetActive(false);
		gameObject.SetActive(false);
	}
}
