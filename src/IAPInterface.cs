/// <summary>
/// A platform store as IAPManager uses it.
/// </summary>
public interface IAPInterface
{
	event OnIAPStoreInitialized onStoreInitialized;

	void MakePurchase(string id);

	bool isStoreInitialized();

	string GetItemPrice(string id);

	void RestorePurchases();
}
