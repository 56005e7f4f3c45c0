/*
 * Classifies the main camera's portrait aspect, width over height, into one of four known ratios
 * at Awake. It stores the result in a static field that any code can read through AspectRatio. It
 * then fits the background sprite to the view. With the stretch flag set, the sprite is scaled per
 * axis to cover the camera's full width and height. The alternative path applies a uniform factor
 * chosen from the stored ratio. Awake runs setAspectRatio first because getScaleFactor reads the
 * static it sets.
 */
using UnityEngine;

public class CameraScaler : MonoBehaviour 
{
    public enum ASPECT_RATIO
    {
        _16_9,
        _4_3,
        _3_2,
        _16_10
    };

    [SerializeField]
    private GameObject backGroundImage;

    /// <summary>
    /// This field is static, so the last CameraScaler to run Awake decides the value that every
    /// caller reads.
    /// </summary>
    private static ASPECT_RATIO aspectratio;
    private readonly bool isBackgroundImageStretched = true;
    public static readonly float IPAD_Y_OFFSET = 50f;
    public static readonly float IPAD_X_OFFSET;

	// Use this for initialization
	void Awake () 
    {
        setAspectRatio();

        if (isBackgroundImageStretched)
        {
            stretchBackgroundImage();
        }
        else
        {
            scaleBackgroundImage();
        }
	}
	
    void setAspectRatio()
    {
        float cameraAspect = Camera.main.aspect;

        // if we check editor, aspect ratio returns 0
        if(cameraAspect <= 0)
        {
            // The fallback value lands in the 16:9 bucket, the first threshold below.
            cameraAspect = 0.563f;
        }

        // The thresholds sit just above 9/16 (0.5625), 10/16 (0.625), 2/3 (0.667) and 3/4 (0.75).
        // Each camera aspect goes to the first bucket whose bound it does not exceed. For example,
        // 0.6 is treated as 16:10.
        if (cameraAspect <= 0.563f)
        {
            aspectratio = ASPECT_RATIO._16_9;
        }
        else if (cameraAspect <= 0.626f)
        {
            aspectratio = ASPECT_RATIO._16_10;
        }
        else if (cameraAspect <= 0.668f)
        {
            aspectratio = ASPECT_RATIO._3_2;
        }
        else if (cameraAspect <= 0.752f)
        {
            aspectratio = ASPECT_RATIO._4_3;
        }
        else
        {
            // Any aspect wider than 0.752, such as a landscape screen, is logged and treated as
            // 16:9.
            Debug.LogError("New aspect ratio found. Implement it. Setting 9:16 for now.");
            aspectratio = ASPECT_RATIO._16_9;
        }
    }

    void stretchBackgroundImage()
    {
        float padMultiplier = 2f;
        // orthographicSize is half the view height in world units. The width derived from it is
        // half the view width, which is why padMultiplier doubles both axes.
        float worldScreenHeight = Camera.main.orthographicSize;
        // Trace for orthographicSize 5 on a 1080x1920 screen: the half width is 5 / 1920 × 1080 =
        // 2.8125. A sprite whose bounds are 5.625 x 10 then gets the scale (1, 1, 1).
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        // Renderer bounds are world-space, so this size already includes whatever scale the sprite
        // has when Awake runs.
        Vector3 spriteBounds = backGroundImage.GetComponent<SpriteRenderer>().bounds.size;

        backGroundImage.transform.localScale = new Vector3(
                        worldScreenWidth / spriteBounds.x * padMultiplier,
                        worldScreenHeight / spriteBounds.y * padMultiplier,
                        1);
    }

    void scaleBackgroundImage()
    {
        backGroundImage.transform.localScale = Vector3.one * getScaleFactor();
    }

    float getScaleFactor()
    {
        float scaleFactor = 0f;

        // An unrecognized ratio logs an error and falls back to factor 1. That matches the initial
        // 0, which is never returned.
        if (AspectRatio == ASPECT_RATIO._16_9)
        {
            scaleFactor = 1f;
        }
        else if (AspectRatio == ASPECT_RATIO._16_10)
        {
            scaleFactor = 1.2f;
        }
        else if (AspectRatio == ASPECT_RATIO._4_3)
        {
            scaleFactor = 1.4f;
        }
        else if (AspectRatio == ASPECT_RATIO._3_2)
        {
            scaleFactor = 1.5f;
        }
        else
        {
            Debug.LogError("Scale factor not set for this aspect ratio : " + AspectRatio);
            scaleFactor = 1f;
        }

        return scaleFactor;
    }

    public static ASPECT_RATIO AspectRatio
    {
        get
        {
            return aspectratio;
        }
    }
}
