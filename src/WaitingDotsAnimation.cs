/*
 * Animates a Text as " .", " . .", " . . ." every 0.75 seconds, clearing after maxWaitingDots
 * dots, until Done cancels it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitingDotsAnimation : MonoBehaviour 
{
    public int maxWaitingDots = 3;

    private int count = 0;
    private Text textToAnimate = null;

	void Awake ()
    {
        textToAnimate = GetComponent<Text>();
        textToAnimate.text = string.Empty;
	}

    void Start()
    {
        InvokeRepeating("showWaiting", 0f, 0.75f);
    }

    void showWaiting()
    {
        // With 3 dots, the fourth tick clears the text and starts again at " .".
        if (count == maxWaitingDots)
        {
            count = 0;
            textToAnimate.text = string.Empty;
        }

        ++count;
        textToAnimate.text += " .";
    }

    public void Done()
    {
        CancelInvoke("showWaiting");
        textToAnimate.text = string.Empty;
    }
}
