using UnityEngine;

/// <summary>
/// One choice of a DampBox (slot index 0..2); the UICamera's OnClick on its collider is passed to the box.
/// </summary>
public class BoxItem : MonoBehaviour
{
	public int index;
	[HideInInspector]
	public DampBox box;

	void OnClick()
	{
		if (box)
			box.OnItemClick(this);
	}
}
