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
	/// ScrollBase reads the row of every generated item, also for keys the table lacks (prefixes it
	/// has no name for give keys like "01"): those items are free, so they get an unlocked row.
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
