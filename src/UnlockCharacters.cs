/*
 * Runs the popup for unlocking the currently selected character with stars, and reports that
 * character's state through characterProgress. ShowUnlock fills the localized text and cost, shows
 * the popup and wires the yes and no buttons. On yes, the callback checks the saved star total. If
 * it covers the cost, the character is added through GameController when its Character component
 * exists, or its asset bundle is downloaded. Otherwise the callback opens the store. Each method
 * reads GameController.instance.ActiveCharacter when it runs, so the result depends on the
 * selection at that moment, and several of them set GameController's BlockCharacterScroll.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UnlockCharacters : MonoBehaviour 
{
    /// <summary>
    /// Created on the first download and keyed by the character name with its original case. The
    /// value repeats the key.
    /// </summary>
    private Dictionary<string, string> downloadingCharactersDict = null;

    [SerializeField]
    private GameObject popup;
    [SerializeField]
    private Text popupText;
    [SerializeField]
    private Text yesButtonText;
    [SerializeField]
    private Text noButtonText;
    [SerializeField]
    private CharacterDownloadProgressbar characterProgress;
    [SerializeField]
    private Button _noButton;
    [SerializeField]
    private Button _yesButton;


    public void ShowUnlock()
    {
        noButtonText.text = LanguageManager.getText(Constants.LangId.no);
        yesButtonText.text = LanguageManager.getText(Constants.LangId.yes);

        var cost = SaveLoad.Inventory.Characters[GameController.instance.ActiveCharacter.name].Cost;

        // This builds the unlock-confirm format string filled with the character name, then the
        // cost and a plural-aware word, then "?". A cost of 1 uses the "star" text, and any other
        // cost uses "stars".
        popupText.text = string.Format(LanguageManager.getText(Constants.LangId.unlock_confirm), GameController.instance.ActiveCharacter.name) + " " +
                        cost + " " +
                        (cost == 1 ? LanguageManager.getText(Constants.LangId.star) : LanguageManager.getText(Constants.LangId.stars)) + "?";

        popup.SetActive(true);

        setConfirmUnlockCallbacks();
    }

    private void setConfirmUnlockCallbacks()
    {
        // Clearing first stops repeated ShowUnlock calls from stacking listeners, which would run
        // each callback several times per click. RemoveAllListeners leaves listeners set in the
        // inspector in place.
        removeAllListeners();

        _yesButton.onClick.AddListener(YesButtonCallback);
        _noButton.onClick.AddListener(NoButtonCallback);
    }

    private void removeAllListeners()
    {
        _yesButton.onClick.RemoveAllListeners();
        _noButton.onClick.RemoveAllListeners();
    }

    private void addDefaultCloseListeners()
    {
        _yesButton.onClick.AddListener(closePopup);
        _noButton.onClick.AddListener(closePopup);
    }

    private void YesButtonCallback()
    {
        var character = GameController.instance.ActiveCharacter;

        // A character missing from the inventory makes this callback do nothing, and the popup
        // stays open.
        if (SaveLoad.Inventory.Characters.ContainsKey(character.name))
        {
            // Equal amounts pass, so a player with exactly the cost can unlock.
            if (SaveLoad.Inventory.Characters[character.name].Cost <= 
                SaveLoad.PlayerProfile.Currency)
            {
                var characterObj = character.GetComponent<Character>();

                if (characterObj != null)
                {
                    // The scroll is released only on this path. The download path leaves
                    // BlockCharacterScroll as it is.
                    GameController.instance.BlockCharacterScroll = false;
                    GameController.instance.addGameObject(character);
                }
                else
                {
                    // A missing Character component sends the character to the asset bundle
                    // download instead of being added.
                    downloadCharacter(character.name);
                }

                // Reads Currency after the call; the logged total already reflects the stars
                // addGameObject deducts.
                GameController.instance.LogEvent("Unlock Character Confirmed",
                    new Dictionary<string, string> {
                        {"Total Stars", "" + SaveLoad.PlayerProfile.Currency},
                        {"Selected Pet", GameController.instance.ActiveCharacter.name}
                    });

                closePopup();
            }
            else
            {
                // go to shop
                OpenStore();
            }
        }
    }

    private void setNotEnoughStarsCallback()
    {
        removeAllListeners();

        // This rewires the same popup in place: yes opens the store and no declines. The existing
        // texts are overwritten with the not-enough-stars wording.
        popupText.text = LanguageManager.getText(Constants.LangId.not_enough);
        noButtonText.text = LanguageManager.getText(Constants.LangId.close);
        yesButtonText.text = LanguageManager.getText(Constants.LangId.store);

        _yesButton.onClick.AddListener(OpenStore);
        _noButton.onClick.AddListener(NoButtonCallback);

        GameController.instance.LogEvent("Not enough stars to unlock", null);
    }

    private void OpenStore()
    {
        // The scroll is released and the popup closed before the inventory screen opens.
        GameController.instance.BlockCharacterScroll = false;
        closePopup();
        GameController.instance.UI.OnInventoryButtonClick();
    }

    public void downloadCharityGuy()
    {
        // Scrolling is blocked before the download starts. Within this class it is released again
        // by the yes, no and store callbacks and by DownloadFailed.
        GameController.instance.BlockCharacterScroll = true;
        downloadCharacter(GameController.instance.ActiveCharacter.name);
        GameController.instance.LeaderBoardManager.OnRegisterAchievement(Constants.achievementUnlockedMsSparkles);
        GameController.instance.LeaderBoardManager.OnRegisterAchievement(Constants.achievementLoveForAnimals);
    }

    private void downloadCharacter(string charname)
    {
        // Bundle names are the lower-cased character name plus "_bundle", so "Rex" becomes
        // "rex_bundle".
        AssetBundleController.DownloadAssetBundle(charname.ToLower() + "_bundle");
        showDownloadBar(charname);
    }

    private void showDownloadBar(string charname)
    {
        if (downloadingCharactersDict == null)
        {
            downloadingCharactersDict = new Dictionary<string, string>();
        }

        // The guard prevents the duplicate-key exception that Add throws when the same character
        // is downloaded twice.
        if (!downloadingCharactersDict.ContainsKey(charname))
        {
            downloadingCharactersDict.Add(charname, charname);
        }

        // The progress bar receives the lower-cased name, while the dictionary keeps the original
        // case.
        characterProgress.ShowDownloadProgress(charname.ToLower());
    }

    public void CheckIfTimeGateToBeShown()
    {
        string charname = GameController.instance.ActiveCharacter.name;

        if (SaveLoad.Inventory.Characters.ContainsKey(charname))
        {
            // A pending time gate takes priority over every other state and ends the check early.
            if (GameController.instance.isPendingTimeGate(charname))
            {
                characterProgress.ShowTimeGate(charname);
                return;
            }

            // A locked character of the unavailable type shows the lock. Unlocking lets it fall
            // through to the final branch and hide everything.
            if (SaveLoad.Inventory.Characters[charname].Purchasetype ==
                CharacterModel.PurchasableType.unavailable &&
                               !SaveLoad.Inventory.Characters[charname].IsUnlocked)
            {
                characterProgress.hideProgressBarAndShowLock();
            }
            else if (SaveLoad.Inventory.Characters[charname].Purchasetype ==
                                CharacterModel.PurchasableType.charity)
            {
                // The charity message shows only while the charity character is neither granted
                // nor unlocked.
                if (!SaveLoad.Inventory.IsCharityCharacterGranted &&
                               !SaveLoad.Inventory.Characters[charname].IsUnlocked)
                {
                    // show message for charity char
                    // keep the char locked
                    characterProgress.showIsCharityMessage(charname);
                }
                else
                {
                    characterProgress.hideEverything();
                }
            }
            else
            {
                characterProgress.hideEverything();
            }
        }
        else
        {
            // A character missing from the inventory gets the promo display.
            characterProgress.showPromo();
        }
    }

    private void NoButtonCallback()
    {
        GameController.instance.BlockCharacterScroll = false;

        GameController.instance.LogEvent("Unlock Character Declined",
                    new Dictionary<string, string> {
                        {"Total Stars", "" + SaveLoad.PlayerProfile.Currency},
                        {"Selected Pet", GameController.instance.ActiveCharacter.name}
                    });

        closePopup();
    }

    public void closePopup()
    {
        popup.SetActive(false);
    }

    public void CloseUnlockScreen()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// This returns null until the first download has gone through showDownloadBar.
    /// </summary>
    public Dictionary<string, string> DownloadingCharactersDict
    {
        get
        {
            return downloadingCharactersDict;
        }
    }

    public void DownloadFailed()
    {
        GameController.instance.BlockCharacterScroll = false;
        characterProgress.hideProgressBarAndShowLock();

        // The name is removed from the UI's downloadingDict. This class's own
        // downloadingCharactersDict keeps its entry.
        if (GameController.instance.UI.downloadingDict != null)
        {
            GameController.instance.UI.downloadingDict.Remove(GameController.instance.ActiveCharacter.name);
        }

        GameController.instance.LogEvent("Failed to Download",
                        new Dictionary<string, string> {
                        {"Selected Pet", GameController.instance.ActiveCharacter.name},
                    });
    }
}
