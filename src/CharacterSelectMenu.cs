/*
 * Runs a horizontal character carousel. Init spawns one instance per character as children of this
 * transform, spaced ADJACENTDISTANCE apart along x, and the carousel then moves this parent
 * transform so that the chosen child sits at local x 0, which makes the index equal to -x / 12.
 * Arrow buttons, programmatic snaps and the unlock intro each set snapToPosition and start a
 * coroutine that eases toward it, while Update handles finger drags and the snap after release.
 * Every path that settles ends in updateHighlightedCharacterInfo, which pushes the name, colour,
 * star count, ActiveCharacter and ActivePlayerXPos to GameController and its UI.
 * GameController.instance.BlockCharacterScroll works as a shared lock: the coroutines hold it
 * while animating and clear it at the end, and Update does nothing while it is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CharacterSelectMenu : MonoBehaviour
{
    private const int ONDRAGSCALESPEED = 8;
    private const int SPEED = 20;
    /// <summary>
    /// Target offset for each drag frame's lerp, and also the lerp rate multiplier used when
    /// snapping after release.
    /// </summary>
    private const float MOVEBY = 15f;
    /// <summary>
    /// Spacing between neighbouring characters in local units; child i sits at i * 12, so the
    /// container at x = -36 centres index 3.
    /// </summary>
    private const int ADJACENTDISTANCE = 12;
    /// <summary>
    /// Fraction of screen width a released swipe must exceed to jump to the next character; 0.1
    /// means 10% of Screen.width.
    /// </summary>
    private const float SWIPETHRESHOLD = 0.1f;
    private Vector3 DEFAULTSCALE = Vector3.one;
    private const int ROTATIONSPEED = 50;
    enum DIRECTION
    {
        None,
        Left,
        Right
    }
    /// <summary>
    /// Direction of the current drag frame, written only through the CurrentDirection property so
    /// that directionChanged stays in step.
    /// </summary>
    private DIRECTION currentDirection = DIRECTION.None;
    private DIRECTION oldDirection;

    bool isCharacterReset;
    bool isDragging;
    bool isScreenTouched;
    bool directionChanged;

    /// <summary>
    /// When set, drag movement is ignored until the pointer has moved more than 10 pixels; it is
    /// raised after every settle and on enable.
    /// </summary>
    bool blockTouch;

    int currentItemIndex;
    int rightItemIndex;
    int leftItemIndex;
    float swipeDistance;
    float normalizedSwipeDistance;
    public int CurrentItemIndex
    {
        get { return currentItemIndex; }
        set { currentItemIndex = value; }
    }
    /// <summary>
    /// Kept at 0 and used as the y and z of every drag and snap position, so those writes also
    /// reset the container's y and z to 0.
    /// </summary>
    float Y, Z;

    Vector2 firstTouchPosition;
    Vector2 lastTouchPosition;

    public Text characterNameText;
    Transform currentActiveCharacter;
    Transform[] selectableCharacterArray;
    int TOTALCHARACTERS;

    [SerializeField]
    Animator containerAnimator;
    bool inited = false;
    Color32[] nameColorArray;

    /// <summary>
    /// World x of each spawned character at spawn time, copied into GameController.ActivePlayerXPos
    /// for the highlighted index.
    /// </summary>
    float[] characterPosArray;

    /// <summary>
    /// Target local x of the container for the running coroutine; always a multiple of
    /// -ADJACENTDISTANCE when set from an index.
    /// </summary>
    private float snapToPosition;

    public void Init()
    {
        // The first call spawns the characters, and later calls only refresh state for a screen
        // that is shown again.
        if (!inited)
        {
            Y = 0;
            Z = 0;

            spawnAllCharacters();
            inited = true;
            if (GameController.instance.BlockCharacterScroll)
            {
                // With scrolling blocked, the intro starts with the container at the last
                // character, e.g. 8 characters gives x = -84.
                this.transform.localPosition = new Vector3(-(GameController.instance.TOTAL_CHARS - 1) * ADJACENTDISTANCE, this.transform.localPosition.y, this.transform.localPosition.z);
                // Invoke finds the method by its string name, so renaming firstScroll or
                // checkIfBoopEmAll would silently stop these delayed calls.
                this.Invoke("firstScroll", 3.5f);
            }
        }
        else
        {
            GameController.instance.attachActivePlayerToSelectionScreen();
            if (GameController.instance.BlockCharacterScroll)
            {
                scrollToLockedCharacter();
            }
            GameController.instance.UI.showStarCount(GameController.instance.ActiveCharacter.name);
        }
        // The animator stays off while the screen is in use; only hideCharacterScreen turns it on
        // again, to play the slide-out.
        containerAnimator.enabled = false;

        if (nameColorArray == null)
        {
            nameColorArray = GameController.instance.UI.nameColorArray;
        }
        this.Invoke("checkIfBoopEmAll", 0.2f);
    }

    private void checkIfBoopEmAll()
    {
        if (GameController.instance.ShowBoopEmAll)
        {
            GameController.instance.UI.OnBoopEmAllButtonClick();
        }
    }

    private void firstScroll()
    {
        characterNameText.text = string.Empty;
        GameController.instance.UI.hideStarCount();
        // Converts the unlock index to a container x; PositionToUnlock 2 gives -24, which
        // ScrollToStart moves right toward.
        snapToPosition = GameController.instance.PositionToUnlock * -ADJACENTDISTANCE;
        GameController.instance.UI.HidePlayButton();
        StartCoroutine(ScrollToStart());
    }

    private void scrollToLockedCharacter()
    {
        GameController.instance.UI.HidePlayButton();
        characterNameText.text = string.Empty;
        GameController.instance.UI.hideStarCount();
        // Falls back to index 1 when PositionToUnlock is negative, so -1 gives -12 and 4 gives
        // -48.
        snapToPosition = 1;
        if (GameController.instance.PositionToUnlock >= 0)
        {
            snapToPosition = GameController.instance.PositionToUnlock;
        }
        snapToPosition *= -ADJACENTDISTANCE;
        if (snapToPosition <= 0)
        {
            AnimateScrollPanel();
        }
    }
    private void AnimateScrollPanel()
    {
        // If the target lies right of the active character's recorded x, the move starts where the
        // container is; otherwise the container first jumps to 0 and slides left from there.
        if (snapToPosition > GameController.instance.ActivePlayerXPos)
        {
            StartCoroutine(AnimateFromCurrentPosition());
        }
        else
        {
            StartCoroutine(AnimateFromInitialPosition());
        }
    }
    IEnumerator AnimateFromCurrentPosition()
    {
        // Only moves left; if x is already at or left of the target, the loop is skipped and the
        // code goes straight to settling at the current x.
        while (this.transform.localPosition.x > snapToPosition)
        {
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(snapToPosition, this.transform.localPosition.y, this.transform.localPosition.z), Time.deltaTime * SPEED);
            // A lerp only approaches its target, so within 0.05 the position is set exactly;
            // without this the loop's strict comparison could run for a long time.
            if (this.transform.localPosition.x <= snapToPosition + 0.05f)
            {
                this.transform.localPosition = new Vector3(snapToPosition, this.transform.localPosition.y, this.transform.localPosition.z);
            }
            yield return new WaitForSeconds(0.01f);
        }
        isScreenTouched = false;
        // Recovers the index from position: x = -48 gives -RoundToInt(-4) = 4.
        currentItemIndex = -Mathf.RoundToInt(this.transform.localPosition.x / ADJACENTDISTANCE);
        updateHighlightedCharacterInfo();
        GameController.instance.BlockCharacterScroll = false;
        showSwipeTutorial();
    }

    IEnumerator AnimateFromInitialPosition()
    {
        // Jumps to the first character before sliding, so the whole row is crossed on the way to
        // the target.
        this.transform.localPosition = new Vector3(0, this.transform.localPosition.y, this.transform.localPosition.z);
        while (this.transform.localPosition.x > snapToPosition)
        {
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(snapToPosition, this.transform.localPosition.y, this.transform.localPosition.z), Time.deltaTime * SPEED);
            if (this.transform.localPosition.x <= snapToPosition + 0.05f)
            {
                this.transform.localPosition = new Vector3(snapToPosition, this.transform.localPosition.y, this.transform.localPosition.z);
            }
            yield return new WaitForSeconds(0.01f);
        }
        isScreenTouched = false;
        currentItemIndex = -Mathf.RoundToInt(this.transform.localPosition.x / ADJACENTDISTANCE);
        updateHighlightedCharacterInfo();
        GameController.instance.BlockCharacterScroll = false;
        showSwipeTutorial();
    }

    private void showSwipeTutorial()
    {
        if (GameController.instance.ShowNewPetTutorial)
        {
            GameController.instance.UI.showTutorialHandWithSwipe();
        }
    }

    public void OnRightButtonClick()
    {
        // Steps one slot left from the current x; at x = -36 the target becomes -48, which is
        // index 4.
        snapToPosition = this.transform.localPosition.x;
        snapToPosition += -ADJACENTDISTANCE;
        // Keeps the target inside the row: with 5 characters the limit is 48, so -48 is allowed
        // and -60 is refused.
        if (Mathf.Abs(snapToPosition) <= (TOTALCHARACTERS - 1) * ADJACENTDISTANCE)
        {
            GameController.instance.UI.HidePlayButton();
            // Holds the lock so that Update ignores input until MoveCharacterRight finishes and
            // clears it.
            GameController.instance.BlockCharacterScroll = true;
            StartCoroutine(MoveCharacterRight());
        }
    }
    public void SnapToPosition(int pos)
    {
        // While scrolling is blocked the requested index is ignored, and the carousel goes to the
        // unlock position instead.
        if (GameController.instance.BlockCharacterScroll)
        {
            scrollToLockedCharacter();
        }
        else
        {
            // Converts the index to a container x, e.g. 3 gives -36.
            snapToPosition = pos;
            snapToPosition *= -ADJACENTDISTANCE;
            AnimateScrollPanel();
        }
    }
    IEnumerator MoveCharacterRight()
    {
        while (this.transform.localPosition.x > snapToPosition)
        {
            // Each step moves a fraction Time.deltaTime * SPEED of the remaining gap, about 0.33
            // at 60 frames per second, which gives an ease-out.
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(snapToPosition, this.transform.localPosition.y, this.transform.localPosition.z), Time.deltaTime * SPEED);
            if (this.transform.localPosition.x <= snapToPosition + 0.05f)
            {
                this.transform.localPosition = new Vector3(snapToPosition, this.transform.localPosition.y, this.transform.localPosition.z);
            }
            yield return new WaitForSeconds(0.01f);
        }
        isScreenTouched = false;
        currentItemIndex = -Mathf.RoundToInt(this.transform.localPosition.x / ADJACENTDISTANCE);
        updateHighlightedCharacterInfo();
        GameController.instance.BlockCharacterScroll = false;
        // Runs after updateHighlightedCharacterInfo, so ActiveCharacter already names the
        // character just reached.
        GameController.instance.LogEvent("Viewed New Character", new Dictionary<string, string>()
                                                {
                                                { "Method", "Arrow"},
                                                { "Character Moved To", GameController.instance.ActiveCharacter.name}
                                               });
    }
    public void OnLeftButtonClick()
    {
        // Steps one slot right from the current x, e.g. -24 becomes -12; at x = 0 the value of
        // snapToPosition is left as it was.
        if (this.transform.localPosition.x < 0)
        {
            snapToPosition = this.transform.localPosition.x;
            snapToPosition += ADJACENTDISTANCE;
        }
        // A target above 0 would go past the first character, so the move only starts when the
        // target is at or below 0.
        if (snapToPosition <= 0)
        {
            GameController.instance.BlockCharacterScroll = true;
            GameController.instance.UI.HidePlayButton();
            StartCoroutine(MoveCharacterLeft());
        }
    }
    IEnumerator MoveCharacterLeft()
    {
        // The mirror of MoveCharacterRight: this loop moves right and snaps once within 0.05 below
        // the target.
        while (this.transform.localPosition.x < snapToPosition)
        {
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(snapToPosition, this.transform.localPosition.y, this.transform.localPosition.z), Time.deltaTime * SPEED);
            if (this.transform.localPosition.x >= snapToPosition - 0.05f)
            {
                this.transform.localPosition = new Vector3(snapToPosition, this.transform.localPosition.y, this.transform.localPosition.z);
            }
            yield return new WaitForSeconds(0.01f);
        }
        isScreenTouched = false;
        currentItemIndex = -Mathf.RoundToInt(this.transform.localPosition.x / ADJACENTDISTANCE);
        updateHighlightedCharacterInfo();
        GameController.instance.BlockCharacterScroll = false;
        GameController.instance.LogEvent("Viewed New Character", new Dictionary<string, string>()
                                                {
                                                { "Method", "Arrow"},
                                                { "Character Moved To", GameController.instance.ActiveCharacter.name}
                                               });
    }

    IEnumerator ScrollToStart()
    {
        // Slides right from the last character toward the unlock position in three speed bands
        // chosen by x.
        while (this.transform.localPosition.x < snapToPosition)
        {
            // The band limits use integer division of TOTAL_CHARS, e.g. 10 characters give 10 / 3
            // = 3, so the limits are 72 and 36.
            if (this.transform.localPosition.x > GameController.instance.TOTAL_CHARS / 3 * 2 * ADJACENTDISTANCE)
            {
                this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(snapToPosition, this.transform.localPosition.y, this.transform.localPosition.z), Time.deltaTime * 2f);
            }
            else if (this.transform.localPosition.x > GameController.instance.TOTAL_CHARS / 3 * ADJACENTDISTANCE)
            {
                // In the middle band the container moves a constant 1.5 units per step instead of
                // easing.
                this.transform.localPosition = new Vector3(this.transform.localPosition.x + 1.5f, this.transform.localPosition.y, this.transform.localPosition.z);
            }
            else
            {
                this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(snapToPosition, this.transform.localPosition.y, this.transform.localPosition.z), Time.deltaTime * 4f);
            }
            // Shows the unlocked character's name and stars once, when the container comes within
            // 5 units of the target.
            if (this.transform.localPosition.x >= snapToPosition - 5 && !infoUpdated)
            {
                // PositionToUnlock must be a valid character index.
                string name = selectableCharacterArray[GameController.instance.PositionToUnlock].transform.name;
                characterNameText.text = name;
                GameController.instance.UI.showStarCount(name);
                GameController.instance.UI.ShowCharacterName();
                infoUpdated = true;
            }
            // Uses a wider 0.75 tolerance than the other coroutines, because the slower lerp rates
            // would take much longer to close a small gap.
            if (this.transform.localPosition.x >= snapToPosition - 0.75f)
            {
				this.transform.localPosition = new Vector3(snapToPosition, this.transform.localPosition.y, this.transform.localPosition.z);
            }
            yield return new WaitForSeconds(0.01f);
        }
        isScreenTouched = false;
        currentItemIndex = -Mathf.RoundToInt(this.transform.localPosition.x / ADJACENTDISTANCE);
        updateHighlightedCharacterInfo();
        GameController.instance.BlockCharacterScroll = false;
        // Third-party start-up is requested only after this intro scroll has finished.
        GameController.instance.InitThirdParty();
    }

    private void spawnAllCharacters()
    {
        TOTALCHARACTERS = GameController.instance.TOTAL_CHARS;
        // With zero characters the loop does not run and selectableCharacterArray stays null, so
        // Update keeps returning early.
        if (TOTALCHARACTERS == 0)
        {
            Debug.LogError("No characters found!");
        }
        for (int i = 0; i < TOTALCHARACTERS; i++)
        {
            GameObject player = GameController.instance.getCharacter(i);
            string prefabname = player.name;
            // Instances of prefabs whose names contain "Dummy" are renamed to the character name
            // stored for that index, and later lookups go by that name.
            if (prefabname.Contains("Dummy"))
            {
                prefabname = GameController.instance.getNameAtIndex(i);
            }
            GameObject playerGO = (GameObject)Instantiate(player);
            playerGO.name = prefabname;

            Transform playerTransform = playerGO.transform;
            playerTransform.SetParent(this.transform);
            playerTransform.localScale = DEFAULTSCALE;
            // Child i sits at i * ADJACENTDISTANCE, matching the rule index = -containerX /
            // ADJACENTDISTANCE.
            playerTransform.localPosition = new Vector3(i * ADJACENTDISTANCE, 0, 0);
            playerTransform.localRotation = Quaternion.identity;
            playerTransform.name = playerGO.name;

            Character character = playerGO.GetComponent<Character>();
            if(character != null)
            {
                // Locked or unlocked state comes from the saved inventory; names missing from it
                // count as locked.
                character.State = isCharacterUnlocked(playerGO.name) ? Character.STATE.UNLOCKED : Character.STATE.LOCKED;
            }
            else
            {
                DummyCharacter dChar = playerGO.GetComponent<DummyCharacter>();
                if(dChar != null)
                {                    
                    string name = GameController.instance.getNameAtIndex(i);
                    // Picks the preview sprite whose asset name equals the character name; if none
                    // matches, no preview is set.
                    for (int jj = 0; jj < dummysprite.Length; jj++)
                    {
                        if (name.Equals(dummysprite[jj].name))
                        {
                            dChar.setPreview(dummysprite[jj]);
                            break;
                        }
                    }
                }
                else
                {
                    // Assigned for each instance that has neither Character nor DummyCharacter, so
                    // it ends up holding the last such instance's component, or null.
                    promocharacter = playerGO.GetComponent<ELRIRIOCrossPromo>();
                }
            }

            // The arrays are created on the first pass of the loop, so TOTALCHARACTERS must
            // already be set by then.
            if (selectableCharacterArray == null)
            {
                selectableCharacterArray = new Transform[TOTALCHARACTERS];
            }
            if (characterPosArray == null)
            {
                characterPosArray = new float[TOTALCHARACTERS];
            }
            selectableCharacterArray[i] = playerTransform;
            // Uses world x, so the value depends on where the container was at spawn time.
            characterPosArray[i] = playerTransform.position.x;
        }
        GameController.instance.LoadCharactersFromCache();
    }

    public void updatePromoState()
    {
        if(promocharacter != null)
        {
            promocharacter.updateState();
        }
    }

    /// <summary>
    /// Swaps the spawned instance whose name equals go.name for a new instance of go, keeping its
    /// local position and scale and marking it unlocked; only the first match is replaced.
    /// </summary>
    public void updateCharacter(GameObject go)
    {
        if(selectableCharacterArray == null)
        {
            Debug.LogError("Fix this issue.");
            return;
        }
        for (int i = 0; i < selectableCharacterArray.Length; i++)
        {
            if (selectableCharacterArray[i].name.Equals(go.name))
            {
                GameObject toDestroy = selectableCharacterArray[i].gameObject;
                GameObject toAdd = (GameObject)Instantiate(go);
                Transform playerTransform = toAdd.transform;
                playerTransform.SetParent(this.transform);
                playerTransform.localScale = toDestroy.transform.localScale;
                playerTransform.localPosition = toDestroy.transform.localPosition;
                playerTransform.localRotation = Quaternion.identity;
                playerTransform.name = go.name;

                Character character = toAdd.GetComponent<Character>();
                if (character != null)
                {
                    character.State = Character.STATE.UNLOCKED;
                }
                // The array now points at the new transform before the old object is destroyed, so
                // later lookups by index never reach the destroyed one.
                selectableCharacterArray[i] = playerTransform;

                Destroy(toDestroy);
                break;
            }
        }
    }

    /// <summary>
    /// Set by ScrollToStart the first time it shows the unlock name; nothing here clears it, so the
    /// name is shown only during the first intro.
    /// </summary>
    private bool infoUpdated = false;


    public Sprite[] dummysprite;

    private ELRIRIOCrossPromo promocharacter;
    
    /// <summary>
    /// Drives drag input each frame. While the button is held it follows the finger; on the first
    /// frame after release it snaps to a character; when idle it resets rotations once.
    /// </summary>
    void Update()
    {
        if (GameController.instance.BlockCharacterScroll) return;
        if (selectableCharacterArray == null) return;
        if (GameController.instance.GameState != GameController.GAMESTATE.MENU) return;
        // Taps on UI buttons must not drag the carousel underneath them.
        if (isOverButton())
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            // Any touch dismisses the new-pet swipe hint.
            if (GameController.instance.ShowNewPetTutorial)
            {
                GameController.instance.ShowNewPetTutorial = false;
            }
            isCharacterReset = false;
            isScreenTouched = true;
            // The first held frame records the start point and takes the neighbours of the current
            // index as the candidates for the name preview.
            if (!isDragging)
            {
                firstTouchPosition = Input.mousePosition;
                lastTouchPosition = firstTouchPosition;
                isDragging = true;
                initLeftRightItemIndex();
            }
            else
            {
                float distance = Mathf.Abs(Input.mousePosition.x - lastTouchPosition.x);
                // lastTouchPosition is not updated while blocked, so the 10-pixel distance is
                // measured from where the block began, not from frame to frame.
                if (blockTouch && (distance) > 10)
                {
                    blockTouch = false;
                }

                if (blockTouch) return;

                // directionChanged reflects the direction set in the previous frame, so the
                // neighbours are re-paired before this frame's direction is applied.
                if (directionChanged)
                {
                    updateLeftRightItemIndex();
                }

                // Movements of 2 pixels or less are treated as jitter and change neither the
                // position nor the direction.
                if (Input.mousePosition.x < lastTouchPosition.x && distance > 2)
                {
                    CurrentDirection = DIRECTION.Left;
                    // Eases toward 15 units left, moving about 15 * deltaTime per frame whatever
                    // the finger's speed; dragging left brings the next higher index into view.
                    this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(this.transform.localPosition.x - MOVEBY, Y, Z), Time.deltaTime);
                    leftSwipe();
                    GameController.instance.UI.HidePlayButton();
                }
                else if (Input.mousePosition.x > lastTouchPosition.x && distance > 2)
                {
                    CurrentDirection = DIRECTION.Right;
                    this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(this.transform.localPosition.x + MOVEBY, Y, Z), Time.deltaTime);
                    rightSwipe();
                    GameController.instance.UI.HidePlayButton();
                }                
                lastTouchPosition = Input.mousePosition;
            }
        }
        else if (isScreenTouched)
        {
            if (isDragging)
            {
                isDragging = false;
            }
            CurrentDirection = DIRECTION.None;
            // The swipe is measured only once per release, and lastTouchPosition is then zeroed so
            // that later frames keep the stored normalizedSwipeDistance.
            if (lastTouchPosition != Vector2.zero)
            {
                swipeDistance = lastTouchPosition.x - firstTouchPosition.x;
                normalizedSwipeDistance = swipeDistance / Screen.width;
                lastTouchPosition = Vector3.zero;
            }
            // The name shown during the snap follows the net swipe direction, not the last frame's
            // direction.
            if (normalizedSwipeDistance < 0)
            {
                leftSwipe();
            }
            else if (normalizedSwipeDistance > 0)
            {
                rightSwipe();
            }

            if (!isCharacterSelectParentSnapped())
            {
                // Remainder of x past the last whole slot, cut toward zero: x = -30 gives -6.
                int snapMoveFactor = (int)(this.transform.localPosition.x % ADJACENTDISTANCE);

                if (normalizedSwipeDistance < -SWIPETHRESHOLD || normalizedSwipeDistance > SWIPETHRESHOLD)
                {
                    // A swipe longer than the threshold turns the remainder into a step to the
                    // neighbour. At x = -30, swiping left gives -6 + 12 = 6, target -36 (index 3);
                    // swiping right gives -18, reduced to -6, target -24 (index 2).
                    snapMoveFactor += normalizedSwipeDistance > 0 ? -ADJACENTDISTANCE : normalizedSwipeDistance < 0 ? ADJACENTDISTANCE : 0;
                    if (Mathf.Abs(snapMoveFactor) > ADJACENTDISTANCE)
                    {
                        snapMoveFactor %= ADJACENTDISTANCE;
                    }
                }
                // Below the threshold the remainder alone is removed, which moves x to the
                // multiple of 12 nearer zero, e.g. -28 goes toward -24.
                this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, new Vector3(this.transform.localPosition.x - snapMoveFactor, Y, Z), Time.deltaTime * MOVEBY);
             
                // Snapping keeps going over several frames, with snapMoveFactor recomputed from
                // the new x each time, until it is within plus or minus 1 or x has left the row's
                // range.
                if ((snapMoveFactor < -1 || snapMoveFactor > 1) && !(this.transform.localPosition.x > 0) && !(this.transform.localPosition.x < -(TOTALCHARACTERS - 1) * ADJACENTDISTANCE))
                {
                    return;
                }
                if (snapMoveFactor >= -1 && snapMoveFactor <= 1)
                {
                    // Once close, rounds x to the nearest slot: -35.5 becomes -36.
                    this.transform.localPosition = new Vector3((Mathf.RoundToInt(this.transform.localPosition.x / ADJACENTDISTANCE)) * ADJACENTDISTANCE, Y, Z);
                }
                // Clamps to the first and last characters, e.g. 5 characters give the range -48 to
                // 0.
                if (this.transform.localPosition.x > 0)
                {
                    this.transform.localPosition = new Vector3(0, Y, Z);
                }
                if (this.transform.localPosition.x < -(TOTALCHARACTERS - 1) * ADJACENTDISTANCE)
                {
                    this.transform.localPosition = new Vector3(-(TOTALCHARACTERS - 1) * ADJACENTDISTANCE, Y, Z);
                }
                
                isScreenTouched = false;
                currentItemIndex = -Mathf.RoundToInt(this.transform.localPosition.x / ADJACENTDISTANCE);
                updateHighlightedCharacterInfo();
                GameController.instance.LogEvent("Viewed New Character", new Dictionary<string, string>()
                                                {
                                                { "Method", "Swipe"},
                                                { "Character Moved To", GameController.instance.ActiveCharacter.name}
                                               });
            }
        }
        else if (!isCharacterReset)
        {
            // Runs once per release, because isCharacterReset stays true until the next press.
            resetCharacter();
        }
    }

    /// <summary>
    /// Requires currentItemIndex to be within 0 to TOTALCHARACTERS - 1, and nameColorArray to be
    /// filled by Init; index 0 of that array is the unlocked colour and index 1 the locked colour.
    /// </summary>
    public void updateHighlightedCharacterInfo()
    {
        string prefabname = selectableCharacterArray[currentItemIndex].transform.name;
        characterNameText.text = getCharacterName(prefabname);
        GameController.instance.ActivePlayerXPos = characterPosArray[currentItemIndex];
        GameController.instance.ActiveCharacter = selectableCharacterArray[currentItemIndex].gameObject;
        GameController.instance.UI.ShowPlayButton(prefabname);
        GameController.instance.updateInfoPageImage();
        GameController.instance.updateInfoPageImageGlow();
        characterNameText.color = isCharacterUnlocked(prefabname) ? nameColorArray[0] : nameColorArray[1];
        if (isCharacterUnlocked(prefabname))
        {
            GameController.instance.UI.showStarCount(prefabname);
        }
        else
        {
            GameController.instance.UI.hideStarCount();
        }
        // After each settle, a new drag must move more than 10 pixels before the carousel follows
        // it.
        blockTouch = true;
        updateAnimations();
    }

    private string getCharacterName(string name)
    {
        // Shows the saved player-facing name when the inventory has one, otherwise the prefab
        // name.
        if (SaveLoad.Inventory.Characters.ContainsKey(name))
        {
            return SaveLoad.Inventory.Characters[name].PlayerName;
        }
        return name;
    }

    /// <summary>
    /// Only unlocked Character instances are toggled: the highlighted one animates and the others
    /// stop; locked ones and dummies are left alone.
    /// </summary>
    private void updateAnimations()
    {
        for (int i = 0; i < selectableCharacterArray.Length; i++)
        {
            Character cha  = selectableCharacterArray[i].GetComponent<Character>();
            if(cha != null && cha.State == Character.STATE.UNLOCKED)
            {
                if (i == currentItemIndex)
                {
                    cha.enableAnimation();
                }
                else
                {
                    cha.disableAnimation();
                }
            }
        }
    }

    /// <summary>
    /// Neighbours of the resting index: at index 3, left is 2 and right is 4.
    /// </summary>
    private void initLeftRightItemIndex()
    {
        leftItemIndex = currentItemIndex - 1;
        rightItemIndex = currentItemIndex + 1;
    }
    private void updateLeftRightItemIndex()
    {
        // When the direction changes, the neighbours are re-paired around the last one: after a
        // change to Left with left 2 and right 4, right becomes 3; after a change to Right, left
        // becomes right - 1.
        if (CurrentDirection == DIRECTION.Left)
        {
            rightItemIndex = leftItemIndex + 1;
        }
        else if (CurrentDirection == DIRECTION.Right)
        {
            leftItemIndex = rightItemIndex - 1;
        }
    }
  
    private DIRECTION CurrentDirection
    {
        get { return currentDirection; }
        set
        {
            // directionChanged goes true only when leaving a real direction, including a switch to
            // None on release; setting the same value again clears it.
            if (currentDirection != value)
            {
                oldDirection = currentDirection;
                currentDirection = value;
                if (oldDirection != DIRECTION.None)
                {
                    directionChanged = true;
                }
            }
            else
            {
                directionChanged = false;
            }
        }
    }

    private void leftSwipe()
    {
        // The name preview is skipped when the neighbour index is outside the row, e.g. -1 or
        // TOTALCHARACTERS.
        if (rightItemIndex < TOTALCHARACTERS && rightItemIndex >= 0)
        {
            string prefabname = selectableCharacterArray[rightItemIndex].transform.name;

            string charname = getCharacterName(prefabname);

            // The label and colour are only rewritten when the name differs, which avoids repeated
            // star-count calls on every drag frame.
            if (!characterNameText.text.Equals(charname))
            {
                characterNameText.text = charname;
                updateNameColor(prefabname);
            }
        }     
    }

    private void rightSwipe()
    {
        if (leftItemIndex < TOTALCHARACTERS && leftItemIndex >= 0)
        {
            string prefabname = selectableCharacterArray[leftItemIndex].transform.name;

            string charname = getCharacterName(prefabname);

            if (!characterNameText.text.Equals(charname))
            {
                characterNameText.text = charname;
                updateNameColor(prefabname);
            }
        }
    }

    private void updateNameColor(string prefabname)
    {
        if (isCharacterUnlocked(prefabname))
        {
            GameController.instance.UI.showStarCount(prefabname);
            characterNameText.color = nameColorArray[0];
        }
        else
        {
            GameController.instance.UI.hideStarCount();
            characterNameText.color = nameColorArray[1];
        }
    }

    private void resetCharacter()
    {
        // Every character except the highlighted one goes back to identity local rotation.
        for (int i = 0; i < selectableCharacterArray.Length; i++)
        {
            if (i == currentItemIndex)
            {
                continue;
            }
           
            selectableCharacterArray[i].localRotation = Quaternion.identity;
        }
        isCharacterReset = true;

    }

    private bool isCharacterSelectParentSnapped()
    {
        // C# % keeps the sign of x, so -36 % 12 is 0 and -35.97 % 12 is -11.97; only remainders
        // within 0.05 of zero count as snapped.
        float value = this.transform.localPosition.x % ADJACENTDISTANCE;
        if (value > -0.05f && value < 0.05f)
        {
            value = 0;
        }
        // Also requires isScreenTouched, so after a release that lands exactly on a slot this
        // returns true and the snap branch in Update is skipped.
        return isScreenTouched && value == 0;
    }

    public void hideCharacterScreen()
    {
        containerAnimator.enabled = true;
        containerAnimator.Play("CharacterScreenSlideOut");
    }

    private bool isCharacterUnlocked(string charname)
    {
        if(SaveLoad.Inventory.Characters.ContainsKey(charname))
        {
            return SaveLoad.Inventory.Characters[charname].IsUnlocked;
        }
        return false;
    }

    public void setUnlockState(string name)
    {
        for (int i = 0; i < selectableCharacterArray.Length; i++)
        {
            if (selectableCharacterArray[i].name.Equals(name))
            {
                Character cha = selectableCharacterArray[i].GetComponent<Character>();
                if(cha != null)
                {
                    cha.State = Character.STATE.UNLOCKED;
                }
            }
        }
    }

    void OnEnable()
    {
        isScreenTouched = false;
        blockTouch = true;
        // Rebuilds the index from the container position; x is kept at 0 or below, so Abs gives
        // the same result as negating, e.g. -24 gives 2.
        currentItemIndex = Mathf.Abs(Mathf.RoundToInt(this.transform.localPosition.x / ADJACENTDISTANCE));
    }

    public void backButttonClick()
    {        
    }

    private bool isOverButton()
    {
        // Returns true only when the pointer is over UI and the EventSystem's currently selected
        // object carries a Button.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            //found an object pointer is over
            //is it interactive?

            GameObject go = EventSystem.current.currentSelectedGameObject;

            if (go != null)
            {
                if (go.GetComponent<Button>() != null)
                {
                    //it has a button component so return true
                    return true;
                }
            }
        }
        return false;
    }
}
