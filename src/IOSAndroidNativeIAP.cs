using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using static SaveLoad;
using ProcessingResult = UnityEngine.Purchasing.PurchaseProcessingResult;

/// <summary>
/// Unity IAP store listener. The constructor starts initialization, and purchases are refused until
/// OnInitialized has stored the controller and the Apple extensions.
/// </summary>
public class IOSAndroidNativeIAP : IStoreListener, IAPInterface
{
	private bool m_PurchaseInProgress; //Control purchase state

	private IStoreController m_Controller;
	
	private IAppleExtensions m_AppleExtensions;

	public Product[] retrievedItems;

	ELRIRIO_Products byofproducts;

	public IOSAndroidNativeIAP ()
	{
		InitStore ();	
	}

	public event OnIAPStoreInitialized onStoreInitialized;

	public void InitStore ()
	{
		var module = StandardPurchasingModule.Instance ();

		var builder = ConfigurationBuilder.Instance (module);
		byofproducts = new ELRIRIO_Products ();
		builder.Configure<IGooglePlayConfiguration> ().SetPublicKey (byofproducts.GooglePublicKey);
		builder.AddProducts (byofproducts.ProductList);

		UnityPurchasing.Initialize (this, builder);
	}

	public void MakePurchase (string id)
	{

		Product product = null;

		// retrievedItems is null until OnInitialized, so the loop is skipped and product stays
		// null.
		for (int i = 0; retrievedItems != null && i < retrievedItems.Length; i++) {
			if (retrievedItems [i].definition.id.Equals (id)) {
				product = retrievedItems [i];
				break;
			}
		}

		// If Purchasing has not yet been set up ...
		if (m_PurchaseInProgress == true || product == null || !isStoreInitialized ()) {
			// ... report the situation and stop attempting to initiate a purchase.
			Debug.Log ("Cannot make purchase currently.");			
			return;
		}

		m_Controller.InitiatePurchase (product);
		// Only one purchase runs at a time. This flag is cleared in ProcessPurchase or in
		// OnPurchaseFailed.
		m_PurchaseInProgress = true;

	}

	private Product[] GetListOfProducts ()
	{
		return m_Controller.products.all;
	}

	public bool isStoreInitialized ()
	{
		// Both references are set together in OnInitialized.
		return m_Controller != null && m_AppleExtensions != null;
	}

	public string GetItemPrice (string itemId)
	{
		string price = "n/a";
		for (int i = 0; retrievedItems != null && i < retrievedItems.Length; i++) {
			if (itemId.Equals (retrievedItems [i].definition.id)) {
				// Gives, for example, "USD 0.99". Unknown ids or an uninitialized store give
				// "n/a".
				price = retrievedItems [i].metadata.isoCurrencyCode + " " + retrievedItems [i].metadata.localizedPrice;
				break;
			}
		}
		return price; 
	}

	//============ STORE LISTENER
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.

		// Overall Purchasing system, configured with products for this application.
		m_Controller = controller;

		// Store specific subsystem, for accessing device-specific store features.
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions> ();

		retrievedItems = m_Controller.products.all;//Retrieved Items

		//====== notify onInitialization is done
		if (onStoreInitialized != null) {
			onStoreInitialized ();
		}

		m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

