/*
 * Slides a tray of drag tools on and off screen with DOTween and re-raises each tool's drag events
 * as the tray's own, so callers subscribe in one place. Init keeps the scene-placed local position
 * as the on-screen spot and at once moves the tray outOffset away from it; with the default
 * offset, a tray placed at (0, 0) starts at (0, -400) and MoveIn brings it back. Init runs once,
 * from Awake or from the first public call that needs it. Each move kills the tray's running move
 * first, so only the latest callback fires.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A tray of drag tools (the DragObjects among its children): slides between where the scene placed it
/// (on screen) and that place + outOffset (off screen, where it starts); forwards its tools' drag events.
/// </summary>
public class TrayContainer : MonoBehaviour
{
	public Vector3 outOffset = new Vector3(0f, -400f, 0f);
	public float moveDuration = 0.5f;
	public GameObject fingerTip;
	public bool mIsFinish = false;

	public event DragObject.EventTouchBegin OnTouchBegin;
	public event DragObject.EventMoving OnMoving;
	public event DragObject.EventTouchEnd OnTouchEnd;
	public event DragObject.EventGoBack OnGoBack;

	private bool mInited = false;
	private Vector3 mInPos;
	private DragObject[] mTools;

	void Awake()
	{
		Init();
	}

	private void Init()
	{
		if (mInited) return;
		mInited = true;
		mInPos = transform.localPosition;
		transform.localPosition = mInPos + outOffset;
		if (fingerTip == null) fingerTip = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "FingerTip");
		SetFingerTipEnable(false);
		// Inactive children are included, so tools hidden now still forward their events once
		// shown.
		mTools = GetComponentsInChildren<DragObject>(true);
		foreach (DragObject tool in mTools)
		{
			// A forwarder returns false when nobody listens on the tray, else the listener's
			// answer back to the tool.
			tool.OnTouchBegin += delegate (DragObject sender) { return OnTouchBegin != null && OnTouchBegin(sender); };
			tool.OnMoving += delegate (DragObject sender, Vector2 delta) { return OnMoving != null && OnMoving(sender, delta); };
			tool.OnTouchEnd += delegate (DragObject sender) { return OnTouchEnd != null && OnTouchEnd(sender); };
			tool.OnGoBack += delegate (DragObject sender) { return OnGoBack != null && OnGoBack(sender); };
		}
	}

	public void MoveIn(ED_Void callback, float delay)
	{
		Move(mInPos, callback, delay);
	}

	public void MoveOut(ED_Void callback, float delay)
	{
		SetFingerTipEnable(false);
		Move(mInPos + outOffset, callback, delay);
	}

	private void Move(Vector3 to, ED_Void callback, float delay)
	{
		Init();
		// The tray is activated for either direction, so after MoveOut it stays active, only off
		// screen.
		gameObject.SetActive(true);
		DOTween.Kill(transform);
		transform.DOLocalMove(to, moveDuration).SetDelay(delay).SetId(transform).OnComplete(delegate ()
		{
			if (callback != null) callback();
		});
	}

	public void SetFingerTipEnable(bool enable)
	{
		if (fingerTip != null) fingerTip.SetActive(enable);
	}

	public void SetColliderEnable(bool enable)
	{
		Init();
		foreach (DragObject tool in mTools)
		{
			// Destroyed tools and tools without a Collider are skipped.
			Collider collider = tool != null ? tool.GetComponent<Collider>() : null;
			if (collider != null) collider.enabled = enable;
		}
	}
}
