using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour 
{
    private bool isTextAnimating = false;
    private int tutorialStep;
    private string[] messageArray = new string[]
    {
      "Tap and Hold anywhere on the screen _",
      "\n\n\nRelease your finger!",
      "Great job! ____\nNow try doing it again.",
      "Keep booping to earn stars. _",
      "Don't miss a boop! You only have 3 lives. _",
      "Earn enough stars to unlock my furry friends. _",
      "The more you play, the more we donate to charity. _"
    };

    private float delay = 0f;
    private float belowT1 = 0.42f;
    private float belowT2 = 0.36f;
    private float upT1 = 0.82f;
    private float upT2 = 0.85f;
    private float upT1NewPets = 0.67f;
    private float upT2NewPets = 0.70f;

    private string missedTxt = "Tap and Hold anywhere on the screen";
    private string whoopsmsg = "Whoops! Release your finger before the hand moves away!";
    private string keeptryingmsg = "Keep trying to release your finger when the hand is on the nose!";
    private string keeptryingmsg2 = "Try holding down and releasing your finger when the hand is on the nose!";
    private string newPetUnlockedText = "Swipe on the screen to choose a different character.";

    private Coroutine textAnimCoroutine = null;
    private GameObject TextI_Gobj, TextII_Gobj, TextIII_Gobj;

    [SerializeField]
    private Text message_I;
    [SerializeField]
    private Text message_II;
    [SerializeField]
    private Text message_III;
    [SerializeField]
    private Animator animText_I, animText_II, animText_III;
    [SerializeField]
    private RectTransform rectText_I, rectText_II;
    [SerializeField]
    private Canvas tutCanvas;

    [SerializeField]
    private GameObject charityIcon;

    /// <summary>
    /// keepTryCount counts step -1 calls made while on step 3. From the second such call on,
    /// keeptryingmsg2 replaces the step text.
    /// </summary>
    private int keepTryCount = 0;
    private int delayCount = 0;

    char[] newLineArray;

    // Use this for initialization
    void Awake () 
    {
        hideCharityIcon();
        TextI_Gobj = message_I.gameObject;
        TextII_Gobj = message_II.gameObject;
        TextIII_Gobj = message_III.gameObject;
        TextI_Gobj.SetActive(false);
        TextII_Gobj.SetActive(false);
        TextIII_Gobj.SetActive(false);

        // This single-newline array is the separator that step 2 uses to split its message into
        // two lines.
        newLineArray = "\n".ToCharArray();

        moveTextUp();
	}

    public void showNewPetLockedMesg()
    {
        moveTextUpForNewPetMesg();
        popMessageInstantly(newPetUnlockedText, false);
    }

    private void moveTextUpForNewPetMesg()
    {
        // Setting anchorMin and anchorMax to the same point pins the slot at that spot,
        // independent of the parent's size.
        rectText_I.anchorMin = rectText_I.anchorMax = new Vector2(0.5f, upT1NewPets);
        rectText_II.anchorMin = rectText_II.anchorMax = new Vector2(0.5f, upT2NewPets);
        // Overriding sorting lets the new-pet message draw above canvases on the "Canvas" layer
        // with an order below 11. moveTextUp and moveTextDown do not undo this override.
        tutCanvas.overrideSorting = true;
        tutCanvas.sortingLayerName = "Canvas";
        tutCanvas.sortingOrder = 11;
    }

    private void moveTextUp()
    {
        rectText_I.anchorMin = rectText_I.anchorMax = new Vector2(0.5f, upT1);
        rectText_II.anchorMin = rectText_II.anchorMax = new Vector2(0.5f, upT2);
    }

    private void moveTextDown()
    {
        rectText_I.anchorMin = rectText_I.anchorMax = new Vector2(0.5f, belowT1);
        rectText_II.anchorMin = rectText_II.anchorMax = new Vector2(0.5f, belowT2);
    }
	
    public void SetTutorialStep(int step)
    {
        TextI_Gobj.SetActive(false);
        TextII_Gobj.SetActive(false);
        TextIII_Gobj.SetActive(false);
        Message_I.text = string.Empty;
        Message_II.text = string.Empty;
        Message_III.text = string.Empty;

        // Steps 0 and 1 and the missed signal -1 use the high layout. The step 3 branch below
        // moves the text down again.
        if(step > 1)
        {
            moveTextDown();
        }
        else
        {
            moveTextUp();
        }

        // Step -1 signals a missed attempt. It leaves tutorialStep unchanged, so the code can
        // react according to the step the player was on.
        if (step == -1)
        {
            // Shown first. On step 3 it is replaced immediately by a keep-trying message, because
            // each pop writes over the same slots.
            popMessageInstantly(missedTxt);

            if (tutorialStep == 1)
            {
                GameController.instance.UI.showTutorialHandTapHold();
            }
            else if(tutorialStep == 3)
            {
                keepTryCount++;
                if(keepTryCount >= 2)
                {
                    moveTextDown();
                    popMessageInstantly(keeptryingmsg2);
                }
                else
                {
                    moveTextDown();
                    popMessageInstantly(messageArray[tutorialStep], true);
                }
            }
        }
        else if (step < messageArray.Length)
        {
            tutorialStep = step;

            if (tutorialStep == 2)
            {
                string[] lineArray = messageArray[tutorialStep].Split(newLineArray);

                delayCount = 0;

                // The counting covers the whole message, both lines. Four underscores give
                // delayCount 4, which means a two-second wait before slot II appears.
                for(int i = 0; i < messageArray[tutorialStep].Length; i++)
                {
                    if(messageArray[tutorialStep][i] == '_')
                    {
                        delayCount++;
                    }
                }

                Message_I.text = getCleanText (lineArray [0]);
                // Slot II gets its text now but stays inactive until delayedText turns it on.
                Message_II.text = getCleanText (lineArray [1]);

                TextI_Gobj.SetActive(true);

                // The handle is kept so that any later pop or bounce message can stop the reveal
                // before it shows slot II.
                textAnimCoroutine = StartCoroutine(delayedText());
            }
            else if (messageArray[tutorialStep].Contains("_"))
            {
                // Step 3 goes to slot III, the only slot that the high/low anchor moves do not
                // affect.
                if (tutorialStep == 3)
                {
                    popMessageInstantly(messageArray[tutorialStep], true);
                }
                else
                {
                    popMessageInstantly(messageArray[tutorialStep]);
                }

                // This hold coroutine is not stored, so a later message does not stop it. It still
                // clears isTextAnimating after two seconds.
                StartCoroutine(DelayTouch());
            }
            else
            {
                popMessageInstantly(messageArray[tutorialStep]);
            }

            if (tutorialStep == 2)
            {
                // showProgressbar and showLives are invoked by their string names, so renaming
                // those methods breaks these calls without a compile error.
                Invoke("showProgressbar", 1.5f);
            }

            if(tutorialStep == 4)
            {
                Invoke("showLives", 2f);
            }

            // The hand hint stays only on step 0. For step 2 it is also set again at the end of
            // delayedText.
            if (tutorialStep != 0)
            {
                GameController.instance.UI.hideTutorialHand();
            }
            else
            {
                GameController.instance.UI.showTutorialHandTapHold();
            }
        }
        else
        {
            Debug.LogError("No such tutorial step : " + step);
        }
    }

    public void hideMessageInstantly()
    {
        if (!Message_I.text.Equals(string.Empty) || !Message_II.text.Equals(string.Empty) || !Message_III.text.Equals(string.Empty))
        {
            popMessageInstantly(string.Empty);
            Message_III.text = string.Empty;
        }
    }

    private void popMessageInstantly(string msg, bool showMessageAtTop = false)
    {
        // Stopping the staged reveal keeps it from later turning slot II on or changing the hand
        // over the new message.
        if (textAnimCoroutine != null)
        {
            StopCoroutine(textAnimCoroutine);
        }

        if (!showMessageAtTop)
        {
            Message_I.text = string.Empty;
            Message_II.text = getCleanText(msg);
            TextII_Gobj.SetActive(true);
        }
        else
        {
            Message_I.text = string.Empty;
            Message_II.text = string.Empty;
            Message_III.text = getCleanText(msg);
            TextIII_Gobj.SetActive(true);
        }

        // This is reset by hand because a stopped delayedText never reaches its own reset line.
        isTextAnimating = false;
    }

    private string getCleanText(string str)
    {
        int iter = -1;
        string cleanTxt = string.Empty;

        // iter starts at -1 and is pre-incremented, so the loop visits indexes 0 to Length-1.
        // "Keep booping to earn stars. _" becomes "Keep booping to earn stars. " with its trailing
        // space kept. An empty string returns empty.
        while (iter < str.Length - 1)
        {
            char c = str[++iter];

            if (c == '_')
            {
                continue;
            }

            cleanTxt += c;
        }

        return cleanTxt;
    }

    public void showWhoopsMesg()
    {
        bouncePopMessage(whoopsmsg);
    }

    public void showKeepTryingMesg()
    {
        bouncePopMessage(keeptryingmsg);
    }

    private void bouncePopMessage(string msg)
    {
        TextI_Gobj.SetActive(false);
        TextII_Gobj.SetActive(false);

        if (textAnimCoroutine != null)
        {
            StopCoroutine(textAnimCoroutine);
        }

        Message_I.text = string.Empty;
        Message_II.text = getCleanText(msg);
        TextII_Gobj.SetActive(true);

        isTextAnimating = false;
    }

    IEnumerator DelayTouch()
    {
        isTextAnimating = true;

        yield return new WaitForSeconds(2f);

        isTextAnimating = false;
    }

    IEnumerator delayedText()
    {
        isTextAnimating = true;

        // The reveal waits half a second per underscore in the step's message, then waits another
        // second before setting the hand.
        yield return new WaitForSeconds(delayCount * 0.5f);

        TextII_Gobj.SetActive(true);

        yield return new WaitForSeconds(1f);

        if (tutorialStep == 0)
        {
            GameController.instance.UI.showTutorialHandTapHold();
        }
        else
        {
            GameController.instance.UI.hideTutorialHand();
        }

        isTextAnimating = false;
    }
    

    public void showCharityIcon()
    {
        if (!charityIcon.activeSelf)
        {
            charityIcon.SetActive(true);
        }
    }

    public void hideCharityIcon()
    {
        if (charityIcon.activeSelf)
        {
            charityIcon.SetActive(false);
        }
    }

    private void showProgressbar()
    {
        GameController.instance.UI.InitTutorialProgressBar();
    }

    private void showLives()
    {
        GameController.instance.UI.Hud.showLives();
    }

    #region Accessors

    /// <summary>
    /// These accessors write the raw array entry, underscores included, into slot I. They do not
    /// use getCleanText or change which slots are active.
    /// </summary>
    public void InitialMessage()
    {
        Message_I.text = messageArray[0];
        GameController.instance.UI.Hud.hideProgressBar();
    }

    public void ReleaseFingerMessage()
    {
        Message_I.text = messageArray[1];
    }

    /// <summary>
    /// RepeatBoopAttempt shows entry 3 and FailedMessage shows entry 2, so the names and indexes do
    /// not line up in array order.
    /// </summary>
    public void RepeatBoopAttempt()
    {
        Message_I.text = messageArray[3];
    }

    public void FailedMessage()
    {
        Message_I.text = messageArray[2];
    }

    private Text Message_I
    {
        get
        {
            return message_I;
        }

        set
        {
            message_I = value;
        }
    }

    private Text Message_II
    {
        get
        {
            return message_II;
        }

        set
        {
            message_II = value;
        }
    }

    private Text Message_III
    {
        get
        {
            return message_III;
        }

        set
        {
            message_III = value;
        }
    }

    /// <summary>
    /// This is the last step set by SetTutorialStep with a non-negative index. Step -1 leaves it
    /// unchanged.
    /// </summary>
    public int CurrentTutorialStep
    {
        get
        {
            return tutorialStep;
        }
    }

    public bool IsTextAnimating
    {
        get
        {
            return isTextAnimating;
        }
    }

    #endregion
}
