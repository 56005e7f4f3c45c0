/*
 * Converts a RectTransform's world corners into a screen rectangle whose origin is the top-left of
 * the screen.
 */
using UnityEngine;

using Analytics;
using static Constants;

public static class RectTransformExtension
{
	public static Rect GetScreenRect(this RectTransform rectTransform, Canvas canvas)
	{
		Vector3[] corners = new Vector3[4];
		Vector3[] screenCorners = new Vector3[2];
		
		// Corners come back in the order bottom-left, top-left, top-right, bottom-right, so index
		// 1 is top-left and index 3 is bottom-right.
		rectTransform.GetWorldCorners(corners);


		// Overlay canvases need no camera, so the conversion is passed null in that case.
		if (canvas.renderMode == RenderMode.ScreenSpaceCamera || canvas.renderMode == RenderMode.WorldSpace)
		{
			screenCorners[0] = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, corners[1]);
			screenCorners[1] = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, corners[3]);
		}
		else
		{
			screenCorners[0] =  RectTransformUtility.WorldToScreenPoint(null, corners[1]);
			screenCorners[1] =  RectTransformUtility.WorldToScreenPoint(null, corners[3]);
		}

		// Flips y to a top-left origin. Example: screen height 1920 turns top-left y 1500 into 420
		// and bottom-right y 300 into 1620, giving a positive height of 1200.
		screenCorners[0].y = Screen.height - screenCorners[0].y;
		screenCorners[1].y = Screen.height - screenCorners[1].y;

		return new Rect(screenCorners[0], screenCorners[1] - screenCorners[0]);
	}
}
