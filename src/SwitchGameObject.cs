using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene singleton that swaps two objects by name: hides one, shows the other. Objects are looked up
/// in its list, then among its children (inactive ones too), then in the active scene.
/// </summary>
public class SwitchGameObject : MonoBehaviour
{
	public static SwitchGameObject Instance { get; private set; }

	public List<GameObject> objects = new List<GameObject>();

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void Switch(string from, string to)
	{
		Set(from, false);
		Set(to, true);
	}

	void Set(string name, bool active)
	{
		GameObject go = objects.Find(o => o && o.name == name);
		if (!go)
			go = WJUtils.FindGameObjectByNameInAllChildren(gameObject, name);
		if (!go)
			go = GameObject.Find(name);
		if (go)
			go.SetActive(active);
		else
			Debug.LogWarning("SwitchGameObject: not found " + name);
	}
}
