/*
 * Shows a charity popup that reads the player's total donation from the saved profile, picks the
 * gift tier that total falls in, and fills a progress bar toward that tier's threshold.
 * EnterCharity activates the object and slides the popup in, which runs updateProgressbar, then
 * setCharityGrant, then setProgressbarValues, and that may start the animateProgressBar coroutine.
 * amountDonated and grantCharityAt are shared by these steps, so updateProgressbar has to load the
 * donation before setCharityGrant reads it. The chosen tier is stored in
 * GameController.instance.CharityGift, and the animation reads it back when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Charity : MonoBehaviour {
	
	[SerializeField]
	GameObject popup;

    [SerializeField]
    Slider charityProgressbar;
    [SerializeField]
    Text donationLabel, progressbarLabel, giftCount;
    [SerializeField]
    GameObject gift;
    [SerializeField]
    GameObject giftButton;
    [SerializeField]
    Animator giftButtonAnimator;
    [SerializeField]
    Sprite giftStarSprite;
    
    /// <summary>
    /// Upper end of the progress bar: the selected tier's AtContribution, or the donation itself
    /// when the donation is above every tier.
    /// </summary>
    float grantCharityAt; 
    float amountDonated;
    Image giftImage;

    private void Awake()
    {
        // Cached once in Awake so that setCharityGrant can swap the gift sprite; that step is
        // skipped when the gift has no Image.
        giftImage = gift.GetComponent<Image>();
    }

    public void EnterCharity()
    {
        if (!gameObject.activeSelf) {
			gameObject.SetActive (true);
		}
		
        slideInCharityPopup();
    }

    private void slideInCharityPopup()
    {
        popup.SetActive(true);
        updateProgressbar();
        GameController.instance.UI.showingCharity = true;
        GameController.instance.UI.ShowHomeButton();
    }

    void updateProgressbar()
    {
        charityProgressbar.gameObject.SetActive(true);
        giftButton.SetActive(false);

        amountDonated = SaveLoad.PlayerProfile.MoneyContribution;

        // A total of zero or less prints the fixed text "0.0000" instead of the number.
        donationLabel.text = "$" + (amountDonated > 0 ? amountDonated.ToString() : "0.0000") + "*";
        progressbarLabel.text = "$" + (amountDonated > 0 ? amountDonated.ToString() : "0.0000");
        giftCount.text = string.Empty;

        setCharityGrant();
    }

    void setCharityGrant()
    {
        CharityModel[] charityGrantArray = SaveLoad.PlayerProfile.CharityGrantArray;

        // With a null array, or one holding fewer than two tiers, grantCharityAt, the gift and the
        // bar values are left as they were.
        if (charityGrantArray != null && charityGrantArray.Length > 1)
        {
            grantCharityAt = 0;
            int giftId = -1;
            // Tier search example with thresholds 5, 10 and 20: a donation of 3 picks index 0, and
            // 7 is above 5 and at most 10, so it picks index 1. A donation of 25 matches no tier
            // and leaves giftId at -1.
            if (amountDonated <= charityGrantArray[0].AtContribution)
            {
                giftId = 0;
            } else
            {
                for (int j = 0; j < charityGrantArray.Length - 1; j++)
                {
                    if (amountDonated > charityGrantArray[j].AtContribution && amountDonated <= charityGrantArray[j + 1].AtContribution)
                    {
                        giftId = (j + 1);
                        break;
                    }
                }
            }

            CharityModel charGift = null;
            if (giftId == -1)
            {
                // Above the last threshold, the bar's maximum becomes the donation itself and
                // CharityGift is set to null.
                grantCharityAt = amountDonated;
            } else
            {
                charGift = charityGrantArray[giftId];
                grantCharityAt = charGift.AtContribution;

                // Runs before the sprite and the count are set, because it can rewrite this tier's
                // GrantItem into a star reward.
                checkIfCharacterIsAlreadyGranted(charGift);

                if (giftImage != null)
                {
                    giftImage.sprite = charGift.GrantItem.Equals("star") ? giftStarSprite : GameController.instance.UI.getProfilePic(charGift.GrantItem);
                }

                if (charGift.GrantItem.Equals("star"))
                {
                    giftCount.text = charGift.NumberOfItems.ToString();
                }
            }
            
            GameController.instance.CharityGift = charGift;
            setProgressbarValues();
        }
    }

    void checkIfCharacterIsAlreadyGranted(CharityModel charityGift)
    {
        // Once the charity character has been granted, a character tier is changed in place into a
        // reward of ten stars.
        if (SaveLoad.Inventory.IsCharityCharacterGranted && !charityGift.GrantItem.Equals("star"))
        {
            charityGift.GrantItem = "star";
            charityGift.NumberOfItems = 10;
        }
    }
    
    void setProgressbarValues()
    {
        bool rewardEarned = GameController.instance.canGrantCharityReward;
        gift.SetActive(rewardEarned);

        charityProgressbar.maxValue = grantCharityAt;
        // The bar starts empty, so the animation fills it from zero; without a reward the bar is
        // simply shown full.
        charityProgressbar.value = 0;
        if (rewardEarned)
        {
            progressbarLabel.text += "/$" + grantCharityAt;
            StartCoroutine(animateProgressBar());

        } else
        {
            progressbarLabel.text = string.Empty;
            charityProgressbar.value = grantCharityAt;
        }
    }

    private IEnumerator animateProgressBar()
    {
        // Caps the target at the bar maximum so the loop below can reach its end value.
        if (amountDonated > grantCharityAt)
        {
            amountDonated = grantCharityAt;
        }

        yield return new WaitForSeconds(0.5f);
        while (charityProgressbar.value < amountDonated)
        {
            // Each step moves the value a fraction of the remaining distance, which never lands
            // exactly on the target. It snaps to the target once it passes 98% of it, and that
            // ends the loop.
            charityProgressbar.value = Mathf.Lerp(charityProgressbar.value, amountDonated, Time.deltaTime * 10);
            if (charityProgressbar.value >= amountDonated * 0.98)
            {
                charityProgressbar.value = amountDonated;
            }
            yield return new WaitForSeconds(0.01f);
        }

        // The gift animation plays only when the bar ends exactly at the tier threshold, which
        // happens when the donation is at or above it. Star rewards also clear the count label.
        if (charityProgressbar.value == grantCharityAt)
        {
            if (GameController.instance.CharityGift.GrantItem.Equals("star"))
            {
                giftButtonAnimator.Play("CharityGiftStarEarned");
                giftCount.text = string.Empty;
            } else
            {
                giftButtonAnimator.Play("CharityGiftCharUnlocked");
            }
        }
    }

    public void showNewPetButton()
    {
        charityProgressbar.gameObject.SetActive(false);
        giftButton.SetActive(true);
    }
	
	public void ExitCharity()
	{
        slideOutCharityPopup();
    }

    private void slideOutCharityPopup()
    {
        GameController.instance.UI.showingCharity = false;
        // The popup plays a slide-out animation instead of being deactivated here. The home screen
        // is restored only while the game is in the menu state.
        popup.GetComponent<Animator>().Play("InventoryPopupSlideOut");
        if (GameController.instance.GameState == GameController.GAMESTATE.MENU)
        {
            GameController.instance.UI.ShowHomeScreen();
        }
    }

    public void ScrollToUnlockedCharacter()
    {
        GameController.instance.UI.HomeButtonClicked();
    }
}
