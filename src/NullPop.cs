using DG.Tweening;
using UnityEngine;

/// <summary>
/// Popup base: Show pops it in, Hide scales it out, deactivates it and calls back.
/// A plain NullPop is the note of the GameUtils event "ShowNullPop" (e.g. the dance bar is full):
/// it listens for it, starts hidden, and pops up for 2 s each time.
/// </summary>
public class NullPop : MonoBehaviour
{
	void Awake()
	{
		if (GetType() == typeof(NullPop))
		{
			GameUtils.Instance.addEvent("ShowNullPop", ShowNote);
			gameObject.SetActive(false);
		}
		SuperAwake();
	}

	protected virtual void SuperAwake()
	{
	}

	void ShowNote()
	{
		if (!gameObject.activeSelf)
		{
			Show();
			Schedule.scheduleOnce(gameObject, (float dt) => Hide(null, true), 2f);
		}
	}

	public void Show()
	{
		DOTween.Kill(this);
		gameObject.SetActive(true);
		transform.localScale = Vector3.zero;
		transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetId(this);
	}

	public void Hide(ED_Void callback, bool animate)
	{
		DOTween.Kill(this);
		if (animate && gameObject.activeSelf)
		{
			transform.DOScale(0f, 0.3f).SetEase(Ease.InBack).SetId(this).OnComplete(() => Hidden(callback));
		}
		else
		{
			Hidden(callback);
		}
	}

	void Hidden(ED_Void callback)
	{
		gameObject.SetActive(false);
		transform.localScale = Vector3.one;
		if (callback != null)
		{
			callback();
		}
	}
}
