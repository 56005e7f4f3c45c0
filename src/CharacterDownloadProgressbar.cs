using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Is attached to the CharacterIcons for functionality regarding the circle around the CharacterIcons, this includes: lock, play, progress-
/// bar for Timegate, Fastforward for Timegates, crosspromo, download-progress and stateMessages that are displayed in this circle
/// </summary>
public class CharacterDownloadProgressbar : MonoBehaviour {
    /// <summary>
    /// Is used to determine the current state of a character (e.g. if it has to be loaded first, if it should count down, etc...)
    /// </summary>
    enum ProgressState { NONE, LOCK, DOWNLOAD, TIMEGATE, CHARITY, PROMO }

    private ProgressState state = ProgressState.NONE;

    /// <summary>
    /// LOCK, NONE and PROMO keep whatever name was set last, because their methods do not change
    /// it.
    /// </summary>
    private string characterName;   //a name to send ex to download funcs or fastforward etc., null if not attached to a chartericon

    [SerializeField] private UnityEngine.UI.Image innerGreyDial;       //Reference to the child-circle, which is used to create the download, blockAndTimegate
    [SerializeField] private UnityEngine.UI.Image fillRadial;          //Reference to the child-circle, which is used to create the download, blockAndTimegate
    [SerializeField] private UnityEngine.UI.Image charityIcon;         //Charity icon, disabled on every view update
    [SerializeField] private UnityEngine.UI.Text MessageII;            //Additional Text Field, e.g. when Timegate: "Time until XXX is unlocked" or just for icons in charity mode
    [SerializeField] private UnityEngine.UI.Text MessageIII;           //Additional Text Field, e.g. the unlock message in charity mode
    [SerializeField] private UnityEngine.GameObject FastForward;       //FastForward Object, shown in timegate mode
    [SerializeField] private UnityEngine.GameObject CrossPromoObj;     //CrossPromo Object (not it's content), since it is parent to an message or text about downloading
    [SerializeField] private UnityEngine.UI.Text CrossPromoMessage;    //Message to "Download" a certain game or whatever, rather shows where the characters come from seldom no downloads
    public UnityEngine.UI.Text statusText;                             //Timegate-Field or DowloadProcess or Message that some wants to charity for a certain character in charityMode(sprite)

    private bool updateState;                               //Set once the character state was refreshed after the timegate ran out
    
    private RectTransform rect;                             //The rect of the MessageII-Object, mostly oblivious why necessary,  e.g. the charityMessage is 2x the width
    private RectTransform radialRect;                       //Rect of this GameObject, since it is a child of an icon, needed for iPad

    private Button crosspromobutton;                        //Is initialized in updateCrossPromoButton, handles the show and stuff for the play-Button
    private Image crosspromoImage;                          //Is initialized in updateCrossPromoButton

    [SerializeField] private Sprite playSprite;             //Used(once as assignment) to switch the image of croppromoImage
    [SerializeField] private Sprite promoSprite;            //Used(once as assignment) to switch the image of croppromoImage

    /// <summary>
    /// Is used to Initalizing the CharacterDownloadBar with the rect from the iPad
    /// </summary>
    void Start() {
        // Runs only on 4:3 screens; other aspect ratios keep the layout from the prefab.
        if (CameraScaler.AspectRatio == CameraScaler.ASPECT_RATIO._4_3) {
            radialRect = GetComponent<RectTransform>();
            // Setting offsetMax and offsetMin changes sizeDelta, so the original size is kept here
            // and written back afterwards, which moves the ring by the iPad offsets without
            // resizing it.
            Vector2 originalSize = radialRect.sizeDelta;

            radialRect.offsetMax = new Vector2(CameraScaler.IPAD_X_OFFSET, CameraScaler.IPAD_Y_OFFSET);
            radialRect.offsetMin = new Vector2(CameraScaler.IPAD_X_OFFSET, CameraScaler.IPAD_Y_OFFSET);
            radialRect.sizeDelta = originalSize;
        }
    }

    /// <summary>
    /// Is used to set the updateState to false
    /// </summary>
    void OnEnable() {
        // Each time the ring becomes active the one-time state refresh in Update becomes possible
        // again.
        updateState = false;
    }

