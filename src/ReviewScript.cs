using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ReviewScript : MonoBehaviour {
    int currentRating = 0;
    const int THRESHOLD_FOR_STORE = 2;

    [SerializeField] GameObject popup;
    [SerializeField] Text message;
    [SerializeField] Text noButtonText;

    [SerializeField] GameObject noThanks;
    [SerializeField] GameObject remindMeLater;
    [SerializeField] GameObject feedBack;
    [SerializeField] GameObject takeMeToStore;
    [SerializeField]UnityEngine.UI.Button[] starArr;

    public void OpenReview()
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        openReviewPopup();
    }

    void openReviewPopup()
    {
        GameController.instance.BlockCharacterScroll = true;

        currentRating = 0;
        updateColor(currentRating);

        disableButtons();

        message.text = LanguageManager.getText(Constants.LangId.show_love);

        popup.SetActive(true);        
    }

    //Called by external script
    public void updateRating(int rtng)
    {
        currentRating = rtng;
        updateColor(rtng);

        GameController.instance.LogEvent("Rating Given on Rate Us Popup",
			new Dictionary<string, string> {{"No of Stars", currentRating.ToString()}});

        showMessageBasedOnStarsClicked();
    }

    void showMessageBasedOnStarsClicked()
    {
        if (currentRating > THRESHOLD_FOR_STORE)
        {
            message.text = LanguageManager.getText(Constants.LangId.rate_us);
            enableStoreButton();
        }
        else
        {
            message.text = LanguageManager.getText(Constants.LangId.sorry);
            enableFeedbackButton();
        }

		noThanks.transform.parent.gameObject.SetActive (true);
    }

	// disabling the button until user rates us
	void disableButtons()
	{
		noThanks.transform.parent.gameObject.SetActive (false);
	}

    void enableStoreButton()
	{
        noButtonText.text = LanguageManager.getText(Constants.LangId.no);
  

		noThanks.SetActive (true);
		remindMeLater.SetActive (true);
		takeMeToStore.SetActive (true);
		
		feedBack.SetActive (false);
	}

	void enableFeedbackButton()
	{		

        noButtonText.text = LanguageManager.getText(Constants.LangId.close);

        noThanks.SetActive (true);
		feedBack.SetActive (true);

		remindMeLater.SetActive (false);
		takeMeToStore.SetActive (false);
	}

	void updateColor(int rtng)
	{
		for(int i=0; i < starArr.Length; i++)
		{	
			ColorBlock c = starArr[i].colors;
			c.normalColor = (i < currentRating) ? Color.white : Color.gray;

			starArr[i].colors = c;			
		}
	}

	public void noThanksButtonCallback()
	{
		SaveLoad.GameSettings.IsRateUsShown = true;

		GameController.instance.LogEvent("No thank clicked on Rate Us Popup", null);

		ExitReview();		
	}

	public void remindMeLaterButtonCallback()
	{
		GameController.instance.LogEvent("Remind later clicked on Rate Us Popup", null);

		ExitReview();		
	}

	public void feedbackButtonCallback()
	{
		SaveLoad.GameSettings.IsRateUsShown = true;

		string email = "contact@studio.example";
		string subject = MyEscapeURL("FEEDBACK/SUGGESTION : BOOP THE SNOOT");
		string body = MyEscapeURL("Please Enter your message here\n\n\n\n________________________\n\nPlease Do Not Modify This\n\nModel: " + SystemInfo.deviceModel + "\n\nOS: " + SystemInfo.operatingSystem + "\n\n________________________");
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);

		GameController.instance.LogEvent("Send Feedback on Rate Us Popup", null);

		ExitReview();
    }

	public void redirectToStoreButtonCallback()
	{
		SaveLoad.GameSettings.IsRateUsShown = true;
         
		string url = Constants.BOOP_THE_GAME_INSTA_URL;

#if UNITY_IOS		
		url = Constants.BOOP_THE_GAME_IOS_URL;
#else
        url = Constants.BOOP_THE_GAME_ANDROID_URL;
#endif

        Application.OpenURL(url);

		GameController.instance.LogEvent("Redirect to Store clicked on Rate Us Popup", null);

		ExitReview();
	}

	public void ExitReview()
	{
		closeReviewPopup();
		this.gameObject.SetActive (false);
	}

	void closeReviewPopup()
	{
		GameController.instance.BlockCharacterScroll = false;

		popup.SetActive(false);
	}

	string MyEscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
