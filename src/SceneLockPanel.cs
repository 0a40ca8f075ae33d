using UnityEngine;

/// <summary>
/// Locked-scene prompt (buy or watch a video): the scene's own "SceneLockPanel" under UI Root is shown.
/// </summary>
public static class SceneLockPanel
{
	public static void Popup(string sceneKey)
	{
		GameObject panel = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "SceneLockPanel");
		if (panel)
		{
			panel.SetActive(true);
			Common.PlaySoundEffect("Common:popup");
		}
	}
}