    /// <summary>
    /// Sets the Charactername and forwards this character to updateView, which will simply show a "Downloading..." message if a character is currently downloaded/selected
    /// </summary>
    /// <param name="charactername">The character that is currently downloaded (which is the state )</param>
    public void ShowDownloadProgress(string charactername) {
        state = ProgressState.DOWNLOAD;
        characterName = charactername;
        updateView();
    }

    /// <summary>
    /// Sets the Charactername and forwards this character to updateView, which will simply update MessageII (character + "unlocks in") and the Progressbar around the icon
    /// </summary>
    /// <param name="charactername">The character that is currently being timefated</param>
    public void ShowTimeGate(string charactername) {
        state = ProgressState.TIMEGATE;
        characterName = charactername;
        updateView();
    }

    /// <summary>
    /// Sets the Charactername and forwards this character to updateView, which will show the unlockcharity message in the messageboxes
    /// </summary>
    /// <param name="charactername">The character that is currently being charity-unlocked</param>
    public void showIsCharityMessage(string charactername) {
        state = ProgressState.CHARITY;
        characterName = charactername;
        updateView();
    }

    /// <summary>
    /// Sets the state to lock and forwards this state to updateView, which will simply show the lock Icon in the center, not the play!
    /// </summary>
    public void hideProgressBarAndShowLock() {
        state = ProgressState.LOCK;
        updateView();
    }

    /// <summary>
    /// Sets the state to none and forwards this state to updateView, which will simply hide this element ( :
    /// </summary>
    public void hideEverything() {
        // Leaving early when already NONE skips the clearing in updateView and the GameController
        // calls it makes.
        if (state != ProgressState.NONE) {
            state = ProgressState.NONE;
            updateView();
        }
    }

    public void showPromo() {
        state = ProgressState.PROMO;
        updateView();
    }

