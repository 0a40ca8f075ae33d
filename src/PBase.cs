using UnityEngine;

/// <summary>
/// Base of a page's scene controller: the current page and its scene-level input switch.
/// </summary>
public class PBase : MonoBehaviour
{
	public static PBase Instance { get; private set; }

	protected virtual void Awake()
	{
		Instance = this;
	}

	protected virtual void OnDestroy()
	{
		if (ReferenceEquals(Instance, this))
		{
			Instance = null;
		}
	}

	/// <summary>
	/// NGUI only dispatches touches through enabled UICameras, so switching them blocks or frees the scene's input.
	/// </summary>
	public void SetSceneTouchEnable(bool enable)
	{
		foreach (UICamera uiCamera in FindObjectsOfType<UICamera>())
		{
			uiCamera.enabled = enable;
		}
	}
}
