/// <summary>
/// Called once the store has its products and prices.
/// </summary>
public delegate void OnIAPStoreInitialized();
