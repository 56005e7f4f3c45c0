/*
 * Switches the game's screens to follow GameController's state: OnEnable subscribes updateGameView
 * to onGameStateChange, and Start runs it once for the initial state. Awake caches the HUD, menu,
 * carousel, tutorial and unlock components from serialized screen objects, and most public methods
 * just forward to them. Menu buttons set menu.MenuState, hide the menu and character carousel, and
 * save the carousel index in currentPlayerPos so it can snap back later. The Escape key and the
 * home button check GameController.GameState, then menu.MenuState and the overlay flags, to choose
 * between closing an overlay, returning home, toggling pause or quitting.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

//
// Management of User interface
//

public class UIController : MonoBehaviour {
	/// <summary>
	/// Besides the initial LRP_SPLASH, this class only assigns LRP_BOOPEMALL and LRP_MENU.
	/// LRP_BOOPEMALL makes Back on the character carousel return to the boop-em-all page.
	/// </summary>
	public enum GAME_LAST_RESTORE_POINT {
		LRP_SPLASH = 0,
		LRP_MENU = 1,
		LRP_PLAYERSELECT=2,
		LRP_GAME = 3,
		LRP_PAUSE = 4,
		LRP_BOOPEMALL=5,
		LRP_PETINFO = 6,
		LRP_CHARITY=7,
		LRP_RESULT = 8
	}


	/// <summary>
	/// Filled in Awake from the serialized screen objects below; they stay null until Awake has
	/// run.
	/// </summary>
	private HUD hud;
	private MenuScreen menu;
    private CharacterSelectMenu characterScreen;
    private Tutorial tutorial;
	private UnlockCharacters unlockCharScript;
	private Animator animTutorialHand;

	[SerializeField]
	private GameObject splashScreen;
	[SerializeField]
	private GameObject characterSelectScreenContainer;
	[SerializeField]
	private GameObject characterScrollPanel;
	[SerializeField]
	private GameObject menuScreen;
	[SerializeField]
	private GameObject resultScreen;
	[SerializeField]
	private GameObject unlockScreen;
	[SerializeField]
	private GameObject hudScreen;
	[SerializeField]
	private GameObject tutorialScreen;
	[SerializeField]
	private GameObject homeButton;
	[SerializeField]
	private GameObject scorePrefab;
	[SerializeField]
	private GameObject boopText;
	[SerializeField]
	private GameObject bonusCurrency;
	[SerializeField]
	private GameObject tutorialHand;
	[SerializeField]
    private PetInfo petInfoScript;
	[SerializeField]
	private Charity charityScript;

	[SerializeField]
	private ParticleSystem PerfectBoopStreakParticle;
	[SerializeField]
	private ParticleSystem UltimateBoopStreakParticle;
	[SerializeField]
	private ParticleSystem PerfectBoopParticle;
	[SerializeField]
	private ParticleSystem NormalBoopParticle;

	[SerializeField]
	private Button CharacterSelectectLeftButton;
	[SerializeField]
	private Button CharacterSelectectRightButton;

	/// <summary>
	/// Searched by getProfilePic, which matches on a substring of each sprite's name; the first
	/// entry is the fallback when nothing matches.
	/// </summary>
	[SerializeField]
	private Sprite[] profilePics;
	public Color32[] nameColorArray;
	
	[SerializeField]
	GameObject ring;

    /// <summary>
    /// Set to LRP_BOOPEMALL by BoopEmAllToCharacterSel and reset to LRP_MENU by the Back handler
    /// once it has used that value.
    /// </summary>
    private GAME_LAST_RESTORE_POINT lstRestorePtEnum=GAME_LAST_RESTORE_POINT.LRP_SPLASH;
    /// <summary>
    /// Carousel index saved each time a menu page or the game takes over from character select;
    /// ShowHomeScreen snaps the carousel back to it.
    /// </summary>
    public int						currentPlayerPos;
    [SerializeField]
	private ParticleSystem normalScoreParticle;
	[SerializeField]
	private ParticleSystem resultHighscoreParticle;
	[SerializeField]
	private Transform touchPointer;

	[SerializeField]
	private ReviewScript review;

	[SerializeField]
	private ElririoGooglePlayServices gpsPopup;

	/// <summary>
	/// This class only reads these flags; while one is true, home and back close that overlay
	/// instead of leaving the current screen.
	/// </summary>
	public bool showingPetInfo;
	public bool showingCharity;

    public HUD Hud
    {
        get
        {
            return this.hud;
        }
    }

    public GameObject ScorePrefab {
		get {
			return scorePrefab;
		}
	}

	public GameObject BoopText {
		get {
			return boopText;
		}
	}

	public GameObject BonusCurrency {
		get {
			return bonusCurrency;
		}
	}
	
	/// <summary>
	/// Delegates to the HUD, so it needs Awake to have run first.
	/// </summary>
	public Vector3 ScorePosition {
		get {
			return hud.ScorePosition;
		}
	}

	public GameObject CharacterSelectScreen {
		get {
			return this.characterSelectScreenContainer;
		}
	}

	public Transform CharacterScrollPanel {
		get {
			return this.characterScrollPanel.transform;
		}
	}

	public CharacterSelectMenu CharacterSelect {
		get {
			return this.characterScreen;
		}
	}

    public Tutorial TutorialScript
    {
        get
        {
            return tutorial;
        }
    }

    public PetInfo PetInfoScript
	{
		get
		{
			return petInfoScript;
		}
	}

	public Charity CharityScript
	{
		get
		{
			return charityScript;
		}
	}

	//
	// MonoBehaviors
	//

	void Awake() {
		// Unity calls Awake before OnEnable and Start, so these references exist before
		// updateGameView first runs.
		hud = hudScreen.GetComponent<HUD>();
		menu = menuScreen.GetComponent<MenuScreen>();
        // The CharacterSelectMenu component sits on a child of the container, so it is found with
        // GetComponentInChildren rather than GetComponent.
        characterScreen = characterSelectScreenContainer.GetComponentInChildren<CharacterSelectMenu>();
        tutorial = tutorialScreen.GetComponent<Tutorial>();
		unlockCharScript = unlockScreen.GetComponent<UnlockCharacters>();
		animTutorialHand = tutorialHand.GetComponent<Animator>();
	}

	// Use this for initialization
	void Start () {
		// Shows the state GameController already holds, without waiting for the first change
		// event.
		updateGameView();
	}
	
	// Update is called once per frame
	void Update () {

		// handle player back button or 'Esc' key to reset
		if( Input.GetKeyDown(KeyCode.Escape) ) {
			// On Android the hardware back button also arrives as KeyCode.Escape, so both go
			// through OnBackButtonPressed.
			OnBackButtonPressed();
		}
	}

	void OnEnable()
	{
		// The event is static, so it must be removed in OnDisable; otherwise a disabled or
		// destroyed controller would still receive state changes.
		GameController.onGameStateChange += updateGameView;
	}
	
	void OnDisable()
	{
		GameController.onGameStateChange -= updateGameView;
	}

	//
	// Event handlers
	//

    //the game view update depends on the game state
	private void	updateGameView() {
		
		// The home button is hidden on every state change; it only comes back through
		// ShowHomeButton.
		HideHomeButton();
		
		if(GameController.instance.GameState == GameController.GAMESTATE.SPLASH) {
			
			if(!splashScreen.activeSelf) splashScreen.SetActive(true);
			if(hudScreen.activeSelf) hudScreen.SetActive(false);
			if(resultScreen.activeSelf) resultScreen.SetActive(false);
			
			// Invoke looks the method up by its name, so this string must match
			// simulateSplashTransition; after 4 seconds the state moves to MENU.
			Invoke("simulateSplashTransition", 4.0f);
		
		}
		if(GameController.instance.GameState == GameController.GAMESTATE.MENU) {
			if(!menuScreen.activeSelf) menuScreen.SetActive(true);
			if(splashScreen.activeSelf) splashScreen.SetActive(false);
			if (resultScreen.activeSelf) resultScreen.SetActive(false);
			// In the menu the HUD stays active (see below) with only the enlarged currency
			// showing; score, lives, progress bar and pause button are hidden.
			hud.hideScore();
			hud.hideLives();
			hud.hideProgressBar();
			hud.hidePauseButton();
			hud.enlargeCurrency();
			CloseUnlockScreen();
            if (!hudScreen.activeSelf) hudScreen.SetActive(true);

		}
		if(GameController.instance.GameState == GameController.GAMESTATE.GAME) {
			if(menuScreen.activeSelf) menuScreen.SetActive(false);
			if(resultScreen.activeSelf) resultScreen.SetActive(false);
			hud.displayScore();
			hud.shrinkCurrency();
			
			// Before the tutorial has been completed, lives stay hidden and the pause button is
			// not shown.
			if(SaveLoad.GameSettings.TutorialShown)
			{
				hud.showLives();
				hud.showPauseButton();
			}
			else
			{
				hud.hideLives();
			}

			GameController.instance.moveCharacterUp();

		}
		// On results, the star count, score and pause button are hidden, and the HUD's own home
		// button and enlarged currency are shown.
		if(GameController.instance.GameState == GameController.GAMESTATE.RESULT) {
			if(!resultScreen.activeSelf) resultScreen.SetActive(true);
            hud.hideStarCount();
			hud.hideScore();
			hud.hidePauseButton();
			hud.showHomeButton();
			hud.enlargeCurrency();
		}
	}

	/// <summary>
	/// Runs once through the delayed Invoke in the SPLASH branch; setting GameState is what moves
	/// the UI on to the menu.
	/// </summary>
	private void simulateSplashTransition() {
		GameController.instance.GameState = GameController.GAMESTATE.MENU;
		
	}
    
    public void	enableCharacterSelectButtons() {
        CharacterSelectectLeftButton.interactable = true;
        CharacterSelectectRightButton.interactable = true;
    }

    public void disableCharacterSelectButtons() {
        CharacterSelectectLeftButton.interactable = false;
        CharacterSelectectRightButton.interactable = false;
    }

    //
    // Custom View steering
    //
    public void UpdateCurrency() {
		// Checked on every currency update, not only when the total crosses 20; a total of 19
		// going to 20 registers it, and every later update registers it again.
		if (SaveLoad.PlayerProfile.Currency >= 20)
			GameController.instance.LeaderBoardManager.OnRegisterAchievement(Constants.achievementEarned20Stars);
		
		hud.updateCurrencyText();
	}

	public void UpdateHUDLives() {
		hud.updateLives();
	}

	public void hideLives() {
		hud.hideLives();
	}

	public void UpdateScore() {
		hud.updateScoreText();
	}

    public void ShowHomeScreen()
    {
        menu.showButtonGroup();
        menu.showCharacterName();
        characterSelectScreenContainer.SetActive(true);
		// Restores the carousel to the character selected before the last menu page or game was
		// opened.
		characterScreen.SnapToPosition(currentPlayerPos);
	}

	public void InitProgressBar(int unockLevel)
	{
		hud.Progressbar.InitProgressBar(unockLevel);
	}

	public void ShowTutorialScreen()
	{
		if(!tutorialScreen.activeSelf)
			tutorialScreen.SetActive (true);

	}

	public void HideTutorialScreen()
	{
		if(tutorialScreen.activeSelf)
		{
			// TutorialShown is marked only when the screen was actually visible, so hiding an
			// already hidden tutorial does not count as completing it.
			SaveLoad.GameSettings.TutorialShown = true;
			tutorialScreen.SetActive (false);
		}

	}

	public void InitTutorialProgressBar()
	{
		hud.Progressbar.InitTutorialProgressBar();
	}

	public void HidePlayButton()
	{
		menu.hidePlayButton();
	}

	public void ShowPlayButton(string charname)
	{
		menu.showPlayButton(charname);
	}

	public void SpawnBoopText(string text, Color32 color, Vector3 pos, float rot)
	{
		// rot is used as a rotation about the Z axis, which turns the text within the screen
		// plane.
		SimplePool.SpawnBoopText (boopText, text, color, this.transform, pos, Quaternion.Euler(new Vector3(0,0,rot)));
	}

	

	public void SpawnScore(int val, Vector3 pos, float rot)
	{
		// The score pops up 1.2 units above the hit point; for example, pos (0, 2, 0) spawns it at
		// (0, 3.2, 0).
		Vector3 spawnpos = new Vector3(pos.x, pos.y + 1.2f, pos.z);
		SimplePool.SpawnScore (GameController.instance.UI.ScorePrefab, val, GameController.instance.UI.transform, spawnpos, Quaternion.Euler(new Vector3(0,0,rot)));
	}

	

	/// <summary>
	/// val picks the effect: 0 is normal, 1 is perfect, 2 is a perfect streak and 3 is the ultimate
	/// streak. Any other value only stops the current effects.
	/// </summary>
	public void playBoopAnimation(int val)
	{		
		stopAllParticles();
		
		if (val == 0)
		{
			if (NormalBoopParticle != null)
			{
				NormalBoopParticle.Play();
			}
		}
		else if (val == 1)
		{

			if (PerfectBoopParticle != null)
			{
				PerfectBoopParticle.Play();
			}
		}
		else if (val == 2)
		{
			if (PerfectBoopStreakParticle != null)
			{
				PerfectBoopStreakParticle.Play();
			}
		}
		else if (val == 3)
		{			
			if (UltimateBoopStreakParticle != null)
			{
				
				UltimateBoopStreakParticle.Play();
			}
		}
	}

	public void updateCharityBadge()
	{
		menu.UpdateCharityBadge();
	}

	//Called when the ultimate combo boop a character
	public void playUnlockCharacterAnimation()
	{		
		// Before the ultimate effect plays, the active character's animator, if there is one, is
		// made to play "Booped".
		stopAllParticles();
		
		if (UltimateBoopStreakParticle != null)
		{
			UltimateBoopStreakParticle.Play();
		}

		if (GameController.instance.ActiveCharacterAnimator != null)
		{
			GameController.instance.ActiveCharacterAnimator.Play("Booped");
		}
	}

	//Called when changing character screen etc to make sure all boop effects are stopped
	private void stopAllParticles()
	{
		// Only the normal and perfect effects are stopped here; the streak effects finish on their
		// own. Stop(true) also stops child particle systems.
		if (PerfectBoopParticle != null && PerfectBoopParticle.isPlaying)
		{
			PerfectBoopParticle.Stop(true);
		}
		
		if (NormalBoopParticle != null && NormalBoopParticle.isPlaying)
		{
			NormalBoopParticle.Stop(true);
		}
	}
    
	public void ShowResultParticle()
	{
		// Does nothing when the result screen has no Result component or its state is neither
		// NORMAL nor HIGHSCORE; a high score also plays the high-score sound.
		Result result = resultScreen.GetComponent<Result>();
		if(result == null)
			return;
		
		if(result.State == Result.STATE.NORMAL)
		{
			ShowNormalScoreParticle();
		}
		else if (result.State == Result.STATE.HIGHSCORE)
		{
			ShowHighScoreParticle();			
			AudioController.instance.Highscore();
		}
	}
	/// <summary>
	/// Called on every path that leaves the result screen (restart, home, back), so its particles
	/// don't carry over.
	/// </summary>
	void HideResultParticle()
	{
		StopNormalScoreParticle();
		StopHighScoreParticle();
	}
	void ShowNormalScoreParticle()
	{
		if(normalScoreParticle==null)
			return;
		// A particle system on an inactive GameObject does not play, so the object is activated
		// before Play.
		if(!normalScoreParticle.gameObject.activeSelf)
		   normalScoreParticle.gameObject.SetActive(true);
		if(!normalScoreParticle.isPlaying)
			normalScoreParticle.Play();
	}
	void StopNormalScoreParticle()
	{
		if(normalScoreParticle==null)
			return;
		if(normalScoreParticle.isPlaying)
			normalScoreParticle.Stop();
		// The object is deactivated after Stop so that ShowNormalScoreParticle starts from a clean
		// state next time.
		if(normalScoreParticle.gameObject.activeSelf)
			normalScoreParticle.gameObject.SetActive(false);
	}
	void ShowHighScoreParticle()
	{
		if(resultHighscoreParticle==null)
			return;
		if(!resultHighscoreParticle.gameObject.activeSelf)
			resultHighscoreParticle.gameObject.SetActive(true);
		if(!resultHighscoreParticle.isPlaying)
			resultHighscoreParticle.Play();
	}
	void StopHighScoreParticle()
	{
		if(resultHighscoreParticle==null)
			return;
		if(resultHighscoreParticle.isPlaying)
			resultHighscoreParticle.Stop();
		if(resultHighscoreParticle.gameObject.activeSelf)
			resultHighscoreParticle.gameObject.SetActive(false);
	}

	public void showTouchFeedback(Vector3 pos)
	{
		if(touchPointer != null)
		{
			// The pointer is moved before it is activated, so it never shows for a frame at its
			// old position.
			touchPointer.position = pos;
			if(!touchPointer.gameObject.activeSelf)
			   touchPointer.gameObject.SetActive(true);
		}
	}
	public void hideTouchFeedback()
	{
		if(touchPointer != null && touchPointer.gameObject.activeSelf)
		  touchPointer.gameObject.SetActive(false);
	}
	//Unlock characters
	public void CheckIfTimeGateToBeShown()
	{
		unlockCharScript.CheckIfTimeGateToBeShown ();		 
	}

	private void CloseUnlockScreen()
	{
		unlockCharScript.CloseUnlockScreen ();
	}

	public Dictionary<string,string> downloadingDict
	{
		get{
			// Returns the unlock script's dictionary itself, so changes made through it affect the
			// unlock screen's data.
			return unlockCharScript.DownloadingCharactersDict;
		}

	}

	/// <summary>
	/// The unlock script's download state is reset first, then the reason is shown in a menu
	/// message.
	/// </summary>
	public void DownloadFailed(string reason)
	{
		unlockCharScript.DownloadFailed ();
		menu.showError (reason);	
	}

	/// <summary>
	/// Empty button labels and null actions are passed through unchanged to the menu's message box.
	/// </summary>
	public void showMesg( string msg, string yesText="", string noText="",  UnityEngine.Events.UnityAction yesAction=null, UnityEngine.Events.UnityAction noAction=null)
	{
		menu.showMesg (msg, yesText, noText, yesAction, noAction);
	}

	public void hideStarCount()
	{
		hud.hideStarCount ();
	}

	public void showStarCount(string name)
	{
		hud.showStarCount (name);
	}
	
	//
	// View callback event handlers
	//
	public void OnInventoryButtonClick() {
		// BlockCharacterScroll is set by OnLockButtonClick while the unlock screen is open, and it
		// makes every menu button here do nothing.
		if(GameController.instance.BlockCharacterScroll) return;

		Debug.Log("Inventory pressed");

        menu.MenuState = MenuScreen.State.INVENTORY;
		menu.hideButtonGroup();
		menu.hideCharacterName();
		characterScreen.hideCharacterScreen();

		// Saved after the carousel is hidden, so returning home can snap back to this character.
		currentPlayerPos = characterScreen.CurrentItemIndex;
		GameController.instance.LogEvent("Shop Opened");
	
	
	}

	public void OnCharityButtonClick() {
		if(GameController.instance.BlockCharacterScroll) return;
		
		menu.MenuState = MenuScreen.State.CHARITY;
		menu.hideButtonGroup();
		menu.hideCharacterName();
		characterScreen.hideCharacterScreen();
		
		currentPlayerPos = characterScreen.CurrentItemIndex;
		GameController.instance.LogEvent("Charity Opened");
	}

	public void OnBoopEmAllButtonClick()
	{		
		if(GameController.instance.BlockCharacterScroll) return;
		OnBoopEmAll();

	}

	/// <summary>
	/// isBack is true when Back returns here from the carousel; currentPlayerPos then keeps its
	/// earlier value instead of taking the carousel's current index.
	/// </summary>
	void  OnBoopEmAll(bool isBack=false)
	{
		menu.MenuState = MenuScreen.State.BOOPEMALL;
		if(!isBack)
			currentPlayerPos = characterScreen.CurrentItemIndex;     



		GameController.instance.ShowBoopEmAll = false;
		menu.hideButtonGroup();
		menu.hideCharacterName();
		characterScreen.hideCharacterScreen();
		
		GameController.instance.LogEvent("Boop Em All Opened");
	}

	public void OnInfoButtonClick() {
		if(GameController.instance.BlockCharacterScroll) return;
		
		menu.MenuState = MenuScreen.State.INFO;
        
		menu.hideButtonGroup();
		menu.hideCharacterName();
		characterScreen.hideCharacterScreen();
		
		currentPlayerPos = characterScreen.CurrentItemIndex;
		GameController.instance.LogEvent("Pet Info Opened");
	}

	public void OnSettingsButtonClick() {
        if (GameController.instance.BlockCharacterScroll) return;

        Debug.Log("Settings pressed");

        menu.MenuState = MenuScreen.State.SETTINGS;

        menu.hideButtonGroup();
        menu.hideCharacterName();
        characterScreen.hideCharacterScreen();

        currentPlayerPos = characterScreen.CurrentItemIndex;
		GameController.instance.LogEvent("Settings Opened");

    }

	public void OnPlayButtonClick() {
        string activeCharName = GameController.instance.ActiveCharacter.name;
		GameController.instance.LogEvent("Play Now", new Dictionary<string,string>
		                                  {
			{ "Pets Unlocked", "n/a" },
			{ "Total Stars", SaveLoad.PlayerProfile.Currency.ToString() },
			{ "Selected Pet", GameController.instance.ActiveCharacter.name  },
			{ "Stars earned for this character", SaveLoad.Inventory.Characters[activeCharName].CurrencyEarned + "/" + SaveLoad.Inventory.Characters[activeCharName].CapCurrencyAt },
			{ "Total Characters Unlocked", getTotalCharactersUnlocked().ToString() }
		});

        if (GameController.instance.ShowNewPetTutorial)
        {
            GameController.instance.ShowNewPetTutorial = false;
        }

        // A non-charity character that is unlocked starts play. A charity character starts play
        // once granted and unlocked, or starts its download if still locked. A locked non-charity
        // character, or a charity character not yet granted, does nothing here.
        if (SaveLoad.Inventory.Characters[activeCharName].Purchasetype != CharacterModel.PurchasableType.charity && SaveLoad.Inventory.Characters[activeCharName].IsUnlocked)
        {
            PlayGame();
        }
        else if (SaveLoad.Inventory.Characters[activeCharName].Purchasetype == CharacterModel.PurchasableType.charity && SaveLoad.Inventory.IsCharityCharacterGranted)
        {
            //download
            if (!SaveLoad.Inventory.Characters[activeCharName].IsUnlocked)
            {
				unlockCharScript.downloadCharityGuy();
            }
            else
            {
                PlayGame();
            }            
        }
      
    }

	public void OnCrossPromoButtonClick()
	{
		GameController.instance.LogEvent("Cross Promo Button Clicked");
		Application.OpenURL(SaveLoad.GameSettings.CrossPromoURL);
	}

	public void OnLockButtonClick() {

		// Blocks the menu buttons and carousel while the unlock screen is open; this class never
		// clears the flag.
		GameController.instance.BlockCharacterScroll = true;
		unlockScreen.SetActive (true);

		unlockCharScript.ShowUnlock ();
		GameController.instance.LogEvent("Unlock Character Pressed", new Dictionary<string,string>
		                                 { 
			{ "Total Stars", string.Empty + SaveLoad.PlayerProfile.Currency },
			{ "Selected Pet", GameController.instance.ActiveCharacter.name  }
		});
	}

	public void OnRestartButtonClick() {
        // Result particles are hidden first so they don't stay on screen during the new round.
        HideResultParticle();
        string activeCharName = GameController.instance.ActiveCharacter.name;
		GameController.instance.LogEvent("Play Again",  new Dictionary<string,string>
		                                 { 
			{ "Total Score", GameController.instance.Score.ToString() },
			{ "Selected Pet", GameController.instance.ActiveCharacter.name },
            { "Stars earned for this character", SaveLoad.Inventory.Characters[activeCharName].CurrencyEarned + "/" + SaveLoad.Inventory.Characters[activeCharName].CapCurrencyAt },
			{ "Total Characters Unlocked", getTotalCharactersUnlocked().ToString() }
		});

        PlayGame();//PlayGame() also sets the default menu state to MenuScreen.State.GAME
        // GAME is set after PlayGame, so menu.MenuState is already GAME when the state change is
        // handled.
        GameController.instance.GameState = GameController.GAMESTATE.GAME;
	}

	public void OpenReviewPanel()
	{
		review.OpenReview ();
	}

	public void ExitReviewPanel()
	{
		review.ExitReview ();
	}

	public void OpenGPSPanel()
	{
		gpsPopup.OpenGPS ();
	}

	public void ExitGPSPanel()
	{
		gpsPopup.ExitGPSPopup ();
	}

	/// <summary>
	/// Counts every inventory entry whose IsUnlocked is true; an empty inventory gives 0.
	/// </summary>
	private int getTotalCharactersUnlocked()
	{
		int count = 0;
		foreach( KeyValuePair<string, CharacterModel> entry in SaveLoad.Inventory.Characters) {
			
			if (entry.Value.IsUnlocked){
				count += 1;
			}
		}
		return count;
	}

	public void ShowCharity()
    {
		charityScript.EnterCharity();
    }

    public void ShowPetInfo(string petname)
    {
		petInfoScript.EnterPetInfo(petname);
    }

    public void ShowInventory()
    {
        menu.showInventory();
    }

    public void ShowSettings()
    {
        menu.showSettings();
    }

	public void ShowBoopEmAll()
	{
		menu.showBoopEmALlPage();
	}

	public void ShowHomeButton()
	{
		if(!homeButton.activeSelf)
			homeButton.SetActive(true);
	}
	public void ShowCharacterName()
	{
		menu.showCharacterName ();
	}
	public void hideLockButton()
	{
		menu.hideLockButton ();
	}

	public void showLockButton()
	{
		menu.showLockButton ();
	}

	public void HideHomeButton()
	{
		if(homeButton.activeSelf)
			homeButton.SetActive(false);
	}

	public MenuScreen.State getMenuState()
	{
		return menu.MenuState;
	}

	void	PlayGame() {
		// Shared by the play and restart buttons. It puts the menu in GAME state, detaches the
		// active character from the carousel, then hides the menu, name and carousel.
		menu.MenuState = MenuScreen.State.GAME;
		menu.hideButtonGroup();
		menu.hideCharacterName();
		GameController.instance.dettachActivePlayerFromSelectionScreen();
        characterScreen.hideCharacterScreen();
		
		// Saved so that returning to the menu can snap the carousel back to the character that was
		// played.
		currentPlayerPos = characterScreen.CurrentItemIndex;
        
        if (GameController.instance.ActiveCharacterAnimator != null)
        {
            GameController.instance.ActiveCharacterAnimator.Play("Booped");
        }

        // The button sound is chosen by the active character's name.
        AudioController.instance.PlayButtonPressed(GameController.instance.ActiveCharacter.name);

    }

    public void BoopEmAllToCharacterSel(int pos)
    {
        // Marks the carousel as opened from boop-em-all. The next Back on the main screen then
        // calls OnBoopEmAll(true) and resets the mark to LRP_MENU.
        lstRestorePtEnum = GAME_LAST_RESTORE_POINT.LRP_BOOPEMALL;

		// switch back to menu state on our last restore point
		menu.HomeButtonPressed();
		
		// turn 'on' the character selection screen
		CharacterSelectScreen.gameObject.SetActive(true);
		
		
		// explicitly snap to position
		characterScreen.SnapToPosition(pos);
		
		HideHomeButton();
    }

	//
	// Public methods
	//


	public void		HomeButtonClicked() {
		// The review panel is closed first in every state, so it never stays open over the screen
		// the home button leads to.
		if (review.gameObject.activeSelf) review.ExitReview ();
		if(GameController.instance.GameState == GameController.GAMESTATE.MENU) 
		{
			// In the menu, an open pet info panel on the boop-em-all page is slid out first; any
			// other menu page goes straight back home.
			if(menu.MenuState ==  MenuScreen.State.BOOPEMALL)
			{
				if(showingPetInfo){



					petInfoScript.slideOutPetInfo();
				}
				else
				{
					// switch back to menu state on our last restore point
					menu.HomeButtonPressed();
					HideHomeButton();
				}
			}
			else {
				// switch back to menu state on our last restore point
				menu.HomeButtonPressed();
				HideHomeButton();
			}
		}
		else if(GameController.instance.GameState == GameController.GAMESTATE.GAME) {
			// switch the gameplay state
			GameController.instance.GameState = GameController.GAMESTATE.MENU;
			
			// switch our state to 'home', enabling 'back' button inputs
			menu.MenuState = MenuScreen.State.HOME;
			
			// do general state updates via the menu
			menu.showButtonGroup();
			menu.showCharacterName();
			HideResultParticle();
			
			// show character select screen with menu
			CharacterSelectScreen.gameObject.SetActive(true);
			HideHomeButton();
		}
		else if(GameController.instance.GameState == GameController.GAMESTATE.RESULT) {

			if(showingPetInfo){
				petInfoScript.slideOutPetInfo();
			}
			else if(showingCharity)
			{
				charityScript.ExitCharity();
			}
			else
			{
				// switch the gameplay state
				GameController.instance.GameState = GameController.GAMESTATE.MENU;
				
				// switch our state to 'home', enabling 'back' button inputs
				menu.MenuState = MenuScreen.State.HOME;
				
				// do general state updates via the menu
				menu.showButtonGroup();
				menu.showCharacterName();
				HideResultParticle();
				
				// show character select screen with menu
				CharacterSelectScreen.gameObject.SetActive(true);

                HideHomeButton();
			}
		} else {
			// Any other state, such as SPLASH, is only logged; the UI is not changed.
			Debug.LogError("Handle this home button press condition. GameState : " + GameController.instance.GameState + " MenuState : " + menu.MenuState);
		}

        GameController.instance.LogEvent("Home");
	}

	/// <summary>
	/// Unlike HomeButtonClicked, this does not close the review panel. It can also toggle pause
	/// during play and quits when nothing on the main menu is left to close.
	/// </summary>
	public void		OnBackButtonPressed() {
		
		if(GameController.instance.GameState == GameController.GAMESTATE.MENU) {
            
			// we're on the main menu
			if( menu.MenuState == MenuScreen.State.BOOPEMALL ){
				// handle back from boop em all page
				if(showingPetInfo){
					petInfoScript.slideOutPetInfo();
				}
				else
				{
					menu.HomeButtonPressed();
					HideHomeButton();
				}
			}
			else if(menu.MenuState == MenuScreen.State.INVENTORY  ||  menu.MenuState == MenuScreen.State.SETTINGS || menu.MenuState==MenuScreen.State.CHARITY || menu.MenuState == MenuScreen.State.INFO)
            {
                // handle back from a sub-menu screens
                menu.HomeButtonPressed();
				HideHomeButton();
            }
			else if( lstRestorePtEnum == GAME_LAST_RESTORE_POINT.LRP_BOOPEMALL )
			{
				// handle back from character selection to boop-em-all-page
				lstRestorePtEnum = GAME_LAST_RESTORE_POINT.LRP_MENU;
				OnBoopEmAll(true);
			}
			else {
				// Quit the game
				Debug.LogError("Application Quit ");
				Application.Quit();
			}
		}
		// otherwise, if we're not on the menu, we're probably playing a game
		else if(GameController.instance.GameState == GameController.GAMESTATE.GAME) {
			// Show the pause menu
			if(!hud.isPauseMenuVisible()) {

				hud.showPauseMenu();
			}
			else hud.hidePauseMenu();
			
		}
		else if(GameController.instance.GameState == GameController.GAMESTATE.RESULT) {

			if(showingPetInfo){
				petInfoScript.slideOutPetInfo();
			}
			else if (showingCharity) {
				// Back sets the menu state to HOME before leaving charity, while the home button
				// only calls ExitCharity.
				menu.MenuState = MenuScreen.State.HOME;
				charityScript.ExitCharity();
			}
			else {
				// switch the gameplay state
				GameController.instance.GameState = GameController.GAMESTATE.MENU;
				
				// switch our state to 'home', enabling 'back' button inputs
				menu.MenuState = MenuScreen.State.HOME;
				
				// do general state updates via the menu
				menu.showButtonGroup();
				menu.showCharacterName();
				HideResultParticle();
				
				// show character select screen with menu
				CharacterSelectScreen.gameObject.SetActive(true);
				HideHomeButton();
			}
		} else {
			Debug.LogError("Handle this Back button press condition. GameState : " + GameController.instance.GameState + " MenuState : " + menu.MenuState);
		}

		GameController.instance.LogEvent("Back");
	}
	
	public void showTutorialHandTapHold() {
		
		// The animation only starts when the hand was hidden, so repeated calls don't restart it
		// each frame.
		if(!tutorialHand.activeSelf) {
			tutorialHand.SetActive(true);
			animTutorialHand.Play("TutorialHandTouchHold");
		}
		
	}
	
	public void showTutorialRing() {
		
		if(!ring.activeSelf) ring.SetActive(true);
		
	}
	
	public void hideTutorialRing() {
		
		if(ring.activeSelf) ring.SetActive(false);
		
	}
	
	public void showTutorialHandWithSwipe() {

		// Also opens the tutorial screen and its locked-pet message, but only the first time the
		// hand is shown.
		if(!tutorialHand.activeSelf) {
			tutorialHand.SetActive(true);
			animTutorialHand.Play("TutorialHandSwipe");
			ShowTutorialScreen();
			TutorialScript.showNewPetLockedMesg();
		}
		
		
	}
	
	public void hideTutorialHand() {
		if(tutorialHand.activeSelf) tutorialHand.SetActive(false);
	}

	/// <summary>
	/// Returns the first sprite whose name contains name; for example, "cat" matches a sprite named
	/// "cat_profile". When nothing matches, profilePics[0] is returned.
	/// </summary>
	public Sprite getProfilePic(string name)
	{
		int i=0;
		for (i=0;  i < profilePics.Length;  i++) {
			if (profilePics[i].name.Contains(name)){
				return profilePics[i];
			}
		}
			
		if (i == profilePics.Length){
			return profilePics[0];
		}
		return null;
		
	}

	public void updateLanguageSet(string lang)
	{
		// Passes the language code to GameController, which refreshes the localized text.
		GameController.instance.refreshLocalization (lang);
	}


}
