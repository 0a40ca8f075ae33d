// Stand-in for the maker's framework (not the real one): its native store shows nothing; it records the request, and nothing is bought.
public static class Store
{
	// Names double as StoreTemplate keys.
	public enum StoreType
	{
		Date,
	}

	// Asks the native store to show the product of this type; a purchase would come back through WJUtils.OnInAppPurchased.
	public static void ShowMiniStore(StoreType type)
	{
		WJUtils.Requests.Add("Store:" + type);
	}
}