		// Reads the first product's currency code, so the product list must not be empty.
		GameController.instance.IapManager.getLocalCurrencyConversion(retrievedItems[0].metadata.isoCurrencyCode);
	}

	public void OnInitializeFailed (InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log ("Billing failed to initialize!");

		switch (error) {
		case InitializationFailureReason.AppNotKnown:
			Debug.LogError ("Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			// Ask the user if billing is disabled in device settings.
			Debug.Log ("Billing disabled! Ask the user if billing is disabled in device settings.");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			// Developer configuration error; check product metadata.
			Debug.Log ("No products available for purchase! Developer configuration error; check product metadata.");
			break;
		default:
			Debug.Log ("Store Initialization Failure. Error : " + error);
			break;

		}
	}

	public ProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		Debug.Log ("Purchase OK: " + e.purchasedProduct.definition.id + "store Id " + e.purchasedProduct.definition.storeSpecificId);
		Debug.Log ("Receipt: " + e.purchasedProduct.receipt);

		// Cleared before validation, so a rejected receipt does not block later purchases.
		m_PurchaseInProgress = false; //True if the purchase is completed or Failed

		// Validate the receipt
		bool validPurchase = true; // Presume valid for platforms with no R.V.

		// A receipt that fails validation throws IAPSecurityException and grants nothing.
		CrossPlatformValidator validator = new CrossPlatformValidator (GooglePlayTangle.Data (),
			                                   AppleTangle.Data (), Application.bundleIdentifier);
		try {

			// On Google Play, result has a single product ID.
			// On Apple stores, receipts contain multiple products.
			IPurchaseReceipt[] results = validator.Validate (e.purchasedProduct.receipt);

			Debug.Log ("Receipt is valid. Contents:");
			foreach (IPurchaseReceipt result in results) {
				Debug.Log (result.productID);
				Debug.Log (result.purchaseDate);
				Debug.Log (result.transactionID);

			}			
		} catch (IAPSecurityException) {
			Debug.Log ("Invalid receipt, not unlocking content");
			validPurchase = false;
		}

		// Exceptions while granting are caught so that Complete is still returned. The store then
		// treats the transaction as finished and does not deliver it again.
		try {

			if (validPurchase) {

				processAfterPurchaseMade (e.purchasedProduct.definition.storeSpecificId, e);

			}
						
		} catch (Exception ex) {
			Debug.Log ("Any sort of exception that happens while purchasing ten send PurchaseProcessingResult.Complete" + ex.Message);
		}

		Debug.Log ("################# PurchaseProcessingResult.Complete");
		return ProcessingResult.Complete;
	}
	static Dictionary<string, int> sk;

	private void processAfterPurchaseMade(string productId, PurchaseEventArgs e) //string productId
	{
		// Switches on storeSpecificId, not on the product id. Unknown ids only log an error, but
		// they still add the charity share below.
		switch(productId)
		{
		case "com.lanmetia.boopthesnoot.star1":
			
			PlayerProfile.Currency += 50;
			
			break;
		case "com.lanmetia.boopthesnoot.star2":
			
			PlayerProfile.Currency += 200;
			
			break;
		case "com.lanmetia.boopthesnoot.star3":
			
			PlayerProfile.Currency += 500;
			
			break;
		case "com.lanmetia.boopthesnoot.star4":
			
			PlayerProfile.Currency += 1500;
			
			break;
			//Remove Ads
		case "com.lanmetia.boopthesnoot.removeads":

			PlayerProfile.RemoveAds = true;

			Heyzap.HZBannerAd.Hide ();

			break;
		case "com.lanmetia.boopthesnoot.teamboop":
			
			// A single purchase grants ad removal, 0.7 contribution, the charity character and 100
			// stars.
			PlayerProfile.RemoveAds = true; 

			Heyzap.HZBannerAd.Hide ();

			PlayerProfile.MoneyContribution += 0.7f;

			//Inventory

			SaveLoad.Inventory.IsCharityCharacterGranted = true;

			PlayerProfile.Currency += 100; //100 Stars

			break;			
		case "com.lanmetia.boopthesnoot.star5":
			
			PlayerProfile.Currency += 5000;
			
			break;		
			
		default:
			Debug.LogError("Handle purchase : " + productId);
			break;			
		}


		// Example: a localized price of 4.99 with conversionValue 1.0 gives a charity share of
		// 3.493 and a user share of 0.6986 added to MoneyContribution.
		var price = (float)e.purchasedProduct.metadata.localizedPrice * GameController.instance.IapManager.conversionValue;
		Debug.Log ("Price of the Purchase Product is " + price);
		// % to Charity
		var charityContribution = 0.7f * price;

		// Remaining % to User (The Left Over 20% )
		var userContribution = 0.2f * charityContribution;

		PlayerProfile.MoneyContribution += userContribution;

		// Reaching 1 grants the charity character. The flag is only ever set here, never cleared.
		if (PlayerProfile.MoneyContribution >= 1f) {

			// Characters granted

			SaveLoad.Inventory.IsCharityCharacterGranted = true;

		}

		GameController.instance.UI.UpdateCurrency ();

		// Guards the analytics value against a null id.
		string purchasedItem = productId != null ? productId : "N/A";


		GameController.instance.LogEvent ("In-App-Purchase Made", 
			new Dictionary<string,string>{{ "Purchased Item", purchasedItem}});
	}

	public void OnPurchaseFailed (Product item, PurchaseFailureReason reason)
	{
		Debug.Log ("Purchase failed: " + item.definition.id);
		Debug.Log (reason);

		m_PurchaseInProgress = false; //true if Pruchase is done or failed
	}

	//======= RESTORE PURCHASE
	//restore old purchased items and update storeinventory in iOS
	//We are Not Using restore for Android since it is automatic
	public void RestorePurchases ()
	{
		if (!isStoreInitialized ()) {
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// Restore runs only on Apple platforms. Elsewhere the call only logs.
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log ("RestorePurchases started ...");
			m_AppleExtensions.RestoreTransactions (this.OnTransactionsRestored);
		} else {
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	private void OnDeferred (Product item)
	{
		Debug.Log ("Purchase deferred: " + item.definition.id);
	}

	private void OnTransactionsRestored (bool success)
	{
		Debug.Log ("Transactions restored.");
	}

}
