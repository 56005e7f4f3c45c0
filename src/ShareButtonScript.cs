/*
 * Captures the screen or a cropped panel and hands the image to native share with a localized
 * message. The click handler measures the panel's screen rectangle and sets left/top padding from
 * a few aspect ratios. It then hides the listed objects and starts a coroutine. After the frame
 * ends, the coroutine restores them, reads the pixels, shares and destroys the texture.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShareButtonScript : MonoBehaviour {

	public Button shareBtn;

	public int xLeftPadding;
	public int xRightPadding;
	public int yTopPadding;
	public int yBottomPadding;

	public Rect RectScreenShot;

	public RectTransform ScreenShotPanel;
	public Canvas m_Canvas;

	public GameObject[] objectsToDisable;

	public void onShareScreenShotButtonClick(bool isCropMode){


		// Recomputed on every click, so padding added during a previous capture doesn't
		// accumulate.
		RectScreenShot = ScreenShotPanel.GetScreenRect (m_Canvas);

		var ratio = AspectRatio.GetAspectRatio (Screen.width, Screen.height);

		Debug.LogError ("Aspect Ratio " + ratio);




		// Only 9:16, 2:3 and 3:4 change the padding; other ratios keep the values from the
		// inspector or from an earlier click.
		if (ratio.x == 9 && ratio.y == 16) {
			
			//Cam is 7
			xLeftPadding = -8;
			yTopPadding = 20;

		}else if (ratio.x == 2 && ratio.y == 3) {
			
			//CAM is 8.1
			xLeftPadding = -15;
			yTopPadding = 20;

		}
		else if (ratio.x == 3 && ratio.y == 4) {

			xLeftPadding = -20;
			yTopPadding = 30;

		} 


		ShareScreehshot (isCropMode);




	}

	public void ShareScreehshot(bool isCrop){



		// Hidden before the coroutine waits, so the frame being captured is rendered without them.
		foreach (var obj in objectsToDisable) {

			obj.SetActive (false);

		}
		StartCoroutine(PostScreenshot(isCrop));
	
	
	}

	IEnumerator PostScreenshot(bool isCrop) 
	{

		// Pixels can be read only after the frame is fully rendered. Re-enabling the objects right
		// after doesn't affect that already-finished frame.
		yield return new WaitForEndOfFrame ();

		for (int i = 0; i < objectsToDisable.Length; i++) {
			
			objectsToDisable [i].SetActive (true);

		}

		int width = Screen.width;
		int height = Screen.height;

		Texture2D tex;
		if(isCrop)
		{
			// Created before the rect is padded. Its size and the padded rect's size both include
			// the right and bottom padding, so the read fits the texture.
			tex = new Texture2D((int)RectScreenShot.width + xRightPadding, (int)RectScreenShot.height + yBottomPadding, TextureFormat.RGB24, false);

			// Left and top padding shift where the read starts without changing the texture size.
			RectScreenShot.x += xLeftPadding;
			RectScreenShot.y += yTopPadding;
			RectScreenShot.width += xRightPadding;
			RectScreenShot.height += yBottomPadding;

			tex.ReadPixels(RectScreenShot, 0, 0);
		}
		else
		{
			tex = new Texture2D(width, height, TextureFormat.RGB24, false);

			tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		}

		tex.Apply();


		string shareText = string.Empty;

		shareText = LanguageManager.getText(Constants.LangId.share_text) + " https://share.example/boop-the-snoot";

		GameController.instance.NativeShare.ShareScreenshotWithText(shareText, tex);



		// Destroyed right after the share call returns, so the share call is passed a texture that
		// is then released.
		Destroy (tex);


	}

}
