/*
 * Drives the in-game HUD: currency, score and best labels, life hearts, the active character's
 * star count, the pause menu and a progress bar. Most show and hide methods check activeSelf or
 * enabled first, so repeated calls change nothing. A lost life runs updateLives, which animates a
 * heart and then asks GameController whether the player has struck out. shakeScreen plays a
 * game-over shake, and OnShakeScreenComplete then ends the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HUD : MonoBehaviour {

    [SerializeField]
    Text currencyCountLabel;
    [SerializeField]
    Text scoreLabel;
    [SerializeField]
    Text bestLabel;
    [SerializeField]
    Text starCountText;
    
    [SerializeField]
    GameObject starCount, starCountGlow, homeButton, pauseButton, pauseMenu, livesPanel;
    [SerializeField]
    GameObject[] heartArray, disabledHearts;
    [SerializeField]
    Animator hudAnim, hudScoreAnim, hudCurrencyAnim, hudCurrencyStarAnim;
    [SerializeField]
    ProgressBar progressbar;
    [SerializeField]
    RectTransform currencyLabelRect;

    public void updateCurrencyText() {
        hudCurrencyAnim.Play("HUDScore");
        hudCurrencyStarAnim.Play("CurrencyEarnedScaleBounce");
		currencyCountLabel.text = SaveLoad.PlayerProfile.Currency.ToString();
        // Game bonus parameters are recomputed after every change to the currency.
        GameController.instance.UpdateGameBonusParams();
	}

	public void updateScoreText() {
        hudScoreAnim.Play("HUDScore");
		scoreLabel.text = GameController.instance.Score.ToString();
        // A stored high score of zero means there is no best yet, so the best label stays empty.
        if (SaveLoad.PlayerProfile.HighScore == 0)
        {
            bestLabel.text = string.Empty;
        }
        else if (GameController.instance.Score > SaveLoad.PlayerProfile.HighScore) {
			bestLabel.text = LanguageManager.getText(Constants.LangId.best) + " " + GameController.instance.Score;
		} else {
            string bestText = LanguageManager.getText(Constants.LangId.best) + " " + SaveLoad.PlayerProfile.HighScore;
            // The label is only written when its text would change.
            if (!bestLabel.text.Equals(bestText)) {
                bestLabel.text = bestText;
            }
        }

    }

	public void updateLives () {
		int strikes = GameController.instance.Strikes;
		// Strikes is a 1-based count: strike 1 pops heartArray[0]. Values outside
		// 1..heartArray.Length skip the animation but still run the struck-out check.
		if (strikes > 0 && strikes <= heartArray.Length) {
			hudAnim.Play ("HUDShake");
			heartArray[GameController.instance.Strikes - 1].GetComponent<Animator>().Play("LifePop");
		}
		GameController.instance.CheckIfStruckOut ();
	}

	public void shakeScreen()
	{
		GameController.instance.disableActiveCharacterAnimation ();
		hudAnim.Play ("HUDShakeGameOver");
	}

	public void OnShakeScreenComplete()
	{
		GameController.instance.GameOver ();
	}

	void resetLives()
	{
		// heartArray needs at least three entries, or this loop throws an
		// IndexOutOfRangeException.
		for (int i = 0; i < 3; i++) {
			heartArray [i].GetComponent<Animator> ().Play ("LifeSpawn");
		}
	}

    public void showHomeButton()
    {
        if (!(homeButton.activeSelf)) {
            homeButton.SetActive(true);
        }
    }

    public void hideHomeButton()
    {
        if (homeButton.activeSelf) {
            homeButton.SetActive(false);
        }
    }

    public void showPauseButton()
    {
        if (!(pauseButton.activeSelf)) {
            pauseButton.SetActive(true);
        }
    }

    public void hidePauseButton()
    {
        if (pauseButton.activeSelf) {
            pauseButton.SetActive(false);
        }
    }

    public void hideStarCount()
    {
        if (starCount.activeSelf)
        {
            starCount.SetActive(false);
        }
    }

    public void showStarCount(string name)
    {
        if (isCharacterUnlocked(name))
        {
            // The label reads earned over cap, for example "4/10".
            starCountText.text = SaveLoad.Inventory.Characters[name].CurrencyEarned + "/" + SaveLoad.Inventory.Characters[name].CapCurrencyAt;
            if (!starCount.activeSelf)
            {
                // The glow is hidden only when the counter first appears, not on every update of
                // the count.
                starCount.SetActive(true);
                hideStarCountGlow();
            }
        } else
        {
            hideStarCount();
        }
    }

    public void animateStarCountComplete()
    {
        showStarCount(GameController.instance.ActiveCharacter.name);
        animateStarLabel();
    }

    /**
     * animate star label after star count for the character is increased
     */
    void animateStarLabel()
    {
        starCount.GetComponent<Animator>().Play("StarCountScale");
    }

    public void showStarCountGlow()
    {
        if (!starCountGlow.activeSelf)
        {
            starCountGlow.SetActive(true);
        }
    }

    public void hideStarCountGlow()
    {
        if (starCountGlow.activeSelf)
        {
            starCountGlow.SetActive(false);
        }
    }

    private bool isCharacterUnlocked(string charname)
    {
        // The ContainsKey check comes first, so unknown names return false instead of throwing.
        return SaveLoad.Inventory.Characters.ContainsKey(charname) && SaveLoad.Inventory.Characters[charname].IsUnlocked;
    }

    public bool isPauseMenuVisible()
    {
        return pauseMenu.activeSelf;
    }

    public void showPauseMenu()
    {
        hidePauseButton();
        // Pausing happens only once, even if this is called repeatedly, and the pause button is
        // hidden in either case.
        if (!pauseMenu.activeSelf)
        {
            GameController.instance.PauseGame();
            GameController.instance.disableActiveCharacterAnimation();
            pauseMenu.SetActive(true);
            GameController.instance.LogEvent("Pause", null);
        }
    }

    public void hidePauseMenu()
    {
        showPauseButton();
        if (pauseMenu.activeSelf)
        {
            GameController.instance.UnpauseGame();
            GameController.instance.enableActiveCharacterAnimation();
            // The menu is not deactivated here; a slide-out animation plays instead.
            pauseMenu.GetComponent<Animator>().Play("InventoryPopupSlideOut");
        }
    }

    public void showLives()
    {
        // Hearts are reset on every call, but the spawn coroutine starts only when the panel was
        // hidden.
        resetLives();
        if (!livesPanel.activeSelf)
        {
            livesPanel.SetActive(true);
            StartCoroutine(SpawnSequence());
        }
    }

    IEnumerator SpawnSequence()
    {
        int i = 0;
        // Hearts appear one at a time, 0.1 seconds apart.
        while (i < heartArray.Length) {
            heartArray[i].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            ++i;
        }
    }

    public void hideLives()
    {
        if (livesPanel.activeSelf)
        {
            livesPanel.SetActive(false);
            // Restores the color, scale and dashes of each heart so the next showLives starts from
            // a clean state; heartArray and disabledHearts both need at least three entries.
            for (int i = 0; i < 3; i++) {
				heartArray[i].GetComponent<Image>().color = Color.white;
				heartArray[i].transform.localScale = Vector3.one;
				heartArray[i].GetComponent<Heart>().Reset();
                heartArray[i].SetActive(false);
				disabledHearts[i].SetActive(false);
            }
        }
    }

    public void showDisabledheart(string str) {
        // Only one heart is shown per call, and "1" is checked first, so a string such as "12"
        // shows only the first disabled heart.
        if (str.Contains("1")) {
            disabledHearts[0].SetActive(true);
        } else if (str.Contains("2")) {
            disabledHearts[1].SetActive(true);
        } else if (str.Contains("3")) {
            disabledHearts[2].SetActive(true);
        }
    }

    public void showProgressBar()
    {
        if (!progressbar.gameObject.activeSelf)
        {
            progressbar.gameObject.SetActive(true);
        }
    }

    public void hideProgressBar()
    {
        if (progressbar.gameObject.activeSelf)
        {
            progressbar.gameObject.SetActive(false);
        }
    }

    public void AnimateCurrencyCapComplete() {
        if (progressbar.gameObject.activeSelf)
        {
            progressbar.GetComponent<Animator>().Play("ProgressBarVanish");
        }
    }

    public void displayScore()
    {
        if (!scoreLabel.enabled)
        {
            scoreLabel.enabled = true;
        }
        if (!bestLabel.enabled)
        {
            bestLabel.enabled = true;
        }
    }

    public void hideScore()
    {
        if (scoreLabel.enabled)
        {
            scoreLabel.enabled = false;
        }
        if (bestLabel.enabled)
        {
            bestLabel.enabled = false;
        }
    }

    public void enlargeCurrency()
    {
        // Only the height changes: 100 here and 80 in shrinkCurrency, with the width delta held at
        // 0.
        currencyLabelRect.sizeDelta = new Vector2(0, 100);
    }
    public void shrinkCurrency()
    {
        currencyLabelRect.sizeDelta = new Vector2(0, 80);
    }
    public Vector3 ScorePosition
    {
        get { return scoreLabel.transform.position; }
    }

    public ProgressBar Progressbar
    {
        get
        {
            return progressbar;
        }

        set
        {
            progressbar = value;
        }
    }
    public int hudScore {
		get {
			int score;
			// Reads the score back from the label and falls back to GameController's score when
			// the text is not an integer, such as an empty label.
			if (int.TryParse(scoreLabel.text, out score)) {
				return score;
			} else {
				return GameController.instance.Score;
			}
		}
	}
}
