/// <summary>
/// In-app store: the product page itself belongs to the framework's native store.
/// </summary>
public static class Store
{
	// Names double as StoreTemplate keys.
	public enum StoreType
	{
		Date,
	}

	/// <summary>
	/// Asks the native store to show the product of this type; a purchase comes back through WJUtils.OnInAppPurchased.
	/// </summary>
	public static void ShowMiniStore(StoreType type)
	{
		WJUtils.Requests.Add("Store:" + type);
	}
}
