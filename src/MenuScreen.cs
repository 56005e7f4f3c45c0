/*
 * Controls the main menu. It tracks the open page in MenuState, toggles the menu buttons and
 * decides, for the character in view, whether to show the play button, the lock button with a
 * price, or neither. HomeButtonPressed closes whichever subpage MenuState names and then resets
 * the state to HOME. Child scripts and animators are cached in Awake, and Start moves the lock
 * button on 4:3 screens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class MenuScreen : MonoBehaviour {

	public enum State
	{
		HOME,
		SETTINGS,
		INVENTORY,
        CHARITY,
        INFO,
        BOOPEMALL,
        GAME
	};

	/// <summary>
	/// Only HomeButtonPressed reads this to decide which page to close; other code sets it through
	/// MenuState.
	/// </summary>
	State menustate;

	[SerializeField]
	GameObject buttonGroup, inventory, characterName, settings, msgPopup, boopEmAllPage, playButton, lockButton, leaderboardButton, inventoryButton, settingsButton, charityUnlockedBadge;

	[SerializeField]
	Text price;

	Animator buttonGroupAnimator, characterNameAnimator;

	Settings settingsScript;
	Inventory inventoryScript;
	PopupScript popupScript;
	BoopEmAll boopEmAllScript;

	RectTransform lockRect;

	void Awake()
	{
		buttonGroupAnimator = buttonGroup.GetComponent<Animator> ();
		characterNameAnimator = characterName.GetComponent<Animator> ();
		inventoryScript = inventory.GetComponent<Inventory> ();
		settingsScript = settings.GetComponent<Settings> ();
		popupScript = msgPopup.GetComponent<PopupScript> ();
		boopEmAllScript = boopEmAllPage.GetComponent<BoopEmAll> ();
	}

	private void Start () {
		if (CameraScaler.AspectRatio == CameraScaler.ASPECT_RATIO._4_3) {
			lockRect = lockButton.transform.GetComponent<RectTransform> ();
			Vector2 size = lockRect.sizeDelta;
			// Setting offsetMin and offsetMax to the same vector collapses the rect. Restoring
			// sizeDelta afterwards moves the button while keeping its size.
			lockRect.offsetMin = lockRect.offsetMax = new Vector2 (CameraScaler.IPAD_X_OFFSET, CameraScaler.IPAD_Y_OFFSET);
			lockRect.sizeDelta = size;
		}
	}

    void OnEnable() {
        UpdateCharityBadge();
    }

    public void UpdateCharityBadge()
    {
        // The badge shows while the charity character is granted but not yet unlocked; Characters
        // must contain CHARITY_CHARACTER_NAME, or this throws KeyNotFoundException.
        charityUnlockedBadge.SetActive(SaveLoad.Inventory.IsCharityCharacterGranted && !SaveLoad.Inventory.Characters[Constants.CHARITY_CHARACTER_NAME].IsUnlocked);
    }

    public void HomeButtonPressed()
	{
		if (MenuState == State.INVENTORY) {
			inventoryScript.ExitInventory ();
		}

        if (MenuState == State.CHARITY)
        {
            GameController.instance.UI.CharityScript.ExitCharity();
        }

        if (MenuState == State.INFO)
        {
            GameController.instance.UI.PetInfoScript.ExitPetInfoOnMenu();
        }

		if (MenuState == State.SETTINGS) {
			settingsScript.ExitSettings ();
		}

		if (MenuState == State.BOOPEMALL) {
			boopEmAllScript.ExitBoopEmAll();
		}

		MenuState = State.HOME;
    }

	public void showPlayButton(string charname)
	{
        // Both buttons are hidden first, so at most one of them is shown again below.
        playButton.SetActive(false);
        hideLockButton();
        // The time-gate case, downloaded but still locked, is checked before unlocked, and it lets
        // the player scroll again.
        if (isCharacterInTimeGate(charname))
        {
            GameController.instance.BlockCharacterScroll = false;
        }
        else if (isCharacterUnlocked(charname))
        {
            playButton.SetActive(true);
            lockButton.transform.localScale = Vector3.one;
        }
        else if (SaveLoad.Inventory.Characters.ContainsKey(GameController.instance.ActiveCharacter.name))
        {
            if (SaveLoad.Inventory.Characters[GameController.instance.ActiveCharacter.name].Purchasetype == CharacterModel.PurchasableType.unavailable) {
                lockButton.transform.localScale = Vector3.one;
                showLockButton();
                price.text = getPrice();
            }
        } else
        {
            GameController.instance.BlockCharacterScroll = false;
        }
        GameController.instance.UI.CheckIfTimeGateToBeShown();
	}

    bool isCharacterInTimeGate(string charname)
    {
        if (SaveLoad.Inventory.Characters.ContainsKey(charname))
        {
            return SaveLoad.Inventory.Characters[charname].IsDownloaded && !SaveLoad.Inventory.Characters[charname].IsUnlocked;
        }
        return false;
    }

    private bool isCharacterUnlocked(string charname)
    {
        // Charity characters count as unlocked once the charity character is granted, whatever
        // their IsUnlocked flag says.
        if (SaveLoad.Inventory.Characters.ContainsKey(charname) && SaveLoad.Inventory.Characters[charname].Purchasetype != CharacterModel.PurchasableType.charity)
        {
            return SaveLoad.Inventory.Characters[charname].IsUnlocked;
        } else if (SaveLoad.Inventory.Characters.ContainsKey(charname) && SaveLoad.Inventory.Characters[charname].Purchasetype == CharacterModel.PurchasableType.charity && SaveLoad.Inventory.IsCharityCharacterGranted)
        {
            return true;
        }
        return false;
    }

	string getPrice()
	{
		string str = string.Empty;
		// The price is the cost of the first locked character in dictionary enumeration order, or
		// an empty string when every character is unlocked.
		foreach (KeyValuePair<string, CharacterModel> character in SaveLoad.Inventory.Characters) {
			if (!character.Value.IsUnlocked) {
				str = character.Value.Cost.ToString();
				break;
			}
		}
		return str;
	}

	public void hidePlayButton()
	{
		if (playButton.activeSelf) {
			playButton.SetActive (false);
		}

		if (lockButton.activeSelf) {
			lockButton.SetActive (false);
		}
	}

	public void hideLockButton(){
		if (lockButton.activeSelf) {
			lockButton.SetActive (false);
		}
	}

	public void showLockButton() {
		if (!lockButton.activeSelf) {
			lockButton.SetActive (true);
		}
	}

	public void showButtonGroup()
	{
		if (!buttonGroup.activeSelf) {
			buttonGroup.SetActive (true);
		}
	}

	public void hideButtonGroup()
	{
		// The group is not deactivated; it slides out by animation while its side buttons are
		// hidden at once.
		buttonGroupAnimator.Play ("MenuButtonGroupSlideOut");
		hideSettingsButton ();
		hideInventoryButton ();
        GameController.instance.UI.hideStarCount();
		hideLeaderboardButton ();
	}

	public void showCharacterName()
	{
		// The settings, inventory and leaderboard buttons are shown only when the name label goes
		// from hidden to shown.
		if (!characterName.activeSelf) {
			characterName.SetActive (true);
			showSettingsButton ();
			showInventoryButton ();
			showLeaderboardButton();
		}
	}

	public void hideCharacterName()
	{
		characterNameAnimator.Play ("CharacterNameScaleOut");
	}

	public void showSettingsButton()
	{
		if (!settingsButton.activeSelf) {
			settingsButton.SetActive (true);
		}
	}

	public void hideSettingsButton()
	{
		if (settingsButton.activeSelf) {
			settingsButton.SetActive (false);
		}
	}

	public void showLeaderboardButton()
	{
		if (!leaderboardButton.activeSelf) {
			leaderboardButton.SetActive (true);
		}
	}
	public void hideLeaderboardButton()
	{
		if (leaderboardButton.activeSelf) {
			leaderboardButton.SetActive (false);
		}
	}
	
	public void showInventoryButton()
	{
		if (!inventoryButton.activeSelf) {
			inventoryButton.SetActive (true);
		}
	}
	
	public void hideInventoryButton()
	{
		if (inventoryButton.activeSelf) {
			inventoryButton.SetActive (false);
		}
	}

    public void showInventory()
	{
		inventoryScript.EnterInventory ();
	}

	public void showError(string err)
	{
		popupScript.showErrMesg (err);
	}
	
	public void showMesg(string msg, string yesText = "", string noText = "", UnityAction yesAction = null, UnityAction noAction = null)
	{
		popupScript.showMesg (msg, yesText, noText, yesAction, noAction);
	}

	public void showSettings()
	{
		settingsScript.EnterSettings ();
	}

	public void showBoopEmALlPage()
	{
		boopEmAllScript.EnterBoopEmAllPage ();
	}

	public State MenuState {
		get {
			return menustate;
		}
		set {
			menustate = value;
		}
	}

}
