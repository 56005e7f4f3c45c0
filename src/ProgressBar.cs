/*
 * Fills a score progress bar toward the next checkpoint and pays one currency for each lit star
 * each time the bar fills. InitProgressBar or InitTutorialProgressBar sets the score range and
 * enters ANIMATE. Update lerps the slider toward the current score's fraction and, once the bar is
 * full, switches to RESET, which starts AnimateStar. AnimateStar bounces the lit stars and hands
 * off to MoveStar, which awards currency while ResetProgressBar drains the bar, advances
 * Checkpoint and recomputes the range. The Checkpoint setter writes each new value into the active
 * character's saved CurrencyUnlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ProgressBar : MonoBehaviour {

    enum STATE { IDLE, READY, ANIMATE, RESET};

    #region - const var -
    private const int FILL_SPEED = 10;
    #endregion

	#region - var declared in inspector -
    [SerializeField] private Slider progressbar;
	[SerializeField] private GameObject[] stars;
	[SerializeField] private GameObject highlight;
	[SerializeField] private Image progressBarImage;
    #endregion

    #region - local var -
    private Animator highlightAnim;
    public float duration = 0.3f;
    public float smoothness = 0.02f;
    private Color32 normalColor = new Color32(255, 220, 220, 255);
    private STATE state = STATE.IDLE;
    private bool isStarAnimating = false;
    private float targetValue = 0;
    
    private float unitValue;
    private int initialScore;
    /// <summary>
    /// This is the score at which the bar is full. Together with initialScore it sets unitValue,
    /// the bar fraction per point.
    /// </summary>
    private int animateStarAt; //score needed to animate currency earned!
    private int checkPoint = 0;
    #endregion

    void Start()
    {
        highlightAnim = highlight.GetComponent<Animator>();
    }

    public void InitProgressBar(int checkpoint)
    {
        //INIT progress bar only if the current character unlock is not complete
        if (isProgressComplete(SaveLoad.Inventory.Characters[GameController.instance.ActiveCharacter.name])) {
            GameController.instance.UI.Hud.hideProgressBar();
            return;
        }

        Checkpoint = checkpoint;
        progressbar.value = 0;
        updateProgressbarValues(); //this where we check how many currency should be given based on the initial score!!
    }

    void updateProgressbarValues()
    { 

		int ind = -1;
		if (Checkpoint < GameController.instance.CurrentLevelProgression.Length) 
		{
            animateStarAt = GameController.instance.CurrentLevelProgression[Checkpoint];

            // The bar spans the range between table entries. With a table of 10 and 25, Checkpoint
            // 1 and a nonzero score, the bar covers 10 to 25, so unitValue is 1/15.
            initialScore = (GameController.instance.UI.Hud.hudScore == 0) ? GameController.instance.UI.Hud.hudScore : GameController.instance.CurrentLevelProgression[Checkpoint-1];
			
			unitValue = 1f / (animateStarAt - initialScore);
			ind = Checkpoint;
		} else {
            // Past the table, stars 0 to 2 are lit and the target is the next multiple of
            // CurrentPostLevelProgression strictly above the score. With step 50 and score 120,
            // integer division gives 2, so the target is 100 + 50 = 150 and unitValue is 1/30.
            ind = 2;

            animateStarAt = ((GameController.instance.UI.Hud.hudScore / GameController.instance.CurrentPostLevelProgression) * GameController.instance.CurrentPostLevelProgression) + GameController.instance.CurrentPostLevelProgression;

            initialScore = GameController.instance.UI.Hud.hudScore;

			unitValue = 1f / (animateStarAt - initialScore);
		}


		GameController.instance.UI.Hud.showProgressBar ();

		for (int i = 0; i < stars.Length; i++) {
			// Star i is lit when i is at most ind, so checkpoint 0 lights one star and checkpoint
			// 1 lights two.
			stars [i].SetActive (i <= ind);
			if( stars[i].activeSelf )
			{
				stars[i].GetComponent<Animator>().Play("CurrencyEarnedScaleBounce");
			}
		}

		StopCoroutine (AnimateStar ());
		// Clearing this lets the next RESET start AnimateStar again.
		isStarAnimating = false;
		state = STATE.ANIMATE;						
	}

    void Update () {
		if (GameController.instance.GameState != GameController.GAMESTATE.GAME)
        {
			return;
		}

		// The bar stays frozen during tutorial steps below 3.
		if (GameController.instance.handController.State == HandController.STATE.TUTORIAL && GameController.instance.UI.TutorialScript.CurrentTutorialStep < 3) {
			return;
		}
		
        if(state == STATE.ANIMATE)
        {
			// For example, initialScore 10, unitValue 1/15 and score 16 give a target of 0.4.
			targetValue = (GameController.instance.UI.Hud.hudScore - initialScore) * unitValue;

            if (this.progressbar.value < targetValue && targetValue > 0)
            {
                // Each frame closes a deltaTime*10 share of the remaining gap. Once the value is
                // within 0.02 below the target it snaps to the target, because lerping alone would
                // never reach it.
                this.progressbar.value = Mathf.Lerp(this.progressbar.value, targetValue, Time.deltaTime * FILL_SPEED);
                showGlow();

                if (this.progressbar.value >= (targetValue - 0.02f) && this.progressbar.value < targetValue)
                {
                    this.progressbar.value = targetValue;
                }
            }
			
			// Values from 0.95 count as full, so the bar enters RESET without waiting through the
			// slow last stretch of the lerp.
			if(this.progressbar.value >= 0.95 )
			{
				this.progressbar.value = 1;
			}
            if (this.progressbar.value >= 1)
            {
                state = STATE.RESET;
            }            
        }

        if(state == STATE.RESET)
        {
           
           if (highlight.activeSelf) {
               highlight.SetActive(false);
           }
			
			// RESET stays active for many frames, and this flag keeps AnimateStar from being
			// started again on each of them.
			if (!isStarAnimating) {
				StartCoroutine(AnimateStar());
			}
        }
		
		// This runs in every state, fading the fill color and the highlight once the bar has
		// caught up with its target.
		if(this.progressbar.value >= targetValue)
		{
			hideGlow ();	
		}
		
    }
	
    private void hideGlow()
    {
        if(this.progressBarImage.color != normalColor)
        {
            // Each frame moves a deltaTime share of the way to normalColor, a slower fade than
            // showGlow's factor of 10.
            this.progressBarImage.color = Color32.Lerp(this.progressBarImage.color, normalColor, Time.deltaTime);
        }

        if (highlightAnim != null && highlight.activeSelf) {
			highlightAnim.Play("ProgressBarHideGlow");
		} else if(highlight.activeSelf) {
			highlight.SetActive(false);
		}
	}

    private void showGlow()
    {
		if (this.progressBarImage.color != Color.white) {
            this.progressBarImage.color = Color32.Lerp(this.progressBarImage.color, Color.white, Time.deltaTime * FILL_SPEED);
        }

		if (!highlight.activeSelf) {
			highlight.SetActive (true);
		}
	}

	IEnumerator AnimateStar()
	{	
		isStarAnimating = true;
		yield return new WaitForSeconds (0.1f);

		for (int i=0; i < stars.Length; i++) {
			if( stars[i].activeSelf )
			{
				stars[i].GetComponent<Animator>().Play("CurrencyEarnedScaleBounce");
				yield return new WaitForSeconds(0.1f);
			}
		}

		StartCoroutine (MoveStar());
	}

	IEnumerator MoveStar()
	{	
        int count = 0;
		//find no. of star to move!
		for(int i= 0; i < stars.Length; i++)
		{
            if (stars[i].activeSelf) {
                count++;
            }
        }

        if (count > 0) {
            AudioController.instance.StarEarned();
        }

		// ResetProgressBar starts on the first pass, so the bar drains while the stars fly off.
		// Each lit star then adds one currency to the profile and to the active character, 0.1 s
		// apart.
		for (int i=0; i < stars.Length; i++) {
			if( i == 0)
			{
				StartCoroutine(ResetProgressBar());
			}

			if( stars[i].activeSelf )
			{
				stars[i].GetComponent<Animator>().Play("CurrencyEarnedTranslate");
				yield return new WaitForSeconds(0.1f);

				SaveLoad.PlayerProfile.Currency ++;
                SaveLoad.Inventory.Characters[GameController.instance.ActiveCharacter.name].CurrencyEarned ++;
                GameController.instance.UI.UpdateCurrency();
			}
		}

        if (isProgressComplete(SaveLoad.Inventory.Characters[GameController.instance.ActiveCharacter.name])) {
            //check if ready to unlock!
            GameController.instance.UI.Hud.AnimateCurrencyCapComplete();                
        }

        AudioController.instance.stopStaticNoise();
        GameController.instance.LogEvent("Progress Bar Filled", new Dictionary<string, string> {
                { "Progress Bar level", "n/a" },
                { "No. of stars collected", count.ToString() },
                { "Total stars", SaveLoad.PlayerProfile.Currency.ToString() }
        });
    }

    bool isProgressComplete(CharacterModel c)
    {
        if (c.CurrencyEarned >= c.CapCurrencyAt) {

            //cap and ignore any extra currency recieved
            c.CurrencyEarned = c.CapCurrencyAt;

            return true;
        }

        return false;
    }

	IEnumerator ResetProgressBar()
	{
        float progress = 0;
		// With smoothness 0.02 and duration 0.3, t grows by about 0.067 per 0.02 s step. It
		// reaches 1 after about 15 steps, when Lerp returns exactly 0 and the loop ends, roughly
		// 0.3 s in all.
		float increment = smoothness/duration;
		
		while(this.progressbar.value > 0)
		{
			this.progressbar.value = Mathf.Lerp(this.progressbar.value, 0, progress);
			progress += increment; 
			yield return new WaitForSeconds(smoothness);
		}
		
		// Advancing Checkpoint also saves it to the character before the next range is computed.
		Checkpoint++;	
        
		updateProgressbarValues();
    }

    int Checkpoint
    {
        get { return checkPoint; }
        set {
            checkPoint = value;
            SaveLoad.Inventory.Characters[GameController.instance.getActiveCharacterName()].CurrencyUnlocked = checkPoint;
        }
    }   

    //// props available during tutorial

    public void InitTutorialProgressBar()
    {
        Checkpoint = 0;
        progressbar.value = 0;
        updateTutorialProgressbarValues(); //this where we check how many currency should be given based on the initial score!!
    }

    void updateTutorialProgressbarValues()
    {

        int ind = -1;
        if (Checkpoint < GameController.instance.CurrentLevelProgression.Length) {

            // Tutorial ranges end a fixed 4 points above the current score. That makes unitValue
            // 0.25, so each point fills a quarter of the bar.
            animateStarAt = GameController.instance.UI.Hud.hudScore + 4;

            initialScore = GameController.instance.UI.Hud.hudScore;

            unitValue = 1f / (animateStarAt - initialScore);
            ind = Checkpoint;
        }

        GameController.instance.UI.Hud.showProgressBar();

        for (int i = 0; i < stars.Length; i++) {
            stars[i].SetActive(i <= ind);

            if (stars[i].activeSelf) {
                stars[i].GetComponent<Animator>().Play("CurrencyEarnedScaleBounce");
            }
        }

        StopCoroutine(AnimateStar());
        isStarAnimating = false;
        state = STATE.ANIMATE;

    }
    
}
