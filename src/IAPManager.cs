using UnityEngine;
using System.Collections;

public class IAPManager : MonoBehaviour {
	public enum IAP_TYPE {
		UNITY_NATIVE,
		_9GAME,
		AMAZON,
	}
	
	/// <summary>
	/// Set only in Awake, always to UNITY_NATIVE.
	/// </summary>
	IAP_TYPE iap_type;

	/// <summary>
	/// Built lazily by Purchase and GetItemPrice when null; the other wrappers call it without that
	/// check.
	/// </summary>
	IAPInterface iapInstance;
	/// <summary>
	/// Filled asynchronously by WaitForRequest; an unparsable reply sets it to 0, and a failed
	/// request leaves it unchanged.
	/// </summary>
	public float conversionValue;

	void Awake () {
		iap_type = IAP_TYPE.UNITY_NATIVE;
		InitializeStore ();
	}


	/// <summary>
	/// Only the UNITY_NATIVE branch assigns iapInstance; the other types log an error and leave it
	/// null.
	/// </summary>
	void InitializeStore () {
		if (iap_type == IAP_TYPE.UNITY_NATIVE) {
			iapInstance = new IOSAndroidNativeIAP ();
		} else if (iap_type == IAP_TYPE._9GAME) {
			Debug.LogError("9Game IAP not implemented.");
		}else if (iap_type == IAP_TYPE.AMAZON) {
			Debug.LogError("Amazon IAP not implemented.");
		}else {
			throw new System.Exception ("Switch to ANDROID or IOS. IAP Manager is null.");
		}
	}

	public void Purchase(string id) {

		if (iapInstance == null) {
			InitializeStore ();
		}

		iapInstance.MakePurchase (id);

	}

	public bool isStoreInitialized()
	{
		return iapInstance.isStoreInitialized ();
	}

	public string GetItemPrice(string productId)
	{
		if (iapInstance == null) {
			InitializeStore ();
		}
		return iapInstance.GetItemPrice (productId);
	}

	public void setDelegate(OnIAPStoreInitialized funct)
	{
		iapInstance.onStoreInitialized += funct;
	}

	public void removeDelegate(OnIAPStoreInitialized funct)
	{
		iapInstance.onStoreInitialized -= funct;
	}

	public void RestorePurchases () {
		iapInstance.RestorePurchases ();
	}

	/// <summary>
	/// The result arrives later in conversionValue through the coroutine, with USD as the target
	/// currency, rather than as a return value.
	/// </summary>
	public void getLocalCurrencyConversion(string ISOCountryCode)
	{
		string url = "http://www.lanmetia.com/currency.php?from_currency="+ISOCountryCode+"&to_currency=USD";
		WWW web = new WWW (url);
		StartCoroutine (WaitForRequest (web));
		
	}
	IEnumerator WaitForRequest(WWW www)
	{
		// Suspends until the request finishes, so error and text are read only after a response or
		// failure.
		yield return www;
		// check for errors
		if (www.error == null && www.isDone)
		{
			bool isConverted = float.TryParse(www.text,out conversionValue);

			if(!isConverted){
				conversionValue = 0;
			} else {
				Debug.Log("WWW Ok! Conversion Rate is : "+www.text);
			}
			
		} else {
			Debug.Log("WWW Error: "+ www.error+ " Conversion val is : "+conversionValue);
		}    
	}
}
