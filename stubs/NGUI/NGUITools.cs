// Stand-in for NGUI (not the real library): AddChild, widget colliders, buttons and event delegates.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent) { return AddChild(parent, null); }

	// Clones prefab (or makes an empty object) under parent with local position zero, scale one and parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject("GameObject");
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Sizes the box to the widget on its object, centred from the pivot (Pivot runs row by row from TopLeft).
	public static void UpdateWidgetCollider(BoxCollider box, bool considerInactive)
	{
		if (box == null || (!considerInactive && !box.gameObject.activeInHierarchy)) return;
		UIWidget w = box.GetComponent<UIWidget>();
		if (w == null) return;
		int p = (int)w.pivot;
		box.center = new Vector3((1 - p % 3) * w.width * 0.5f, (p / 3 - 1) * w.height * 0.5f, 0f);
		box.size = new Vector3(w.width, w.height, box.size.z);
	}
}

public class EventDelegate
{
	public delegate void Callback();
	Callback mCall;
	public EventDelegate(Callback call) { mCall = call; }
	public void Execute() { if (mCall != null) mCall(); }
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick() { if (enabled) foreach (EventDelegate d in onClick.ToArray()) d.Execute(); }
}
