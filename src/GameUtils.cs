using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Shared helpers (asserts, touch raycast, NGUI re-parenting and depth, XML files, data tables) and the game's string-keyed event bus.
/// </summary>
public class GameUtils : PrefabSingleton<GameUtils>
{
	Dictionary<string, List<ED_Void>> mEvents = new Dictionary<string, List<ED_Void>>();

	// Several callbacks may listen to one name; there is no removal.
	public void addEvent(string eventName, ED_Void callback)
	{
		List<ED_Void> list;
		if (!mEvents.TryGetValue(eventName, out list))
		{
			mEvents[eventName] = list = new List<ED_Void>();
		}
		list.Add(callback);
	}

	// A callback whose owner (a scene script) was destroyed is dropped instead of called.
	public void invokEvent(string eventName)
	{
		List<ED_Void> list;
		if (!mEvents.TryGetValue(eventName, out list))
		{
			return;
		}
		foreach (ED_Void callback in list.ToArray())
		{
			Object owner = callback.Target as Object;
			if (callback.Target is Object && !owner)
			{
				list.Remove(callback);
				continue;
			}
			callback();
		}
	}

	// Logs the message when condition fails (a warning when warnOnly) and returns condition.
	public static bool ASSERT(bool condition, string message, bool warnOnly = false)
	{
		if (!condition)
		{
			if (warnOnly)
			{
				Debug.LogWarning(message);
			}
			else
			{
				Debug.LogError(message);
			}
		}
		return condition;
	}

	// Casts a ray at the current NGUI touch through the NGUI camera (Camera.main when there is none), whatever
	// layerName the caller passes ("NGUI" or empty for the same bar slots); true when the object named objName
	// is hit anywhere along the ray (every caller passes all = true).
	public static bool raycastHit(string objName, bool all, out RaycastHit hit, string layerName, float distance)
	{
		hit = new RaycastHit();
		Camera cam = UICamera.mainCamera ? UICamera.mainCamera : Camera.main;
		if (!cam || UICamera.currentTouch == null)
		{
			return false;
		}
		foreach (RaycastHit h in Physics.RaycastAll(cam.ScreenPointToRay(UICamera.currentTouch.pos), distance))
		{
			if (h.collider.name == objName)
			{
				hit = h;
				return true;
			}
		}
		return false;
	}

	public static bool floatEquals(float a, float b)
	{
		return Mathf.Abs(a - b) < 0.0001f;
	}

	public static void Swap<T>(ref T a, ref T b)
	{
		T t = a;
		a = b;
		b = t;
	}

	// Random chance gate: true about every other call.
	public static bool Hit()
	{
		return Random.Range(0, 2) == 0;
	}

	// Moves child under parent (keeping its place on screen when keepWorldPos) and gives its widgets depth from depth up.
	public static void AddChildToAnotherParent(GameObject child, GameObject parent, bool keepWorldPos, int depth)
	{
		Reparent(child.transform, parent.transform, keepWorldPos);
		UIWidget root = child.GetComponent<UIWidget>();
		int delta = depth - (root ? root.depth : 0);
		foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
		{
			w.depth += delta;
		}
	}

	// Moves the widget under parent, keeping its place on screen and its depth.
	public static void ChangeWidget(GameObject parent, UISprite widget)
	{
		Reparent(widget.transform, parent.transform, true);
	}

	static void Reparent(Transform child, Transform parent, bool keepWorldPos)
	{
		Vector3 world = child.position;
		Vector3 local = child.localPosition;
		child.parent = parent;
		child.localPosition = keepWorldPos ? parent.InverseTransformPoint(world) : local;
	}

	// A copy of the sprite's GameObject, without its DragObject (the callers give it their own), under parent:
	// at parent's origin unrotated (atOrigin, like NGUITools.AddChild; a list item refilling its dragged-out icon),
	// else at the sprite's local position.
	public static UISprite CloneSprite(UISprite sprite, GameObject parent, bool atOrigin, bool keepName)
	{
		GameObject copy = (GameObject)Object.Instantiate(sprite.gameObject);
		DragObject drag = copy.GetComponent<DragObject>();
		if (drag)
		{
			Object.DestroyImmediate(drag);
		}
		if (keepName)
		{
			copy.name = sprite.gameObject.name;
		}
		copy.transform.rotation = sprite.transform.rotation;
		copy.transform.parent = parent.transform;
		copy.transform.localPosition = atOrigin ? Vector3.zero : sprite.transform.localPosition;
		if (atOrigin)
		{
			copy.transform.localRotation = Quaternion.identity;
		}
		copy.transform.localScale = sprite.transform.localScale;
		return copy.GetComponent<UISprite>();
	}

	// Raises (increase) or lowers the NGUI depth of every widget of go by zorder.
	public static void IncreaseZOrder(GameObject go, int zorder, bool increase)
	{
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
		{
			w.depth += increase ? zorder : -zorder;
		}
	}

	public static void SaveToXml(string filePath, object obj)
	{
		string dir = Path.GetDirectoryName(filePath);
		if (!string.IsNullOrEmpty(dir))
		{
			Directory.CreateDirectory(dir);
		}
		using (StreamWriter writer = new StreamWriter(filePath))
		{
			new XmlSerializer(obj.GetType()).Serialize(writer, obj);
		}
	}

	// null when the file is missing or unreadable.
	public static object LoadFromXml(string filePath, System.Type type)
	{
		if (!File.Exists(filePath))
		{
			return null;
		}
		try
		{
			using (StreamReader reader = new StreamReader(filePath))
			{
				return new XmlSerializer(type).Deserialize(reader);
			}
		}
		catch (System.Exception e)
		{
			Debug.LogWarning("LoadFromXml " + filePath + ": " + e.Message);
			return null;
		}
	}

	// Rows of a tab-separated data table under Resources (the first line is its header), each cut into its fields.
	public static List<string[]> LoadTable(string path)
	{
		List<string[]> rows = new List<string[]>();
		string[] lines = Resources.Load<TextAsset>(path).text.Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			rows.Add(lines[i].TrimEnd('\r').Split('\t'));
		}
		return rows;
	}
}
