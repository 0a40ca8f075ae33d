using DG.Tweening;
using UnityEngine;

/// <summary>
/// A widget that slides between its place (its localPosition at Awake) and a spot just off one side of the screen.
/// </summary>
public class KeepSideWidget : MonoBehaviour
{
	public delegate void EventKeepSideWidget(KeepSideWidget sender);

	// Side it leaves by until PlaceToSide picks one.
	public UIAnchor.Side side = UIAnchor.Side.Right;

	Vector3 mInPos;

	void Awake()
	{
		mInPos = transform.localPosition;
	}

	public void PlaceToSide(UIAnchor.Side side, bool animate)
	{
		this.side = side;
		if (animate)
		{
			MoveOut(0.3f, Ease.InOutSine, null, 0f);
		}
		else
		{
			DOTween.Kill(this);
			transform.localPosition = OutPos();
		}
	}

	public void MoveIn(float duration, Ease ease, EventKeepSideWidget callback, float delay)
	{
		Move(mInPos, duration, ease, callback, delay);
	}

	public void MoveOut(float duration, Ease ease, EventKeepSideWidget callback, float delay)
	{
		Move(OutPos(), duration, ease, callback, delay);
	}

	void Move(Vector3 to, float duration, Ease ease, EventKeepSideWidget callback, float delay)
	{
		DOTween.Kill(this);
		transform.DOLocalMove(to, duration).SetEase(ease).SetDelay(delay).SetId(this).OnComplete(() =>
		{
			if (callback != null)
			{
				callback(this);
			}
		});
	}

	// The place shifted by one screen width or height towards side: whatever fits on screen in place is then fully off it.
	Vector3 OutPos()
	{
		Camera cam = UICamera.mainCamera ? UICamera.mainCamera : Camera.main;
		Transform parent = transform.parent;
		if (!cam)
		{
			return mInPos;
		}
		Vector3 screen = cam.WorldToScreenPoint(parent ? parent.TransformPoint(mInPos) : mInPos);
		switch (side)
		{
			case UIAnchor.Side.Top: screen.y += Screen.height; break;
			case UIAnchor.Side.Bottom: screen.y -= Screen.height; break;
			case UIAnchor.Side.Left: screen.x -= Screen.width; break;
			default: screen.x += Screen.width; break;
		}
		Vector3 world = cam.ScreenToWorldPoint(screen);
		return parent ? parent.InverseTransformPoint(world) : world;
	}
}
