/*
 * Drives the end-of-game result screen: the score ribbon, the best score and a currency bar toward
 * the next locked character. OnEnable hides all buttons and picks NORMAL or HIGHSCORE, and the
 * State setter runs updateView. One second later, setCurrencyEarnedAnim either enables the
 * buttons, shows the new-pets button or prepares the bar. AnimateBar then animates the bar, and
 * CheckIfUnlockButtonToBeShown picks its closing animation. enableAllButtons restores the buttons
 * and may also open the review panel or the charity glow.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Result : MonoBehaviour {
    public enum STATE { NORMAL, HIGHSCORE};
	private const int SPEED = 15;
	/// <summary>
	/// This is indexed by (int)State, with NORMAL as 0 and HIGHSCORE as 1, the same index used for
	/// ribbonSprites and scoreColors.
	/// </summary>
	private string[] textArray = {
		"SCORE", 
		"NEW HIGHSCORE"
	};

    [SerializeField]Image ribbon;
    [SerializeField] Image social;
    [SerializeField]Text ribbonText;
    [SerializeField]Text scoreText;
    [SerializeField] Text bestText;

    [SerializeField]Sprite[] ribbonSprites;
    [SerializeField]Color[] scoreColors;

	[SerializeField]GameObject scoreBoard;
    [SerializeField]GameObject newPetsButton;
    [SerializeField]GameObject charityGlow;
    [SerializeField]GameObject[] buttonArray;
    [SerializeField]Slider currencyProgressbar;
    [SerializeField] Text progressbarText;
    private int currencyToNextUnlock;
	private float animateTo;	    
    private STATE state;

    public STATE State{
        get{ return state; }
        private set{ state = value; updateView(); }
    }
    
    ///// On Enable event
    void OnEnable () {
		
		disableAllButtons ();
		hideCharityGlow ();

		currencyProgressbar.gameObject.SetActive (false);
		newPetsButton.SetActive (false);

		// An interstitial is shown only when an ads manager exists and the session count is a
		// multiple of the ads interval.
		if(SaveLoad.GameSettings.SessionCount % Constants.INTERSTITIAL_ADS_AT_EVERY_X_COUNT == 0 && GameController.instance.AdsMgr != null)
		{
			GameController.instance.AdsMgr.showInterstitialAds();
		}
		
        // State must be chosen here, before the State setter runs updateView, because updateView
        // overwrites the stored high score with this game's score. The first session never shows
        // HIGHSCORE.
        if (SaveLoad.GameSettings.SessionCount > 1 && GameController.instance.Score > SaveLoad.PlayerProfile.HighScore)
        {
            State = STATE.HIGHSCORE;
		}
		else{
            State = STATE.NORMAL;
		}

		// setCurrencyEarnedAnim is invoked by name after 1 s, so renaming it breaks this call
		// silently.
		Invoke ("setCurrencyEarnedAnim", 1f);
	}

    void setCurrencyEarnedAnim()
    {
        int beforeCount = GameController.instance.CurrencyBeforeGame;
        int afterCount = SaveLoad.PlayerProfile.Currency;


        currencyToNextUnlock = getCurrencyForNextUnlock();
        // For example, a next cost of 20 with 17 currency gives 3 and the x_stars_to_go text. 19
        // currency gives the one-star text, and 20 or more gives the new-pets text.
        int toGo = currencyToNextUnlock - afterCount;

        if (toGo <= 0) {
            progressbarText.text = LanguageManager.getText(Constants.LangId.new_pets_available);
        } else {
            if (toGo == 1)
            {
                progressbarText.text = toGo + " " + LanguageManager.getText(Constants.LangId.one_star_to_go);
            }
            else if(toGo > 1)
            {
                progressbarText.text = toGo + " " + LanguageManager.getText(Constants.LangId.x_stars_to_go);
            }
        }

		// The bar starts at the pre-game share and aims at the current share. With 12 before, 17
		// after and cost 20, it animates from 0.6 to 0.85.
		currencyProgressbar.value = (float)GameController.instance.CurrencyBeforeGame / (float)currencyToNextUnlock;
		animateTo = (float)SaveLoad.PlayerProfile.Currency / (float)currencyToNextUnlock;

        // -1 means every character is unlocked, so no bar is needed. If the player could already
        // afford the unlock before this game, the new-pets button appears instead of the bar.
        if (currencyToNextUnlock == -1)
        {
			enableAllButtons();
        }
        else if (beforeCount >= currencyToNextUnlock)
        { //this is when there is no probress to happen
            GameController.instance.setPositionToUnlock();
			ShowNewPetsButton ();
		}else
		{
                if (animateTo > 1)
                {
                    animateTo = 1;
                }

                if (!currencyProgressbar.gameObject.activeSelf)
                {
                    currencyProgressbar.gameObject.SetActive(true);
                }
           
        }
    }

	public void AnimateBar()
	{
		if (currencyToNextUnlock > -1) {
			StartCoroutine (animateProgressBar ());
		} else if(currencyProgressbar.gameObject.activeSelf){
            currencyProgressbar.gameObject.SetActive(false);
        }
	}


	int getCurrencyForNextUnlock()
	{

		// Returns the Cost of the first locked character in the dictionary's enumeration order, or
		// -1 when all characters are unlocked.
		Dictionary<string, CharacterModel>.Enumerator charEnumerator = SaveLoad.Inventory.Characters.GetEnumerator ();

		int cost = -1;
		while (charEnumerator.MoveNext()) {
			CharacterModel character = charEnumerator.Current.Value;
			if(!character.IsUnlocked)
			{
				cost = character.Cost;
				break;
			}
		}

		return cost;
	}

	IEnumerator animateProgressBar()
	{
        yield return new WaitForSeconds (0.5f);

		// Each step closes a deltaTime*15 share of the gap and snaps to the target within 0.01, so
		// the loop can end.
		while(currencyProgressbar.value < animateTo)
		{
            currencyProgressbar.value = Mathf.Lerp (currencyProgressbar.value, animateTo, Time.deltaTime * SPEED);

			if(currencyProgressbar.value >= (animateTo - 0.01f))
			{
				currencyProgressbar.value = animateTo;		
			}

            yield return new WaitForSeconds(0.01f);
        }

		yield return new WaitForSeconds (0.25f);
		CheckIfUnlockButtonToBeShown ();
	}

    /// Private methods to update the tresult shown 
    void updateView()
    {
        int index = (int)State;
        
		// The new high score is saved and sent to the leaderboard whenever this game beats it,
		// whichever state was chosen.
		if (GameController.instance.Score > SaveLoad.PlayerProfile.HighScore)
        {
            SaveLoad.PlayerProfile.HighScore = GameController.instance.Score;
			GameController.instance.LeaderBoardManager.OnAddScoreToLeaderBorad(SaveLoad.PlayerProfile.HighScore); 				
        }

		// Only the length of ribbonSprites is checked, while textArray and scoreColors are read
		// with the same index.
		if (index < ribbonSprites.Length) {

			if (ribbon.sprite != ribbonSprites [index]) {
				ribbon.sprite = ribbonSprites [index];
			}

			if (!ribbonText.text.Equals (textArray [index])) {
				ribbonText.text = textArray [index];
			}

			if (scoreText.color != scoreColors [index]) {
				scoreText.color = scoreColors [index];
			}
		}

        scoreText.text = "" + GameController.instance.Score;

        // No best line is shown while the stored high score is 0.
        if (SaveLoad.PlayerProfile.HighScore > 0)
        {
            bestText.text = LanguageManager.getText(Constants.LangId.best) + "  " + SaveLoad.PlayerProfile.HighScore;
        }
        else
        {
            bestText.text = string.Empty;
        }

        setSocialProfile ();

        scoreBoard.SetActive(true);
     
        if(state == STATE.HIGHSCORE)
        {
            GameController.instance.LogEvent("New High Score",
				new Dictionary<string, string> {{"Total Score", GameController.instance.Score.ToString()}});
        }
    }

    void setSocialProfile()
    {
        social.sprite = GameController.instance.UI.getProfilePic(GameController.instance.ActiveCharacter.name);
    }

	void disableAllButtons()
	{
		for (int i=0; i < buttonArray.Length; i++) {
			if(buttonArray[i].activeSelf)
			{
				buttonArray[i].SetActive(false);
			}
		}
	}

	public void enableAllButtons()
	{
		for (int i=0; i < buttonArray.Length; i++) {
			if(!buttonArray[i].activeSelf)
			{
				buttonArray[i].SetActive(true);
			}
		}

        // The review panel opens only if it has not been dismissed for good and the session count
        // is a multiple of RATE_US_EVERY_X_COUNT.
        if (!SaveLoad.GameSettings.IsRateUsShown && SaveLoad.GameSettings.SessionCount % Constants.RATE_US_EVERY_X_COUNT == 0)
        {
            GameController.instance.UI.OpenReviewPanel();
        }

		if (GameController.instance.showCharityGlow) {
			showCharityGlow ();
		}
	}

	void CheckIfUnlockButtonToBeShown()
	{

		// With enough currency, this marks the unlock position and plays the vanish animation.
		// Otherwise the bar plays its resize animation.
		if (SaveLoad.PlayerProfile.Currency >= currencyToNextUnlock) {            
            GameController.instance.setPositionToUnlock ();
			currencyProgressbar.transform.GetComponent<Animator>().Play("ResultProgressVanish");
		} else {
			currencyProgressbar.transform.GetComponent<Animator>().Play("ResultProgressResize");
		}
	}

	public void ShowNewPetsButton()
	{
		newPetsButton.SetActive (true);
        GameController.instance.ShowNewPetTutorial = true;
        // The buttons come back 0.5 s after the new-pets button appears, invoked by method name.
        Invoke("enableAllButtons", 0.5f);
	}

	public void PlayAgain()
	{		
		GameController.instance.UI.OnRestartButtonClick ();	
	}

	public void UnlockCharacter()
	{
		currencyProgressbar.gameObject.SetActive (false);
		newPetsButton.SetActive (false);

		GameController.instance.UI.HomeButtonClicked ();

		string actionName = "Result Progress Bar Clicked";
		// The logged action name uses the BlockCharacterScroll flag to tell the new-pets path
		// apart from the bar path.
		if (GameController.instance.BlockCharacterScroll) {
			actionName = "New Pets Available Clicked";
		}
        GameController.instance.LogEvent(actionName,
			new Dictionary<string, string> {{"Total Stars", SaveLoad.PlayerProfile.Currency.ToString()}});
	}

	public void Share()
	{	
        Debug.Log("Share Pressed");
        GameController.instance.LogEvent("Share",
			new Dictionary<string, string> {
                {"Selected Pet", GameController.instance.ActiveCharacter.name},
                {"Screen Name", "n/a"}});
    }

	public void SocialProfile()
	{				
        Debug.Log("Social Button Pressed");
        GameController.instance.UI.ShowPetInfo(GameController.instance.ActiveCharacter.name);
    }

    public void onResultCharityClicked() {
        GameController.instance.UI.ShowCharity();
    }

    void showCharityGlow() {
        if (!charityGlow.activeSelf) {
            charityGlow.SetActive(true);
            // Clearing the controller flag means the glow turns on only once each time the flag is
            // set.
            GameController.instance.showCharityGlow = false;
        }
    }

    void hideCharityGlow() {
        if (charityGlow.activeSelf) {
            charityGlow.SetActive(false);
        }
    }
}
