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
		HeartTipDialog.Show<HeartInfoDialog>().scene = scene;
	}

	void OnClick()
	{
		Common.PlaySoundEffect("Common:close");
		gameObject.SetActive(false);
		if (scene)
			scene.GotoScene("Main", "LoadingScene");
	}
}
