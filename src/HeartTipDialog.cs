using UnityEngine;

// Tip that a reward heart was earned: the scene's "HeartTipDialog" under "UI Root" (or a plain one made
// there), shown over the page; a tap closes it.
public class HeartTipDialog : MonoBehaviour
{
	public static void ShowDialog(PMiniGame scene)
	{
		GameObject root = GameObject.Find("UI Root");
		GameObject go = root ? WJUtils.FindGameObjectByNameInAllChildren(root, "HeartTipDialog") : null;
		if (!go)
		{
			go = root ? NGUITools.AddChild(root) : new GameObject();
			go.name = "HeartTipDialog";
			go.AddComponent<BoxCollider>().size = new Vector3(4000f, 4000f, 1f);
		}
		if (!go.GetComponent<HeartTipDialog>())
		{
			go.AddComponent<HeartTipDialog>();
		}
		go.SetActive(true);
		Common.PlaySoundEffect("Common:popup");
	}

	void OnClick()
	{
		Common.PlaySoundEffect("Common:close");
		gameObject.SetActive(false);
	}
}
