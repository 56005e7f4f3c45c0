/*
 * A floating score popup that shows a score in two digit fields, waits 0.4 s at Pos and then
 * glides toward the UI score position. Setting Score or re-enabling the object resets the digits,
 * layout and position, so Pos should be set before Score.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreAnimation : MonoBehaviour {

    private const float speed = 10;
    private int score;
    private float waitBeforeMove;

    [SerializeField]RectTransform rect;
    Vector3 pos;
    [SerializeField] Text[] textDigits;

    private void OnEnable()
    {
        reset();
    }

    private void Update()
    {
        if(waitBeforeMove < 0)
        {
            // Each frame covers a deltaTime*10 share of the remaining distance, so the popup slows
            // as it nears the target.
            transform.position = Vector3.Lerp(transform.position, GameController.instance.UI.ScorePosition, Time.deltaTime * speed);
        }
        else
        {
            waitBeforeMove -= Time.deltaTime;
        }      
    }

    private void reset()
    {
        // Scores from 10 up split into tens and units, so 47 shows "4" and "7".
        if (score < 10)
        {
            textDigits[0].text = string.Empty + score;
            textDigits[1].text = string.Empty;
        }
        else
        {
            textDigits[0].text = string.Empty + (score/10);
            textDigits[1].text = string.Empty + (score % 10);
        }

        rect.localPosition = Vector3.zero;
        rect.sizeDelta = Vector2.zero;
        rect.localScale = Vector3.one;
        transform.position = pos;
        waitBeforeMove = 0.4f;
    }

    public int Score
    {
        get { return score; }
        set { score = value; reset(); }
    }

    public Vector3 Pos
    {
        get { return pos; }
        set { pos = value; }
    }
}
