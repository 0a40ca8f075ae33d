using UnityEngine;

/// <summary>
/// Dialog saying 3 collected hearts are needed: the scene's "HeartInfoDialog" under "UI Root" (or a
/// plain one made there). A tap closes it and goes back home.
/// </summary>
public class HeartInfoDialog : MonoBehaviour
{
	PMiniGame scene;

	public static void ShowDialog(PMiniGame scene)
	{
		GameObject root = GameObject.Find("UI Root");
		GameObject go = root ? WJUtils.FindGameObjectByNameInAllChildren(root, "HeartInfoDialog") : null;
		if (!go)
		{
			go = root ? NGUITools.AddChild(root) : new GameObject("HeartInfoDialog");
			go.name = "HeartInfoDialog";
			go.AddComponent<BoxCollider>().size = new Vector3(4000f, 4000f, 1f);
		}
		HeartInfoDialog dialog = go.GetComponent<HeartInfoDialog>();
		if (!dialog)
			dialog = go.AddComponent<HeartInfoDialog>();
		dialog.scene = scene;
		go.SetActive(true);
		Common.PlaySoundEffect("Common:popup");
	}

	void OnClick()
	{
		Common.PlaySoundEffect("Common:close");
		gameObject.SetActive(false);
		if (scene)
			scene.GotoScene("Main", "LoadingScene");
	}
}