    /// <summary>
    /// Does basically most of the work, and if one wants to fix this element, well one should try to fix this one, since it is the most basic work here... it gets access to all texts and makes the character icon display it's properties
    /// Note: on style-changed it hides the messages (ii and iii) and sets the statusText to empty and hides the FastForwardButton
    /// </summary>
    void updateView() {
        //Basic Clearnings
        MessageII.text = string.Empty;
        MessageIII.text = string.Empty;
        statusText.text = string.Empty;
        
        CrossPromoMessage.text = string.Empty;
        charityIcon.enabled = false;

        //Basic Scaling
        statusText.transform.localScale = Vector3.one;

        //Basic Variables
        if (rect == null) {
            // Looked up once and cached, because updateView runs on every state change.
            rect = MessageII.GetComponent<RectTransform>();
        }
        // Default placement of MessageII, 160 units above its anchor with a 1000x100 size; charity
        // mode overrides the offsets, and every later update resets them to this default.
        Vector2 offset = new Vector2(0, 160);
        rect.offsetMax = offset;
        rect.offsetMin = offset;
        rect.sizeDelta = new Vector2(1000, 100);

        //Basic hiding of indicators
        CrossPromoObj.SetActive(false);

        //Downloading
        showGreyDial();
        hideFastForward();

        if (state == ProgressState.DOWNLOAD) {
            statusText.text = LanguageManager.getText(Constants.LangId.downloading);

            // The ring starts empty and is filled from Update while the state is DOWNLOAD or
            // TIMEGATE.
            fillRadial.fillAmount = 0;

            GameController.instance.UI.hideLockButton();
            GameController.instance.UI.HidePlayButton();

            // The object can be inactive from an earlier LOCK or NONE state, and Update only runs
            // while it is active.
            if (!this.gameObject.activeSelf) {
                this.gameObject.SetActive(true);
            }

        //Timegate mode
        } else if (state == ProgressState.TIMEGATE) {
            fillRadial.fillAmount = 0;

            GameController.instance.UI.hideLockButton();
            GameController.instance.UI.HidePlayButton();

            showFastForward();
            MessageII.text = String.Format(LanguageManager.getText(Constants.LangId.timegate), characterName);

            if (!this.gameObject.activeSelf) {
                this.gameObject.SetActive(true);
            }

        //charitymode
        } else if (state == ProgressState.CHARITY) {
            MessageII.text = LanguageManager.getText(Constants.LangId.when_you_donate);

            statusText.text = LanguageManager.getText(Constants.LangId.or);
            // Halves from Vector3.one, because the scale is reset at the top of every updateView;
            // without that reset the text would shrink again on each call.
            statusText.transform.localScale = statusText.transform.localScale /2;

            //Switching the size of MessageII: First we delete and than we try
            rect.offsetMax = Vector2.zero;
            rect.offsetMin = Vector2.zero;
            rect.sizeDelta = new Vector2(1000, 100);
            MessageIII.text = LanguageManager.getText(Constants.LangId.unlock_charity);

            hideGreyDial();
            
            fillRadial.fillAmount = 0;

            GameController.instance.UI.hideLockButton();
            GameController.instance.UI.HidePlayButton();

            if (!this.gameObject.activeSelf) {
                this.gameObject.SetActive(true);
            }

        //locked
        } else if (state == ProgressState.LOCK) {
            // With the shop closed, the character scroll is unblocked; both branches end with the
            // lock button shown and this object disabled.
            if (GameController.instance.isShopActive() == false) {
                GameController.instance.BlockCharacterScroll = false;
            } else {
                GameController.instance.UI.showLockButton();
                if (this.gameObject.activeSelf) {
                    this.gameObject.SetActive(false);
                }
            }

            GameController.instance.UI.showLockButton();

            if (this.gameObject.activeSelf) {
                this.gameObject.SetActive(false);
            }

        // Cross Promo mode
        } else if (state == ProgressState.PROMO) {
            // The message comes straight from the saved settings; updateCrossPromoButton then
            // decides whether the button can be pressed.
            CrossPromoMessage.text = SaveLoad.GameSettings.CrossPromoMsg;
            updateCrossPromoButton();
            hideGreyDial();
            fillRadial.fillAmount = 0;

            GameController.instance.UI.hideLockButton();
            GameController.instance.UI.HidePlayButton();

            if (!this.gameObject.activeSelf) {
                this.gameObject.SetActive(true);
            }

        //Hide This Object
        } else if (state == ProgressState.NONE) {

            // Leaving the NONE state unblocks character scrolling as well, but only while the shop
            // is closed.
            if (GameController.instance.isShopActive() == false) {
                GameController.instance.BlockCharacterScroll = false;
            }

            if (this.gameObject.activeSelf) {
                this.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Checks whether a cross promo url is configured
    /// </summary>
    /// <returns>false if the url is null or empty, true otherwise</returns>
    bool isURLAvailable() {       
        // A URL that is null or empty counts as missing; a string of whitespace counts as
        // available.
        if (SaveLoad.GameSettings.CrossPromoURL == null || SaveLoad.GameSettings.CrossPromoURL.Equals(string.Empty)) {
            return false;
        } else {
            return true;
        }
    }

    void updateCrossPromoButton() {
        // Both components are fetched lazily on the first promo view and then reused.
        if (crosspromobutton == null) {
            crosspromobutton = CrossPromoObj.GetComponent<Button>();
        }
        if (crosspromoImage == null) {
            crosspromoImage = CrossPromoObj.GetComponent<Image>();
        }
        // With a URL the button is clickable and shows the play sprite; without one it stays
        // visible but is not interactable and shows the promo sprite.
        if (isURLAvailable()) {
            crosspromobutton.interactable = true;
            crosspromoImage.sprite = playSprite;
        } else {
            crosspromobutton.interactable = false;
            crosspromoImage.sprite = promoSprite;
        }
        CrossPromoObj.SetActive(true);
    }

    /// <summary>
    /// Shows the grey dial, is called at the start of every view update
    /// </summary>
    void showGreyDial() {
        GetComponent<Image>().enabled = true;
        innerGreyDial.enabled = true;
    }

    /// <summary>
    /// Hides the grey dial, is used in Charity and Promo mode
    /// </summary>
    void hideGreyDial() {
        GetComponent<Image>().enabled = false;
        innerGreyDial.enabled = false;
    }

    /// <summary>
    /// Is activated in Timegate
    /// </summary>
    void showFastForward() {
        if (!FastForward.activeSelf) {
            FastForward.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the fast forward object, is called at the start of every view update
    /// </summary>
    void hideFastForward() {
        if (FastForward.activeSelf) {
            FastForward.SetActive(false);
        }
    }

    /// <summary>
    /// Called every tick/fram whatever to update the progress-bars for the characters -> downloading and timegates
    /// </summary>
    void Update () {
        //Display download progress
        if (state == ProgressState.DOWNLOAD) {
            // Progress comes from the asset bundle loader for characterName, so this state needs a
            // name set through ShowDownloadProgress.
            fillRadial.fillAmount = AssetBundleController.getProgress(characterName);

        //Display TimeGate progress
        } else if (state == ProgressState.TIMEGATE) {
            fillRadial.fillAmount = getNormalizedTimeGateValue();
            // While the timegate runs the text is rewritten every frame; when it stops, the text
            // is cleared once, and the empty text is what triggers the state refresh below.
            if (GameController.instance.isTimeGateRunning()) {
                statusText.text = GameController.instance.getFormattedTimeLeft(characterName);
            } else if (!statusText.text.Equals(string.Empty)) {
                statusText.text = string.Empty;
            }

            // Once the countdown text is empty, the character state is refreshed a single time;
            // updateState stops this from firing every frame and is reset only in OnEnable, so a
            // second refresh needs the object disabled and enabled again.
            if (statusText.text.Equals(string.Empty) && updateState == false) {
                GameController.instance.updateCharacterState();
                updateState = true;
            }
        }
        
    }

    /// <summary>
    /// Calculates the elapsed part of the timegate of the current character
    /// </summary>
    /// <returns>The normalized timegate progress, 0 if the character is not in the inventory</returns>
    float getNormalizedTimeGateValue() {
        float returnValue = 0f;

        // A character missing from the inventory yields 0, so the ring stays empty instead of
        // throwing.
        if (SaveLoad.Inventory.Characters.ContainsKey(characterName)) {
            long interval = SaveLoad.Inventory.Characters[characterName].TimeGateInterval;
            // Fraction of the interval already elapsed: with an interval of 3600 and 900 seconds
            // left, (1/3600) * (3600 - 900) = 0.75 of the ring is filled. An interval of zero
            // makes 1f / interval infinite, so callers need a positive TimeGateInterval.
            returnValue = (1f / interval) * (interval - GameController.instance.getTimeLieftInSeconds(characterName));
        }

        return returnValue;
    }

    /// <summary>
    /// Is listended to the eventsystem of the fast forward icon....
    /// </summary>
    public void OnFastForwardClicked() {
        int cost = GameController.instance.getCostToFastForward();

        // Only with enough currency does the player get the confirm dialog that leads to
        // performFastForward; otherwise the dialog offers the store instead.
        if (SaveLoad.PlayerProfile.Currency < cost) {
            GameController.instance.UI.showMesg(string.Format(LanguageManager.getText(Constants.LangId.cant_fast_forward), cost), LanguageManager.getText(Constants.LangId.store), LanguageManager.getText(Constants.LangId.close), OpenStore);
        } else {
            GameController.instance.UI.showMesg(string.Format(LanguageManager.getText(Constants.LangId.confirm_fast_forward), characterName, cost), LanguageManager.getText(Constants.LangId.yes), LanguageManager.getText(Constants.LangId.no), performFastForward);
        }
    }

    /// <summary>
    /// Pays the fast forward cost and unlocks the character, is the confirm callback of OnFastForwardClicked
    /// </summary>
    void performFastForward() {
        // The cost is fetched again here instead of reusing the one shown in the dialog, so the
        // amount taken is whatever getCostToFastForward returns at confirmation time.
        SaveLoad.PlayerProfile.Currency -= GameController.instance.getCostToFastForward();
        GameController.instance.UI.UpdateCurrency();
        GameController.instance.fastForwardUnlock(characterName);
    }

    /// <summary>
    /// Callback of the fast forward message when the player lacks currency, it unblocks the character scroll and shows the store
    /// </summary>
    void OpenStore(){
        // The scroll is unblocked before the inventory opens, so the player can move through
        // characters from the store.
        GameController.instance.BlockCharacterScroll = false;
        GameController.instance.UI.OnInventoryButtonClick();
    }
}
