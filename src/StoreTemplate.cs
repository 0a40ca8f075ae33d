using System.Collections.Generic;

/// <summary>
/// In-app product table (Resources/Data/StoreTemplate.txt): key (Store.StoreType name or "GetAll") -> store product id.
/// </summary>
public class StoreTemplate
{
	public string IapId;

	private static Dictionary<string, StoreTemplate> sRows;

	/// <summary>
	/// Row of the key (several keys are joined with '_'); null when there is none.
	/// </summary>
	public static StoreTemplate Tem(params object[] keys)
	{
		if (sRows == null)
		{
			sRows = new Dictionary<string, StoreTemplate>();
			foreach (string[] f in GameUtils.LoadTable("Data/StoreTemplate"))
			{
				if (f.Length >= 2)
				{
					sRows[f[0]] = new StoreTemplate { IapId = f[1] };
				}
			}
		}
		StoreTemplate row;
		sRows.TryGetValue(string.Join("_", keys), out row);
		return row;
	}
}
