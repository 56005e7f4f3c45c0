/*
 * Hides its game object on every platform except the iPhone player.
 */
using UnityEngine;

public class RestorePurchase : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			this.gameObject.SetActive(false);
		}
	}
}
