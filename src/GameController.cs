/*
 * Keeps one game controller alive across scene loads and drives a round of play from start to
 * result. On wake it loads saved data and localization and destroys any duplicate controller. On
 * start it checks remote config versions and cross-promotion data, prepares the character prefabs
 * and loads bonus, charity and animation parameters through the JSON manager. During play it
 * tracks score, boops and strikes and plays the active character's animations. It spawns bonus
 * stars and hit-tests them against the character's snout and nose, and recomputes prices, currency
 * caps, time gates and hand speeds from how many characters are downloaded or unlocked. Assigning
 * GameState runs the per-state work, stops sound effects and then raises onGameStateChange; saved
 * data is written on pause and quit.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.IO;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
    public delegate void OnGameStateChange();
    /// <summary>
    /// Raised by the GameState setter after the per-state work and after sound effects are stopped,
    /// so listeners see the new state already applied.
    /// </summary>
    public static event OnGameStateChange onGameStateChange;

    /// <summary>
    /// Keyed by character GameObject name; playCharacterBooped plays the Missed state only for
    /// characters whose name is a key here, and only keys are consulted in this class.
    /// </summary>
    public Dictionary<string,  string> missedAnimationDict = new Dictionary<string, string>();
    private const string _S3ConfigURL = "https://config.example/ConfigFiles/config.json";
    private const string _CrossPromoURL = "https://config.example/crosspromo.json";
    /// <summary>
    /// World units the active character drops for the result screen; moveCharacterDown subtracts it
    /// from the current y.
    /// </summary>
    private const float CHAR_RESULT_OFFSET = 2.5f;
    /// <summary>
    /// Half-width of the square hit box around the snout: a star counts when both its x and y lie
    /// within 1.75 of the snout, so the box is 3.5 units wide.
    /// </summary>
    private const float SnoutXYOffset = 1.75f;
    /// <summary>
    /// Half-width of the nose hit box, giving a 1.6-unit square, much tighter than the snout box.
    /// </summary>
    private const float NoseXYOffset = 0.8f;

    /// <summary>
    /// When true, LoadAllCharacters reserves one extra slot for the promo prefab; as initialized to
    /// false, no extra slot is made.
    /// </summary>
    public readonly bool _SHOWPROMOCHARACTER = false;
    /// <summary>
    /// CheckIfStruckOut and IsGameOver both compare strikes for equality with this count, not
    /// greater-or-equal.
    /// </summary>
    public const int TOTALSTRIKES = 3;
    /// <summary>
    /// Characters named here get a random _L or _R suffix on their plain Booped animation.
    /// </summary>
    public Dictionary<string, string> LeftRightBoopAnimationDict = new Dictionary<string, string>();

    /// <summary>
    /// Characters listed here play SpecialBoop1 for boop value 2, and those in specialboop2Dict
    /// play SpecialBoop2 for value 3; all others fall back to Booped.
    /// </summary>
    public Dictionary<string, string> specialboop1Dict = new Dictionary<string, string>();
    public Dictionary<string, string> specialboop2Dict = new Dictionary<string, string>();

    /// <summary>
    /// Backing field for the instance property; set in Awake by the first controller to wake, or
    /// lazily by a scene search in the getter.
    /// </summary>
    private static GameController _instance;
    private WWW www;

    /// <summary>
    /// Written only through the GameState property so that its reset, teardown and event side
    /// effects run.
    /// </summary>
    private GAMESTATE gameState;
    /// <summary>
    /// Lets ResultCharacterTranslate switch to RESULT once per slide; ResetGame clears it for the
    /// next round.
    /// </summary>
    private bool isResultShown = false;
    private bool blockCharacterScroll = false;
    private bool showNewPetTutorial = false;

    /// <summary>
    /// Index in inventory enumeration order of the character the selection screen should scroll to:
    /// 0 on launch, or the charity grant's index.
    /// </summary>
    private int positionToUnlock = 0;
    private int score = 0;
    /// <summary>
    /// Boops in the current round; CheckForBonusSpawn rolls for a star on each multiple of
    /// bonusCheckValue.
    /// </summary>
    private int boop = 0;
    private int strikes = 0;
    /// <summary>
    /// Both are taken from the bonus tier matching the current currency: a star may spawn every
    /// bonusCheckValue boops with chancePercent percent odds.
    /// </summary>
    private int bonusCheckValue = 0;
    private int chancePercent = 0;
    private int characterCount = 0;
    /// <summary>
    /// Currency snapshot taken in ResetGame, before the round starts.
    /// </summary>
    private int currencyBeforeGame = 0;
    /// <summary>
    /// Target y of the result slide, fixed once in moveCharacterDown so the coroutine has a stable
    /// goal.
    /// </summary>
    private float resultCharYPos;
    private float activePlayerXPos;

    /// <summary>
    /// Parallel currency tiers: index c pairs a lower and upper bound with the c-th bonus JSON
    /// node, and a negative upper bound means no upper limit.
    /// </summary>
    private int[] bonusLowerBoundArray;
    private int[] bonusUpperBoundArray;
    /// <summary>
    /// Same order and length as characters, so a name and a prefab share an index.
    /// </summary>
    private string[] CharacterNameArray;

    private Animator activeCharacterAnimator;
    private GameObject activeCharacter;
    private GameObject bonus;
    private GameObject[] characters;

    /// <summary>
    /// Cached from the Bonus component each time the Bonus property is assigned; the hit tests read
    /// the star's position and layer through these.
    /// </summary>
    private Transform bonusTransform;
    private Animator bonusAnim;
    private AnimationCallbacks bonusAnimCallbackScript;

    /// <summary>
    /// cangrantCharityReward mirrors whether charityGift is non-null; both change together through
    /// the CharityGift setter.
    /// </summary>
    private CharityModel charityGift;
    private bool cangrantCharityReward = false;

    /// <summary>
    /// Taken from this GameObject in Start; every time-gate query forwards to it, so those calls
    /// need Start to have run.
    /// </summary>
    private TimeKeeper timeKeeper;

    [SerializeField] private UIController uiController;
    [SerializeField] private JSONManager jsonManager;
    [SerializeField] private AssetBundleLoader assetBundleLoader;
    [SerializeField] private FlurryAnalyticsManager analytics;
    [SerializeField] private LanguageManager languageManager;

    /// <summary>
    /// Placeholder stored in a character slot when the named prefab is missing from Resources,
    /// which keeps slot indices aligned with CharacterNameArray.
    /// </summary>
    [SerializeField] private GameObject dummyChar;

    public Text logger;
    public HandController handController;
    public Color32 disabledColor;

    [SerializeField]
    private NativeShare nativeShare;

    [SerializeField]
    private LeaderboardManager leaderBoardManager;

    [SerializeField]
    private IAPManager iapManager;

    [SerializeField]
    private TGNotifications tgNotifyManager;

    [SerializeField]
    private Image social;
    /// <summary>
    /// Found lazily on the parent of social the first time updateInfoPageImage runs.
    /// </summary>
    private Button socialProfileButton;

    [SerializeField]
    private GameObject socialGlow;

    [SerializeField]
    private OneSignalManager oneSignalMgr;

    [SerializeField]
    private AdsManager adsMgr;

    [SerializeField]
    private BranchManager branch;

    /// <summary>
    /// Written by updateHandSpeeds, which always leaves the minimum below the maximum.
    /// </summary>
    [HideInInspector]
    public float handSpeedMin;
    [HideInInspector]
    public float handSpeedMax;

    private bool showBoopEmAll = false;

    [SerializeField]
    private Charity charity;

    [HideInInspector]
    public bool showCharityGlow = false;

    /// <summary>
    /// Duplicate controllers are destroyed before any save data is touched, so a second copy never
    /// reloads the game or bumps the launch count again.
    /// </summary>
    void Awake()
    {
        //Screen parameters
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;

        //Avoid duplicate gamecontroller instances
        if (_instance == null)
        {
            _instance = this;
            // Keeps the controller's GameObject across scene changes; the instance getter does the
            // same for a controller it finds by search.
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != _instance)
            {
                // Destroys the whole duplicate GameObject, along with any other components on it,
                // and leaves Awake before the load steps.
                Destroy(gameObject);
                return;
            }
        }

        //Load Game
        SaveLoad.LoadGame();

        //Increment launch count on app start
        SaveLoad.GameSettings.LaunchCount++;

        //Load localization
        string lang = Application.systemLanguage.ToString().Trim().ToLower();

        // The language key is the system language enum name, trimmed and lowercased; for example
        // English becomes english.
        refreshLocalization(lang);
    }

    /// <summary>
    /// Runs after Awake has already incremented LaunchCount, so isFirstLaunch is true only when the
    /// count is 1. Each remote check yields on its web request, so both coroutines pause there and
    /// the JSON loads below run on whatever data is stored locally at that moment.
    /// </summary>
    void Start()
    {
        //Scroll to trophy needing to be unlocked
        setScrollOnLaunch();

        //Set Currency
        UI.UpdateCurrency();

        if (isFirstLaunch())
        {
            initGameParamters();
        }
        else
        {
            //Load JSON.
            jsonManager.UpdateCharactersJsonInInventory();
        }

        StartCoroutine(CheckLevelFileVersion());
        StartCoroutine(NativeCrossPromo());

        //Get timekeeper
        timeKeeper = GetComponent<TimeKeeper>();

        //Get Bonus parameters
        jsonManager.LoadBonusStarParameters();

        //Init charity parameters
        jsonManager.LoadCharityParameters();

        //JSON Init Animation Dictionaries
        jsonManager.InitAnimationDictionaries();

        //Init All Asset Urls.
        jsonManager.setAssetBundleUrls();

        //Load all player snoots
        LoadAllCharacters();
    }

    /// <summary>
    /// Called only from Start on the first launch, in place of the inventory JSON refresh used on
    /// later launches.
    /// </summary>
    private void initGameParamters()
    {
        Debug.Log("First Launch");
        jsonManager.InitFirstLaunchParameters();
    }

    /// <summary>
    /// Compares the remote l_json_version and c_json_version with the saved level-file and
    /// character-JSON versions, downloading each bundle whose number differs. The saved values are
    /// the starting point, so on a failed request both comparisons match and nothing downloads. Any
    /// difference triggers a download, higher or lower: saved 3 against remote 2 still downloads.
    /// Because each download is awaited, the character JSON bundle starts only after the level
    /// bundle finishes.
    /// </summary>
    IEnumerator CheckLevelFileVersion()
    {
        WWW w = new WWW(_S3ConfigURL);
        yield return w;

        int levelFileVersion = SaveLoad.GameSettings.LevelFileVersion;
        int characterJsonVersion = SaveLoad.Inventory.CharacterJSONVersion;

        if (w.error != null || !w.isDone)
        {
            Debug.Log("Couldn't check for level file version number from remote. Reason : " + w.error);
        }
        else
        {
            JSONNode configjson = JSON.Parse(w.text);
            levelFileVersion = configjson["l_json_version"].AsInt;
            characterJsonVersion = configjson["c_json_version"].AsInt;
        }

        if (levelFileVersion != SaveLoad.GameSettings.LevelFileVersion)
        {
            Debug.Log("Local Level File version : " + SaveLoad.GameSettings.LevelFileVersion
                      + " Server Level File Version : " + levelFileVersion
                      + "Downloading level file");
            yield return StartCoroutine(assetBundleLoader.DownloadLevelFileBundle());
        }

        if (characterJsonVersion != SaveLoad.Inventory.CharacterJSONVersion)
        {
            Debug.Log("Local Characters JSON version : " + SaveLoad.Inventory.CharacterJSONVersion
                      + " Server Characters JSON Version : " + characterJsonVersion
                      + "Downloading Characters JSON");
            yield return StartCoroutine(assetBundleLoader.DownloadCharacterJSONBundle());
        }

        w.Dispose();
    }

    /// <summary>
    /// On success, stores the release flag, link and message in game settings, where
    /// updateInfoPageImage later reads the release flag; on failure the stored settings keep their
    /// previous values.
    /// </summary>
    IEnumerator NativeCrossPromo()
    {
        WWW w = new WWW(_CrossPromoURL);
        yield return w;

        if (w.error != null || !w.isDone)
        {
            Debug.Log("Couldn't check for cross promo file from remote. Reason : " + w.error);
        }
        else
        {
            JSONNode configjson = JSON.Parse(w.text);
            SaveLoad.GameSettings.IsCrossPromoReleased = configjson["isReleased"].AsBool;
            SaveLoad.GameSettings.CrossPromoURL = getPromoString(configjson["url"]);
            SaveLoad.GameSettings.CrossPromoMsg = getPromoString(configjson["message"]);
        }

        w.Dispose();
    }

    /// <summary>
    /// Drops the first and last characters of the node's JSON text, which for a string node are its
    /// quotes: text "abc" of length 5 becomes abc through new string(chars, 1, 3). Text of length 2
    /// or less gives string.Empty.
    /// </summary>
    private string getPromoString(JSONNode node)
    {
        string returnString = string.Empty;
        if (node.ToString().Length > 2)
        {
            returnString = new string(node.ToString().ToCharArray(), 1, node.ToString().Length - 2);
        }

        return returnString;
    }

    /// <summary>
    /// Fills characters and CharacterNameArray in dictionary enumeration order, the same order
    /// setCharityCharacterPositionToUnlock counts through. Prefabs load from Resources by inventory
    /// key, and a missing one is replaced by dummyChar so no slot is left empty. Example: three
    /// inventory entries with the promo flag off give arrays of length 3, and characterCount ends
    /// at 3.
    /// </summary>
    void LoadAllCharacters()
    {
        int charCount = SaveLoad.Inventory.Characters.Count;
        if (_SHOWPROMOCHARACTER)
        {
            charCount++;
        }

        characters = new GameObject[charCount];
        CharacterNameArray = new string[characters.Length];

        // Reset so this call fills the new arrays from slot 0; AddCharacter advances it.
        characterCount = 0;
        foreach (KeyValuePair<string, CharacterModel> kvp in SaveLoad.Inventory.Characters)
        {
            string path = "Prefabs/Characters/" + kvp.Key;

            // The name goes in at the current count before AddCharacter increments it, keeping
            // name and prefab on the same index.
            if (characterCount < CharacterNameArray.Length)
            {
                CharacterNameArray[characterCount] = kvp.Key;//Name string used to toggle Highlighted Object for character info in Selection Panel
            }

            GameObject charGameObject = Resources.Load<GameObject>(path);

            if (charGameObject == null)
            {
                charGameObject = dummyChar;
            }

            AddCharacter(charGameObject);
        }

        if (_SHOWPROMOCHARACTER)
        {
            addPromoCharacter();
        }
    }

    /// <summary>
    /// Fills the extra slot reserved by LoadAllCharacters; renaming the loaded prefab makes its
    /// name match the one recorded in CharacterNameArray.
    /// </summary>
    void addPromoCharacter()
    {
        string path = "Prefabs/Characters/PromoCharacter";

        if (characterCount < CharacterNameArray.Length)
        {
            CharacterNameArray[characterCount] = "Mr. Charlie";
        }

        GameObject charGameObject = Resources.Load<GameObject>(path);
        if (charGameObject != null)
        {
            charGameObject.name = "Mr. Charlie";
            AddCharacter(charGameObject);
        }
    }

    /// <summary>
    /// Appends into the next free slot and advances characterCount; once the array is full, a call
    /// only logs an error and drops the object.
    /// </summary>
    void AddCharacter(GameObject obj)
    {
        if (characterCount < characters.Length)
        {
            characters[characterCount++] = obj;
        }
        else
        {
            Debug.LogError("This shouldnt have happened");
        }
    }

    /// <summary>
    /// Starts bundle downloads for characters whose prefab is not in Resources, skipping
    /// coin-purchased characters and those neither unlocked nor downloaded. The bundle name is the
    /// lowercased key plus _bundle, so key Dog requests dog_bundle.
    /// </summary>
    public void LoadCharactersFromCache()
    {
        foreach (KeyValuePair<string, CharacterModel> kvp in SaveLoad.Inventory.Characters)
        {
            CharacterModel characterModel = kvp.Value;
            string path = "Prefabs/Characters/" + kvp.Key;

            GameObject charGameObject = Resources.Load<GameObject>(path);

            if (charGameObject == null && characterModel.Purchasetype != CharacterModel.PurchasableType.coin)
            {
                if (characterModel.IsUnlocked || characterModel.IsDownloaded)
                {
                    AssetBundleController.DownloadAssetBundle(kvp.Key.ToLower() + "_bundle");
                }
            }
        }
    }

    /// <summary>
    /// Parents the active character under the selection scroll panel at (activePlayerXPos, 0) in
    /// the panel's local space; the detach method below reparents it to this controller's parent at
    /// local zero.
    /// </summary>
    public void attachActivePlayerToSelectionScreen()
    {
        if (ActiveCharacter != null)
        {
            ActiveCharacter.transform.SetParent(UI.CharacterScrollPanel);
            ActiveCharacter.transform.localPosition = new Vector3(activePlayerXPos, 0f);
        }
    }

    public void dettachActivePlayerFromSelectionScreen()
    {
        if (ActiveCharacter != null)
        {
            ActiveCharacter.transform.SetParent(this.transform.parent);
            ActiveCharacter.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Target is the current y minus 2.5, so a character at y 0 slides to -2.5;
    /// ResultCharacterTranslate performs the slide.
    /// </summary>
    public void moveCharacterDown()
    {
        resultCharYPos = ActiveCharacter.transform.position.y - CHAR_RESULT_OFFSET;
        StartCoroutine(ResultCharacterTranslate());
    }

    /// <summary>
    /// Each step lerps y toward the target by a factor of deltaTime times 20 and then waits 0.01 s.
    /// A lerp only approaches its target, so the snap below sets y exactly once it is within 0.01,
    /// which is what lets the loop end. The state becomes RESULT when y passes half the target:
    /// with a target of -2.5, that is below -1.25. The animator is enabled again only after the
    /// slide completes.
    /// </summary>
    IEnumerator ResultCharacterTranslate()
    {
        while (ActiveCharacter.transform.position.y != resultCharYPos)
        {
            ActiveCharacter.transform.position = Vector3.Lerp(ActiveCharacter.transform.position, new Vector3(ActiveCharacter.transform.position.x, resultCharYPos, ActiveCharacter.transform.position.z), Time.deltaTime * 20);
            if (ActiveCharacter.transform.position.y < resultCharYPos / 2 && !isResultShown)
            {
                isResultShown = true;
                // The flag is set first, so the state change, with its star teardown and listener
                // event, fires only once per slide.
                instance.GameState = GAMESTATE.RESULT;
            }
            if (ActiveCharacter.transform.position.y < resultCharYPos + 0.01f)
            {
                ActiveCharacter.transform.position = new Vector3(ActiveCharacter.transform.position.x, resultCharYPos, ActiveCharacter.transform.position.z);
            }

            yield return new WaitForSeconds(0.01f);
        }

        ActiveCharacterAnimator.enabled = true;
    }
        
    /// <summary>
    /// Maps a boop value to an animator state name: 4 plays Missed only for characters with a
    /// Missed entry, 0 or 1 plays Booped, and 2 and 3 play the special boop for listed characters
    /// or Booped otherwise. Any other value, or 4 without an entry, plays nothing. All lookups use
    /// the active character's GameObject name.
    /// </summary>
    public void playCharacterBooped(int val)
    {
        string animationToPlay = string.Empty;
        if (val == 4)
        {
            if (missedAnimationDict.ContainsKey(ActiveCharacter.name))
                animationToPlay = "Missed";
        }
        else if (val == 0 || val == 1)
        {
            animationToPlay = "Booped";
        }
        else if (val == 2)
        {
            animationToPlay = specialboop1Dict.ContainsKey(ActiveCharacter.name) ? "SpecialBoop1" : "Booped";
        }
        else if (val == 3)
        {
            animationToPlay = specialboop2Dict.ContainsKey(ActiveCharacter.name) ? "SpecialBoop2" : "Booped";
        }

        if (!animationToPlay.Equals(string.Empty))
        {
            // Only plain Booped gets a side suffix: a listed character on value 1 plays Booped_L
            // or Booped_R with even odds, since integer Random.Range(0, 2) returns 0 or 1.
            if (LeftRightBoopAnimationDict.ContainsKey(ActiveCharacter.name) && animationToPlay.Equals("Booped"))
            {
                animationToPlay += UnityEngine.Random.Range(0, 2) == 0 ? "_L" : "_R";
            }

            ActiveCharacterAnimator.Play(animationToPlay);
        }
    }

    public void disableActiveCharacterAnimation()
    {
        ActiveCharacterAnimator.enabled = false;
    }

    public void enableActiveCharacterAnimation()
    {
        ActiveCharacterAnimator.enabled = true;
    }

    /// <summary>
    /// Returns the character to world origin after the result slide moved it down.
    /// </summary>
    public void moveCharacterUp()
    {
        ActiveCharacter.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Setting the property also caches the new object's Animator, so ActiveCharacterAnimator
    /// always belongs to the last assigned character; the value must be non-null because the setter
    /// reads a component from it.
    /// </summary>
    public GameObject ActiveCharacter
    {
        get
        {
            return activeCharacter;
        }
        set
        {
            activeCharacter = value;
            activeCharacterAnimator = ActiveCharacter.GetComponent<Animator>();
        }
    }

    public Animator ActiveCharacterAnimator
    {
        get
        {
            return activeCharacterAnimator;
        }
    }

    /// <summary>
    /// These getters read the Character component on each access, so they follow the current active
    /// character without caching; that character needs a Character component.
    /// </summary>
    public Transform noseReference
    {
        get
        {
            return ActiveCharacter.GetComponent<Character>().nose;
        }
    }

    public Vector3 nosePosition
    {
        get
        {
            return ActiveCharacter.GetComponent<Character>().nose.position;
        }
    }

    public Vector3 snoutPosition
    {
        get
        {
            return ActiveCharacter.GetComponent<Character>().SnoutPosition;
        }
    }

    /// <summary>
    /// Applies the bonus node of the first tier whose inclusive range holds the current currency,
    /// with a negative upper bound read as int.MaxValue. Example: tiers [0,100] and [101,-1] with
    /// 250 currency select index 1. If no tier matches, the earlier bonus settings stay. Returns
    /// early while the bounds are not yet loaded.
    /// </summary>
    public void UpdateGameBonusParams()
    {
        if (BonusLowerBoundArray == null)
        {
            return;
        }

        for (int c = 0; c < BonusLowerBoundArray.Length; c++)
        {
            int lower = BonusLowerBoundArray[c];
            int upper = BonusUpperBoundArray[c];

            if (SaveLoad.PlayerProfile.Currency >= lower)
            {
                if (SaveLoad.PlayerProfile.Currency <= (upper < 0 ? int.MaxValue : upper))
                {
                    updateBonusEarnParams(jsonManager.BonusJSONNodeArray[c]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Reads the every and chancePercent fields of the tier node; each comparison assigns only when
    /// the value differs, which leaves the same result as assigning both.
    /// </summary>
    private void updateBonusEarnParams(JSONNode node)
    {
        int checkVal = node["every"].AsInt;
        int percent = node["chancePercent"].AsInt;

        if (checkVal != bonusCheckValue)
        {
            bonusCheckValue = checkVal;
        }

        if (percent != chancePercent)
        {
            chancePercent = percent;
        }
    }

    /// <summary>
    /// On each bonusCheckValue-th boop, rolls 1 to 100 (integer Range excludes 101) and spawns a
    /// star when the roll is at most chancePercent. Example: every 5 at 30 percent rolls on boops
    /// 5, 10 and 15 and spawns on rolls 1 to 30. UpdateGameBonusParams must have set
    /// bonusCheckValue first.
    /// </summary>
    public void CheckForBonusSpawn()
    {
        if (boop > 0 && boop % bonusCheckValue == 0)
        {
            int rand = UnityEngine.Random.Range(1, 101);
            if (rand <= chancePercent)
            {
                SimplePool.SpawnBonus(GameController.instance.UI.BonusCurrency, GameController.instance.UI.transform);
            }
        }
	}

    /// <summary>
    /// Plays the move animation on the star cached by the last Bonus assignment.
    /// </summary>
    public void grantBonus()
	{
		bonusAnim.Play ("BonusMove");
	}

    /// <summary>
    /// True only when the star is active, its callbacks report the Foreground layer, and it lies
    /// within ±1.75 of the snout on both x and y, edges included; z is ignored. Example: a snout at
    /// (0,0) accepts a star at (1.75,-1) but not one at (1.8,0).
    /// </summary>
    public bool bonusWithinSnoutBounds()
    {
        if (!bonus.activeSelf)
        {
            return false;
        }

        if (!bonusAnimCallbackScript.getBonusStarLayer().Equals("Foreground"))
        {
            return false;
        }

        if (bonusTransform.position.x < snoutPosition.x - SnoutXYOffset)
        {
            return false;
        }

        if (bonusTransform.position.x > snoutPosition.x + SnoutXYOffset)
        {
            return false;
        }

        if (bonusTransform.position.y < snoutPosition.y - SnoutXYOffset)
        {
            return false;
        }

        if (bonusTransform.position.y > snoutPosition.y + SnoutXYOffset)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same test as the snout check with a ±0.8 square around the nose transform: a nose at (2,3)
    /// accepts x from 1.2 to 2.8 and y from 2.2 to 3.8.
    /// </summary>
    public bool bonusWithinNoseBounds()
    {
        if (!bonus.activeSelf)
        {
            return false;
        }

        if (!bonusAnimCallbackScript.getBonusStarLayer().Equals("Foreground"))
        {
            return false;
        }

        if (bonusTransform.position.x < nosePosition.x - NoseXYOffset)
        {
            return false;
        }

        if (bonusTransform.position.x > nosePosition.x + NoseXYOffset)
        {
            return false;
        }

        if (bonusTransform.position.y < nosePosition.y - NoseXYOffset)
        {
            return false;
        }

        if (bonusTransform.position.y > nosePosition.y + NoseXYOffset)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Halts the remote checks and the result slide if the controller is disabled while they run.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Slot count, including any reserved promo slot; valid once LoadAllCharacters has run.
    /// </summary>
    public int TOTAL_CHARS
    {
        get
        {
            return characters.Length;
        }
    }

    /// <summary>
    /// Uses the same index order as getCharacter and the characters array.
    /// </summary>
    public string getNameAtIndex(int ind)
    {
        return CharacterNameArray[ind];
    }

    /// <summary>
    /// Returns null for an index at or past the array length.
    /// </summary>
    public GameObject getCharacter(int ind)
    {
        if (ind < characters.Length)
        {
            return characters[ind];
        }

        return null;
    }

    /// <summary>
    /// Handles a character prefab that has arrived. An entry that is neither downloaded nor
    /// unlocked is marked downloaded; unless it is a charity character, its cost is deducted and an
    /// unlock notification is scheduled. For any name in the inventory, the time gate starts and
    /// the name leaves the downloading list; names outside the inventory are ignored.
    /// </summary>
    public void addGameObject(GameObject gameobj)
    {
        if (SaveLoad.Inventory.Characters.ContainsKey(gameobj.name))
        {
            CharacterModel model = SaveLoad.Inventory.Characters[gameobj.name];
            UI.CharacterSelect.updateCharacter(gameobj);

            if (!model.IsDownloaded && !model.IsUnlocked)
            {
                // Marked downloaded before deductCurrency, so the price and time-gate
                // recalculation it triggers already counts this character.
                model.IsDownloaded = true;
                if (model.Purchasetype != CharacterModel.PurchasableType.charity)
                {
                    deductCurrency(model.Cost);
                    setLocalNotification(model.TimeGateInterval, model.PrefabName);
                }
            }

            startTimeGate(gameobj);

            if (UI.downloadingDict != null)
            {
                UI.downloadingDict.Remove(gameobj.name);
            }
        }
    }

    /// <summary>
    /// Converts seconds to whole minutes after adding 5 seconds, with a one-minute floor: 175 s
    /// gives 180/60 = 3, and 30 s gives 0, which is raised to 1. The analytics entry divides the
    /// plain seconds by 60, so 175 s logs 2.
    /// </summary>
    private void setLocalNotification(long intervalInSeconds, string charName)
    {
        int charUnlockInterval = (int)((intervalInSeconds + 5) / 60);

        if (charUnlockInterval < 1)
        {
            charUnlockInterval = 1;
        }

        oneSignalMgr.AskPermission();

        tgNotifyManager.initNotification(charUnlockInterval, charName);

        instance.LogEvent("Time Gate Started", new Dictionary<string, string>() { { "Selected Pet", charName },
            { "Time Interval", (intervalInSeconds / 60).ToString() }, { "Total Stars", (SaveLoad.PlayerProfile.Currency).ToString() }});
    }

    /// <summary>
    /// True while the menu is on the inventory screen.
    /// </summary>
    public bool isShopActive()
    {
        return UI.getMenuState() == MenuScreen.State.INVENTORY;
    }

    public bool isTimeGateRunning()
    {
        return timeKeeper.isTimeGateRunning();
    }

    /// <summary>
    /// Refreshes unlock status before the highlighted character info reads it, then tells the time
    /// keeper to start its timer.
    /// </summary>
    public void startTimeGate(GameObject gameobj)
    {
        timeKeeper.updateCharacterUnlockStatus();
        instance.UI.CharacterSelectScreen.GetComponentInChildren<CharacterSelectMenu>().updateHighlightedCharacterInfo();
        timeKeeper.TimerShouldStart = true;
    }

    /// <summary>
    /// Prices and time-gate intervals are recomputed after paying because both tables are indexed
    /// by the downloaded count.
    /// </summary>
    private void deductCurrency(int price)
    {
        SaveLoad.PlayerProfile.Currency -= price;
        UI.UpdateCurrency();
        updateCharacterPrices();
        updateCharacterTimeGateValues();
    }

    /// <summary>
    /// Both recomputations use the unlocked count, so call this after unlock state changes.
    /// </summary>
    public void updateProgressParameters()
    {
        updateCurrencyCapValues();
        updateHandSpeeds();
    }

    public void updateCharacterState()
    {
        instance.UI.CharacterSelectScreen.GetComponentInChildren<CharacterSelectMenu>().updateHighlightedCharacterInfo();
    }

    public bool isPendingTimeGate(string name)
    {
        return timeKeeper.isPendingTimeGate(name);
    }

    public string getFormattedTimeLeft(string name)
    {
        return timeKeeper.getFormattedTimeLeft(name);
    }
    public long getTimeLieftInSeconds(string name)
    {
        return timeKeeper.getTimeLieftInSeconds(name);
    }

    /// <summary>
    /// Cancels the pending notification under the same name so no alert fires for a character whose
    /// gate has already been ended.
    /// </summary>
    public void fastForwardUnlock(string name)
    {
        timeKeeper.fastForwardUnlock(name);
        tgNotifyManager.cancelNotification(name);
    }

    /// <summary>
    /// Sets one shared price on every inventory entry from CostToUnlockCharacter, indexed by the
    /// downloaded count minus one. Example: 2 downloaded with costs [0,50,120] gives 50. Counts
    /// past the table use its last entry, an empty table gives 1, and a count below 1 is treated as
    /// 1.
    /// </summary>
    public void updateCharacterPrices()
    {
        Dictionary<string, CharacterModel>.Enumerator enumerator = SaveLoad.Inventory.Characters.GetEnumerator();

        int totalDownloadedCharCount = getTotalCharactersDownloaded();
        if (totalDownloadedCharCount < 1)
        {
            Debug.LogError("Unlocked character count should be atleast 1. Currently is wierd : " + totalDownloadedCharCount);
            totalDownloadedCharCount = 1;
        }

        int newCharPrice = 0;
        if (totalDownloadedCharCount <= SaveLoad.Inventory.CostToUnlockCharacter.Length)
        {
            newCharPrice = SaveLoad.Inventory.CostToUnlockCharacter[totalDownloadedCharCount - 1];
        }
        else if (SaveLoad.Inventory.CostToUnlockCharacter.Length > 0)
        {
            newCharPrice = SaveLoad.Inventory.CostToUnlockCharacter[SaveLoad.Inventory.CostToUnlockCharacter.Length - 1];
            Debug.LogError("Total characters unlocked outnumber cost array. Using highest price available : " + newCharPrice);
        }
        else
        {
            newCharPrice = 1;
            Debug.LogError("No cost array found. New price : " + newCharPrice);
        }

        while (enumerator.MoveNext())
        {
            enumerator.Current.Value.Cost = newCharPrice;
        }
    }

    /// <summary>
    /// Picks a cap from CurrencyCapArray by the unlocked count minus one, falling back to the last
    /// entry or to 24. It writes the cap only to unlocked characters whose cap is still -1, so a
    /// character keeps the cap it got when first capped and later unlocks do not change it.
    /// </summary>
    public void updateCurrencyCapValues()
    {
        Dictionary<string, CharacterModel>.Enumerator enumerator = SaveLoad.Inventory.Characters.GetEnumerator();

        int totalCharUnlocked = getTotalCharactersUnlocked();
        if (totalCharUnlocked < 1)
        {
            Debug.LogError("Unlocked character count should be atleast 1. Currently is wierd : " + totalCharUnlocked);
            totalCharUnlocked = 1;
        }

        int newCapCurVal = 0;
        if (totalCharUnlocked <= SaveLoad.Inventory.CurrencyCapArray.Length)
        {
            newCapCurVal = SaveLoad.Inventory.CurrencyCapArray[totalCharUnlocked - 1];
        }
        else if (SaveLoad.Inventory.CurrencyCapArray.Length > 0)
        {
            newCapCurVal = SaveLoad.Inventory.CurrencyCapArray[SaveLoad.Inventory.CurrencyCapArray.Length - 1];
            Debug.LogError("Total characters unlocked outnumber cap array. Using highest cap val available : " + newCapCurVal);
        }
        else
        {
            newCapCurVal = 24;
            Debug.LogError("No cap array found. New cap : " + newCapCurVal);
        }

        while (enumerator.MoveNext())
        {
            CharacterModel model = enumerator.Current.Value;

            //Update all characters that are not capped yet
            if (model.CapCurrencyAt == -1 && model.IsUnlocked)
            {
                model.CapCurrencyAt = newCapCurVal;
            }
        }
    }

    /// <summary>
    /// Same table lookup on TimeGateArray by the downloaded count, falling back to the last entry
    /// or to 90. It writes only to characters neither unlocked nor downloaded, so a running or
    /// finished gate keeps its interval. Example: 1 downloaded with [60,300] sets 60 on every
    /// pending character.
    /// </summary>
    public void updateCharacterTimeGateValues()
    {
        Dictionary<string, CharacterModel>.Enumerator enumerator = SaveLoad.Inventory.Characters.GetEnumerator();

        int totalDownloadedCharCount = getTotalCharactersDownloaded();
        if (totalDownloadedCharCount < 1)
        {
            Debug.LogError("Unlocked character count should be atleast 1. Currently is wierd : " + totalDownloadedCharCount);
            totalDownloadedCharCount = 1;
        }

        int newTimeGateVal = 0;
        if (totalDownloadedCharCount <= SaveLoad.Inventory.TimeGateArray.Length)
        {
            newTimeGateVal = SaveLoad.Inventory.TimeGateArray[totalDownloadedCharCount - 1];
        }
        else if (SaveLoad.Inventory.TimeGateArray.Length > 0)
        {
            newTimeGateVal = SaveLoad.Inventory.TimeGateArray[SaveLoad.Inventory.TimeGateArray.Length - 1];
            Debug.LogError("Total characters unlocked outnumber TG array. Using highest val available : " + newTimeGateVal);
        }
        else
        {
            newTimeGateVal = 90;
            Debug.LogError("No TG array found. New val : " + newTimeGateVal);
        }

        while (enumerator.MoveNext())
        {
            if (!enumerator.Current.Value.IsUnlocked)
            {
                if (!enumerator.Current.Value.IsDownloaded)
                {
                    enumerator.Current.Value.TimeGateInterval = newTimeGateVal;
                }
            }
        }
    }

    /// <summary>
    /// Looks up the minimum and maximum speeds by unlocked count, swaps them if they are reversed
    /// and widens them by 0.01 if they are equal, so the minimum ends below the maximum. Example:
    /// 1.2 and 0.8 become 0.8 and 1.2, while 1.0 and 1.0 become 1.0 and 1.01.
    /// </summary>
    public void updateHandSpeeds()
    {
        int totalCharUnlocked = getTotalCharactersUnlocked();
        if (totalCharUnlocked < 1)
        {
            Debug.LogError("Unlocked character count should be atleast 1. Currently is wierd : " + totalCharUnlocked);
            totalCharUnlocked = 1;
        }

        float handSpeedMinVal = getSpeed(totalCharUnlocked, SaveLoad.GameSettings.HandSpeedMinArr, 0.5f);
        float handSpeedMaxVal = getSpeed(totalCharUnlocked, SaveLoad.GameSettings.HandSpeedMaxArr, 0.51f);

        if (handSpeedMinVal > handSpeedMaxVal)
        {
            float temp = handSpeedMinVal;
            handSpeedMinVal = handSpeedMaxVal;
            handSpeedMaxVal = temp;
        }
        else if (handSpeedMinVal == handSpeedMaxVal)
        {
            handSpeedMaxVal += 0.01f;
        }

        instance.handSpeedMin = handSpeedMinVal;
        instance.handSpeedMax = handSpeedMaxVal;
    }

    /// <summary>
    /// Indexes the array by the unlocked count minus one; a count past the end uses the last entry,
    /// and an empty array gives 0.5.
    /// </summary>
    private float getSpeed(int totalCharactersUnlocked, float[] serializedArray, float defaultVal)
    {
        float speedVal = defaultVal;
        if (totalCharactersUnlocked <= serializedArray.Length)
        {
            speedVal = serializedArray[totalCharactersUnlocked - 1];
        }
        else if (serializedArray.Length > 0)
        {
            speedVal = serializedArray[serializedArray.Length - 1];
            Debug.LogError("Total characters unlocked outnumber speed array length. Using highest val available : " + speedVal);
        }
        else
        {
            speedVal = 0.5f;
            Debug.LogError("No speed array found. New speed : " + speedVal);
        }

        return speedVal;
    }

    /// <summary>
    /// Counts IsUnlocked only; getTotalCharactersDownloaded counts the separate IsDownloaded flag,
    /// and callers choose between the two counts.
    /// </summary>
    private int getTotalCharactersUnlocked()
    {
        Dictionary<string, CharacterModel>.Enumerator enumerator = SaveLoad.Inventory.Characters.GetEnumerator();
        int totalUnlocked = 0;

        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.IsUnlocked)
            {
                totalUnlocked++;
            }
        }

        return totalUnlocked;
    }

    /// <summary>
    /// Takes the time gate of the previous download step and integer-divides it by
    /// FAST_FORWARD_FACTOR. Example: 3 downloaded gives count 2, so TimeGateArray[1] is used; with
    /// [60,300] and a factor of 10, the cost would be 30. Counts past the table use the last entry,
    /// and an empty table falls back to 600.
    /// </summary>
    public int getCostToFastForward()
    {
        int currentDLCount = getTotalCharactersDownloaded();
        currentDLCount--;

        // With a single download the decrement gives 0, which is logged and raised to 1, so the
        // first table entry is used.
        if (currentDLCount < 1)
        {
            Debug.LogError("Downloaded character count should be atleast 1. Currently is wierd : " + currentDLCount);
            currentDLCount = 1;
        }

        int newTimeGateVal = 0;
        if (currentDLCount <= SaveLoad.Inventory.TimeGateArray.Length)
        {
            newTimeGateVal = SaveLoad.Inventory.TimeGateArray[currentDLCount - 1];
        }
        else if (SaveLoad.Inventory.TimeGateArray.Length > 0)
        {
            newTimeGateVal = SaveLoad.Inventory.TimeGateArray[SaveLoad.Inventory.TimeGateArray.Length - 1];
            Debug.LogError("Total characters unlocked outnumber TG array. Using highest val available : " + newTimeGateVal);
        }
        else
        {
            newTimeGateVal = 600;
            Debug.LogError("No TG array found. New val : " + newTimeGateVal);
        }

        int ffCost = newTimeGateVal / Constants.FAST_FORWARD_FACTOR;

        return ffCost;

    }

    private int getTotalCharactersDownloaded()
    {
        Dictionary<string, CharacterModel>.Enumerator enumerator = SaveLoad.Inventory.Characters.GetEnumerator();
        int totalDownloaded = 0;

        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.IsDownloaded)
            {
                totalDownloaded++;
            }
        }

        return totalDownloaded;
    }

    /// <summary>
    /// Shows the active character's profile picture. The profile button is hidden when the sprite's
    /// name matches the logo name tested below, or when the name contains the promo character's
    /// name while the cross promotion is released.
    /// </summary>
    public void updateInfoPageImage()
    {
        social.sprite = UI.getProfilePic(ActiveCharacter.name);
        if (socialProfileButton == null)
        {
            socialProfileButton = social.gameObject.transform.parent.GetComponent<Button>();
        }

        if (socialProfileButton != null)
        {
            if (ActiveCharacter.name.Contains("Charlie") && SaveLoad.GameSettings.IsCrossPromoReleased)
            {
                socialProfileButton.gameObject.SetActive(false);
            }
            else
            {
                socialProfileButton.gameObject.SetActive(!social.sprite.name.Equals("InstagramLogo"));
            }
        }
    }

    /// <summary>
    /// Shows the glow only for locked characters; a name outside the inventory leaves it as it was.
    /// </summary>
    public void updateInfoPageImageGlow()
    {
        if (SaveLoad.Inventory.Characters.ContainsKey(ActiveCharacter.name))
        {
            socialGlow.SetActive(!SaveLoad.Inventory.Characters[ActiveCharacter.name].IsUnlocked);
        }
    }

    /// <summary>
    /// Pausing through timeScale also stalls WaitForSeconds, so the result slide waits until
    /// UnpauseGame.
    /// </summary>
    public void PauseGame()
    {
        if (Time.timeScale != 0f)
        {
            Debug.Log("Game Paused");
            Time.timeScale = 0f;
        }
    }

    public void UnpauseGame()
    {
        if (Time.timeScale != 1f)
        {
            Debug.Log("Game Resumed");
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Awake increments LaunchCount before this is read, so a count of 1 marks the first counted
    /// launch.
    /// </summary>
    public bool isFirstLaunch()
    {
        return (SaveLoad.GameSettings.LaunchCount == 1);
    }

    public bool IsGamePaused()
    {
        return Time.timeScale == 0f;
    }

    public int CurrencyBeforeGame
    {
        get
        {
            return currencyBeforeGame;
        }
    }

    /// <summary>
    /// Runs when the GameState setter enters GAME. Strikes is assigned through its property so the
    /// HUD lives refresh. The currency snapshot is taken before play, the progress bar is set up
    /// only once the tutorial has been shown, and timeScale is restored so a round entered while
    /// paused still runs.
    /// </summary>
    public void ResetGame()
    {
        Debug.Log("Resetting game parameters");

        SaveLoad.GameSettings.SessionCount++;

        Score = 0;
        Strikes = 0;
        Boop = 0;

        isResultShown = false;

        //Hand Controller movements
        handController.InitHand();

        instance.UI.UpdateScore();

        currencyBeforeGame = SaveLoad.PlayerProfile.Currency;

        if (SaveLoad.GameSettings.TutorialShown)
            instance.UI.InitProgressBar(getCurrentLevelUnlocked(getActiveCharacterName()));
        instance.UnpauseGame();
    }

    /// <summary>
    /// The key must be in the inventory, or the dictionary lookup throws.
    /// </summary>
    private int getCurrentLevelUnlocked(string characterKey)
    {
        return SaveLoad.Inventory.Characters[characterKey].CurrencyUnlocked;
    }

    public string getActiveCharacterName()
    {
        return ActiveCharacter.name;
    }

    /// <summary>
    /// Runs on entering RESULT so that no star stays active on the result screen: stops the
    /// animation, resets the revolve count and returns the star to the pool.
    /// </summary>
    private void disableBonus()
    {
        if (bonus != null)
        {
			bonusAnim.Stop ();
			bonusAnimCallbackScript.resetStarRevolveCount ();
			SimplePool.Despawn(bonus);
        }
    }

    /// <summary>
    /// Only raises ShowBoopEmAll; positionToUnlock is not changed here.
    /// </summary>
    public void setPositionToUnlock()
    {
        ShowBoopEmAll = true;
    }

    /// <summary>
    /// Blocking the scroll also disables the select buttons, and the target becomes the first slot.
    /// </summary>
    public void setScrollOnLaunch()
    {
        instance.BlockCharacterScroll = true;
        positionToUnlock = 0;
    }

    /// <summary>
    /// Counts through enumeration order, the same order LoadAllCharacters used, until a key equals
    /// the grant item. Example: keys A, B and C with grant B give 1. With no match, i ends at the
    /// last index; an empty inventory leaves -1.
    /// </summary>
    private void setCharityCharacterPositionToUnlock()
    {
        instance.BlockCharacterScroll = true;
        Dictionary<string, CharacterModel>.Enumerator enumerator = SaveLoad.Inventory.Characters.GetEnumerator();

        int i = -1;
        while (enumerator.MoveNext())
        {
            i++;
            // The grant item is an inventory key, as in GrantCharityReward.
            if (enumerator.Current.Key.Equals(CharityGift.GrantItem))
            {
                break;
            }
        }

        positionToUnlock = i;
    }

    public int PositionToUnlock
    {
        get
        {
            return positionToUnlock;
        }
    }

    /// <summary>
    /// Returns the controller registered in Awake. If none is registered yet, it searches the
    /// loaded scene and marks the one it finds persistent; it returns null if none exists.
    /// </summary>
    public static GameController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameController>();
                if (_instance != null)
                    DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Entering GAME resets round values, and entering RESULT tears down any star; the other states
    /// do no extra work. Every assignment, even one to the current state, stops sound effects and
    /// then notifies listeners.
    /// </summary>
    public GAMESTATE GameState
    {
        get
        {
            return gameState;
        }
        set
        {
            gameState = value;
            switch (value)
            {
                case GAMESTATE.SPLASH:
                    break;
                case GAMESTATE.MENU:
                case GAMESTATE.PLAYERSELECT:
                    break;
                case GAMESTATE.GAME:
                    ResetGame();
                    break;
                case GAMESTATE.RESULT:
                    disableBonus();
                    break;
                default:
                    break;
            }

            StopSFX();

            if (onGameStateChange != null)
                onGameStateChange();
        }
    }

    /// <summary>
    /// Acts only when music is enabled: outside GAME it starts the track if it is not already
    /// playing, and during GAME it stops the track.
    /// </summary>
    private void PlayBGTrack()
    {
        if (SaveLoad.GameSettings.Music)
        {
            if (GameState != GAMESTATE.GAME)
            {
                if (!AudioController.instance.musicSource.isPlaying)
                    AudioController.instance.musicSource.Play();
            }
            else
            {
                AudioController.instance.musicSource.Stop();
            }
        }
    }

    private void StopSFX()
    {
        AudioController.instance.StopAllSFX();
    }

    public UIController UI
    {
        get
        {
            return uiController;
        }
    }

    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
        }
    }

    public int Boop
    {
        get
        {
            return boop;
        }
        set
        {
            boop = value;
        }
    }

    /// <summary>
    /// Every assignment refreshes the HUD lives, including the reset to 0 in ResetGame.
    /// </summary>
    public int Strikes
    {
        get
        {
            return strikes;
        }
        set
        {
            strikes = value;
			instance.UI.UpdateHUDLives();
        }
    }

    /// <summary>
    /// Acts only when strikes equals TOTALSTRIKES: it hides the pause button, shakes the screen and
    /// logs the final score, and leaves moving the character to GameOver.
    /// </summary>
    public void CheckIfStruckOut()
    {
        if (strikes == TOTALSTRIKES)
        {
            UI.Hud.hidePauseButton();
            UI.Hud.shakeScreen();
            LogEvent("Game Over", new Dictionary<string, string>() { { "Total Score", Score.ToString() },
                                                                     { "Progress Bar Level", "n/a" },
                                                                     { "Selected Pet", instance.ActiveCharacter.name } });
        }
    }

    /// <summary>
    /// Unlocks the last inventory entry whose purchase type is charity, using its PrefabName as the
    /// inventory key. It then overwrites the last non-star entry of CharityGrantArray with the
    /// first star grant after it. Example: grants [star 10, star 20, pet, star 50] turn index 2
    /// into star 50. When no star follows, getMinimumStar supplies the entry at index 1.
    /// </summary>
    public void unlockCharityCharacter()
    {
        Dictionary<string, CharacterModel>.Enumerator enumerator = SaveLoad.Inventory.Characters.GetEnumerator();
        string charityCharKey = string.Empty;
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.Purchasetype == CharacterModel.PurchasableType.charity)
            {
                charityCharKey = enumerator.Current.Value.PrefabName;
            }
        }

        if(!charityCharKey.Equals(string.Empty))
        {
            SaveLoad.Inventory.Characters[charityCharKey].IsUnlocked = true;
            instance.UI.CharacterSelectScreen.GetComponentInChildren<CharacterSelectMenu>().setUnlockState(charityCharKey);
        }

        int charityIndex = -1;
        for (int i = 0; i < SaveLoad.PlayerProfile.CharityGrantArray.Length; i++)
        {
            if (!SaveLoad.PlayerProfile.CharityGrantArray[i].GrantItem.Equals("star"))
            {
                charityIndex = i;
            }
        }

        if (charityIndex >= 0)
        {
            CharityModel starGrant = getMinimumStar(charityIndex);
            SaveLoad.PlayerProfile.CharityGrantArray[charityIndex].GrantItem = starGrant.GrantItem;
            SaveLoad.PlayerProfile.CharityGrantArray[charityIndex].NumberOfItems = starGrant.NumberOfItems;
        }
    }

    /// <summary>
    /// Scans forward from ind + 1 for the first star grant and otherwise returns the entry at index
    /// 1.
    /// </summary>
    private CharityModel getMinimumStar(int ind)
    {
        for (int i = ind + 1; i < SaveLoad.PlayerProfile.CharityGrantArray.Length; i++)
        {
            if (SaveLoad.PlayerProfile.CharityGrantArray[i].GrantItem.Equals("star"))
            {
                return SaveLoad.PlayerProfile.CharityGrantArray[i];
            }
        }

        return SaveLoad.PlayerProfile.CharityGrantArray[1];
    }

    public bool IsGameOver
    {
        get
        {
            return (strikes == TOTALSTRIKES);
        }
    }

    /// <summary>
    /// Hides the progress bar and starts the result slide, which changes the state to RESULT
    /// partway down.
    /// </summary>
    public void GameOver()
    {
        instance.UI.Hud.hideProgressBar();
        instance.moveCharacterDown();
    }

    /// <summary>
    /// Despawns the previous star back to the pool before taking the new one, then caches its
    /// transform, animator and callbacks, which grantBonus and both hit tests read.
    /// </summary>
    public GameObject Bonus
    {
        set
        {
            if (bonus != null)
            {
                SimplePool.Despawn(bonus);
            }
            bonus = value;
            if (bonus != null)
            {
                Bonus scriptRef = bonus.GetComponentInChildren<Bonus>();
                bonusTransform = scriptRef.StarTransform;
                bonusAnim = scriptRef.BonusAnim;
                bonusAnimCallbackScript = scriptRef.AnimCallBacks;
            }
        }
    }

    public void refreshLocalization(string lang)
    {
        languageManager.setLanguage(lang);
    }

    public void InitThirdParty()
    {
        adsMgr.Init();
        oneSignalMgr.Init();
        branch.Init();
    }

    /// <summary>
    /// Passes an empty dictionary when none is given, and logs an error instead of throwing when
    /// the analytics manager or its instance is missing.
    /// </summary>
    public void LogEvent(string eventname, Dictionary<string, string> dict = null)
    {
        if (analytics != null)
        {
            Analytics.IAnalytics flurry;

            flurry = analytics.getFlurryInstance();
            if (flurry != null)
            {
                flurry.LogEvent(eventname, dict == null ? new Dictionary<string, string>() : dict);
            }
            else
            {
                Debug.LogError("Analytics Instance not found and is null.");
            }

        }
        else
        {
            Debug.LogError("Analytics class is null.");
        }
    }

    /// <summary>
    /// Setting true takes effect only while the tutorial has not yet been shown. Any other
    /// assignment, including true after it has been shown, hides the tutorial hand and screen and
    /// records it as shown, so it cannot turn on again.
    /// </summary>
    public bool ShowNewPetTutorial
    {
        set
        {
            if (!SaveLoad.GameSettings.NewPetTutorialShown && value)
            {
                showNewPetTutorial = value;
            }
            else
            {
                UI.hideTutorialHand();
                UI.HideTutorialScreen();
                SaveLoad.GameSettings.NewPetTutorialShown = true;
                showNewPetTutorial = false;
            }
        }
        get
        {
            return showNewPetTutorial;
        }
    }

    /// <summary>
    /// Every assignment keeps the select buttons in step: blocking disables them and unblocking
    /// enables them.
    /// </summary>
    public bool BlockCharacterScroll
    {
        get
        {
            return blockCharacterScroll;
        }
        set
        {
            blockCharacterScroll = value;
            if(blockCharacterScroll)
                UI.disableCharacterSelectButtons();
            else
                UI.enableCharacterSelectButtons();
            
        }
    }

    public bool ShowBoopEmAll
    {
        get
        {
            return showBoopEmAll;
        }
        set
        {
            showBoopEmAll = value;
        }
    }

    public JSONManager JsonManager
    {
        get
        {
            return jsonManager;
        }
    }

    /// <summary>
    /// Reads the active character's inventory model, whose name must be an inventory key.
    /// </summary>
    public int[] CurrentLevelProgression
    {
        get
        {
            return SaveLoad.Inventory.Characters[ActiveCharacter.name].CurrencyUnlockIntervals;
        }
    }

    public int CurrentPostLevelProgression
    {
        get
        {
            return SaveLoad.Inventory.Characters[ActiveCharacter.name].CurrencyUnlockPostLevelProgression;
        }
    }

    /// <summary>
    /// UpdateGameBonusParams indexes this array, BonusLowerBoundArray and the bonus node array by
    /// the same c, so all three must have matching lengths.
    /// </summary>
    public int[] BonusUpperBoundArray
    {
        get
        {
            return bonusUpperBoundArray;
        }
        set
        {
            bonusUpperBoundArray = value;
        }
    }

    public int[] BonusLowerBoundArray
    {
        get
        {
            return bonusLowerBoundArray;
        }
        set
        {
            bonusLowerBoundArray = value;
        }
    }

    public float ActivePlayerXPos
    {
        get
        {
            return activePlayerXPos;
        }
        set
        {
            activePlayerXPos = value;
        }
    }

    public NativeShare NativeShare
    {
        get
        {
            return nativeShare;
        }
        set
        {
            nativeShare = value;
        }
    }

    public LeaderboardManager LeaderBoardManager
    {
        get
        {
            return leaderBoardManager;
        }
        set
        {
            leaderBoardManager = value;
        }
    }

    public AdsManager AdsMgr
    {
        get
        {
            return adsMgr;
        }
    }

    public IAPManager IapManager
    {
        get
        {
            return iapManager;
        }
        set
        {
            iapManager = value;
        }
    }

    /// <summary>
    /// Assigning a non-null gift turns canGrantCharityReward on, and assigning null turns it off.
    /// </summary>
    public CharityModel CharityGift
    {
        set
        {
            charityGift = value;
            cangrantCharityReward = charityGift != null;
        }
        get
        {
            return charityGift;
        }
    }

    public bool canGrantCharityReward
    {
        get
        {
            return cangrantCharityReward;
        }
    }

    /// <summary>
    /// A star gift adds NumberOfItems to currency. A gift naming an inventory key scrolls the
    /// selection to that character and shows the new pet button; it also marks the charity
    /// character granted when the recorded contribution is at least 1.0. Any other gift does
    /// nothing.
    /// </summary>
    public void GrantCharityReward()
    {
        if (CharityGift != null)
        {
            if (CharityGift.GrantItem.Equals("star"))
            {
                SaveLoad.PlayerProfile.Currency += CharityGift.NumberOfItems;
            }
            else if (SaveLoad.Inventory.Characters.ContainsKey(CharityGift.GrantItem))
            {
                if (SaveLoad.PlayerProfile.MoneyContribution >= 1.0f)
                {
                    Debug.LogError("Inside the GrantCharityReward its greatar than 1.0f");
                    SaveLoad.Inventory.IsCharityCharacterGranted = true;
                    //This is to ensure that this case will be triggered only once. There is no way that he will contribute more that 1. 
                    //If So then something seriously is wrong somewhere.
                }
                setCharityCharacterPositionToUnlock();
                charity.showNewPetButton();
            }
        }
    }

    public FlurryAnalyticsManager Analytics
    {
        get
        {
            return analytics;
        }
        set
        {
            analytics = value;
        }
    }

    /// <summary>
    /// Saves only when the app goes to the background; resuming does not save.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)//Save on pause
        {
            SaveLoad.SaveGame();
        }
    }

    void OnApplicationQuit()
    {
        SaveLoad.SaveGame();
    }

    /// <summary>
    /// Only GAME and RESULT trigger extra work in the GameState setter; the other values only store
    /// the state, stop sound effects and notify listeners.
    /// </summary>
    public enum GAMESTATE
    {
        SPLASH,
        MENU,
        PLAYERSELECT,
        GAME,
        RESULT,
    }
}
