using System.Collections.Generic;

/// <summary>
/// Scroll item table row (Resources/Data/ScrollItemTemplate.txt), key like "Carpet_01": whether the
/// item is locked and whether a reward video may unlock it.
/// </summary>
public class ScrollItemTemplate
{
	public string key = string.Empty;
	public bool IsLocked;
	public bool CanGetFree;

	private static Dictionary<string, ScrollItemTemplate> sRows;

	/// <summary>
	/// The table lists only the locked items: any other key (also keys like "01" that ScrollBase makes
	/// for prefixes it has no name for) is a free item and gets an unlocked row.
	/// </summary>
	public static ScrollItemTemplate Tem(string key)
	{
		if (sRows == null)
		{
			sRows = new Dictionary<string, ScrollItemTemplate>();
			foreach (string[] f in GameUtils.LoadTable("Data/ScrollItemTemplate"))
			{
				if (f.Length >= 3)
				{
					sRows[f[0]] = new ScrollItemTemplate { key = f[0], IsLocked = f[1] == "1", CanGetFree = f[2] == "1" };
				}
			}
		}
		ScrollItemTemplate row;
		return sRows.TryGetValue(key, out row) ? row : new ScrollItemTemplate { key = key };
	}
}
