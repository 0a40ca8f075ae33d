using UnityEngine;

/// <summary>
/// Scroll list whose items toggle pressed icons; builds its items from the atlas on start when it has
/// an atlas, a prefab and a prefix.
/// </summary>
public class CustomScroll : ScrollBase
{
	public new void Start()
	{
		base.Start();
		if (atlas && itemPrefab && !string.IsNullOrEmpty(prefix))
		{
			GenerateItems();
		}
	}

	/// <summary>
	/// Sets (press) or clears the pressed icon of every item.
	/// </summary>
	public void Load(string prefix, bool press)
	{
		foreach (GameObject go in itemList)
		{
			ILoadIcon item = go ? go.GetComponent<ScrollItemBase>() as ILoadIcon : null;
			if (item != null)
			{
				item.Load(prefix, press);
			}
		}
	}
}
