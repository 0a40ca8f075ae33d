using UnityEngine;

/// <summary>
/// Tip that a reward heart was earned, shown over the page; a tap closes it.
/// </summary>
public class HeartTipDialog : MonoBehaviour
{
	public static void ShowDialog(PMiniGame scene)
	{
		Show<HeartTipDialog>();
	}

	// Shows the scene's dialog named after T under "UI Root" (or a plain one made there) with its T.
	internal static T Show<T>() where T : MonoBehaviour
	{
		GameObject root = GameObject.Find("UI Root");
		GameObject go = root ? WJUtils.FindGameObjectByNameInAllChildren(root, typeof(T).Name) : null;
		if (!go)
		{
			go = root ? NGUITools.AddChild(root) : new GameObject();
			go.name = typeof(T).Name;
			go.AddComponent<BoxCollider>().size = new Vector3(4000f, 4000f, 1f);
		}
		T dialog = go.GetComponent<T>();
		if (!dialog)
			dialog = go.AddComponent<T>();
		go.SetActive(true);
		Common.PlaySoundEffect("Common:popup");
		return dialog;
	}

	void OnClick()
	{
		Common.PlaySoundEffect("Common:close");
		gameObject.SetActive(false);
	}
}
