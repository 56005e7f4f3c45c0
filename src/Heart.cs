/*
 * Reset shrinks each dash image to a quarter scale and makes it fully transparent while keeping
 * its RGB color.
 */
using UnityEngine;
using UnityEngine.UI;

public class Heart : MonoBehaviour {

	[SerializeField]
	Image[] dashes;

	public void Reset()
	{
		for (int i = 0; i < dashes.Length; i++) {
			dashes [i].transform.localScale = Vector3.one * 0.25f;
			dashes [i].color = new Color (dashes [i].color.r, dashes [i].color.g, dashes [i].color.b, 0);
		}
	}

}
