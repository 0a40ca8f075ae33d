using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Dress-up role base: finds its part objects (children named after E_DressUpType) and saves/loads
/// the outfit, i.e. the active child (chosen item) of each part, as "Part=item" lines.
/// </summary>
public class PrincessRole : MonoBehaviour
{
	public enum E_DressUpType
	{
		Hair,
		Dress,
		Shoes,
		Eyelash
	}

	protected Dictionary<E_DressUpType, GameObject> mLocationMaterialsObject = new Dictionary<E_DressUpType, GameObject>();

	protected void Awake()
	{
		SuperAwake();
	}

	protected void Start()
	{
		SuperStart();
	}

	protected void OnDestroy()
	{
		SuperDestroy();
	}

	protected virtual void SuperAwake()
	{
		mLocationMaterialsObject.Clear();
		foreach (E_DressUpType type in System.Enum.GetValues(typeof(E_DressUpType)))
		{
			GameObject part = WJUtils.FindGameObjectByNameInAllChildren(gameObject, type.ToString());
			if (part)
			{
				mLocationMaterialsObject[type] = part;
			}
		}
	}

	protected virtual void SuperStart()
	{
	}

	protected virtual void SuperDestroy()
	{
	}

	/// <summary>
	/// Puts a T on go, replacing another PrincessRole there (roleKey is not kept).
	/// </summary>
	public static T Replace<T>(string roleKey, GameObject go) where T : PrincessRole
	{
		PrincessRole old = go.GetComponent<PrincessRole>();
		T role = old as T;
		if (!role)
		{
			if (old)
			{
				DestroyImmediate(old);
			}
			role = go.AddComponent<T>();
		}
		return role;
	}

	/// <summary>
	/// No file keeps the current outfit.
	/// </summary>
	public void LoadRolePList(string path)
	{
		if (!File.Exists(path))
		{
			return;
		}
		foreach (string line in File.ReadAllLines(path))
		{
			string[] kv = line.Split('=');
			E_DressUpType type;
			GameObject part;
			if (kv.Length == 2 && System.Enum.TryParse(kv[0], out type) && mLocationMaterialsObject.TryGetValue(type, out part))
			{
				foreach (Transform item in part.transform)
				{
					item.gameObject.SetActive(item.name == kv[1]);
				}
			}
		}
	}

	public void SaveRolePList(string path)
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<E_DressUpType, GameObject> kv in mLocationMaterialsObject)
		{
			foreach (Transform item in kv.Value.transform)
			{
				if (item.gameObject.activeSelf)
				{
					lines.Add(kv.Key + "=" + item.name);
					break;
				}
			}
		}
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllLines(path, lines);
	}
}
