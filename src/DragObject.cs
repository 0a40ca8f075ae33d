using DG.Tweening;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Turns the NGUI touch messages of its collider into drag events; handlers return bool:
/// an OnTouchEnd handler returning true keeps the object where it was dropped, else it goes back and OnGoBack is raised.
/// </summary>
public class DragObject : MonoBehaviour
{
	public delegate bool EventClick(DragObject sender);
	public delegate bool EventTouchBegin(DragObject sender);
	public delegate bool EventTouchEnd(DragObject sender);
	public delegate bool EventMoveBegin(DragObject sender);
	public delegate bool EventMoving(DragObject sender, Vector2 delta);
	public delegate bool EventMoveEnd(DragObject sender);
	public delegate bool EventGoBack(DragObject sender);

	public event EventClick OnClick;
	public event EventTouchBegin OnTouchBegin;
	public event EventTouchEnd OnTouchEnd;
	public event EventMoveBegin OnMoveBegin;
	public event EventMoving OnMoving;
	public event EventMoveEnd OnMoveEnd;
	public event EventGoBack OnGoBack;

	public bool CanDragMove { get { return mCanDragMove; } set { mCanDragMove = value; } }
	public bool IsSmoothMove { get; set; }
	public bool NoTouchEffect { get; set; }
	public int TouchIncreaseZorder { get { return mTouchIncreaseZorder; } set { mTouchIncreaseZorder = value; } }
	public int Tag { get; set; }
	public float EffectDuration { get { return mEffectDuration; } }
	public Vector3 StartScale { get; private set; }
	public Quaternion StartRotation { get; private set; }
	// Touch effect while pressed: scaled by mScaleBy, rotated and shifted (local units) by these.
	public Vector3 TouchEffectRotationBy = new Vector3(0f, 0f, 10f);
	public Vector3 TouchEffectPositionBy = Vector3.zero;

	bool mCanDragMove = true;
	int mTouchIncreaseZorder = 10;
	float mScaleBy = 1.2f;
	float mEffectDuration = 0.2f;
	float mSmoothSpeed = 15f;
	float mBackDuration = 0.3f;
	bool mPressed, mMoved, mFollow, mIgnore;
	Vector3 mTarget, mStartWorld;

	// Ignore the rest of the current touch (no more moves, no touch end, no go back).
	public void RemoveEventFocus()
	{
		mIgnore = true;
		mFollow = false;
	}

	// Puts the object at localPos (in its parent) at once; a smooth move goes on from there.
	public void SetRealPos(Vector3 localPos)
	{
		transform.localPosition = localPos;
		mTarget = transform.position;
	}

	// The camera that renders the object: the NGUI camera for objects under the UI root, else Camera.main.
	Camera RenderCamera()
	{
		Camera ui = UICamera.mainCamera;
		return ui && transform.root == ui.transform.root ? ui : Camera.main;
	}

	void OnPress(bool pressed)
	{
		if (pressed)
		{
			TouchBegin();
		}
		else if (mPressed)
		{
			TouchEnd();
		}
	}

	void TouchBegin()
	{
		DOTween.Kill(this);
		mPressed = true;
		mMoved = mFollow = mIgnore = false;
		mStartWorld = mTarget = transform.position;
		StartScale = transform.localScale;
		StartRotation = transform.localRotation;
		if (OnTouchBegin != null)
		{
			OnTouchBegin(this);
		}
		if (mIgnore || !this)
		{
			return;
		}
		if (!NoTouchEffect)
		{
			HOTween.Kill(transform);
			HOTween.To(transform, mEffectDuration, "localScale", StartScale * mScaleBy);
			HOTween.To(transform, mEffectDuration, "localRotation", StartRotation * Quaternion.Euler(TouchEffectRotationBy));
			if (TouchEffectPositionBy != Vector3.zero)
			{
				Transform parent = transform.parent;
				Vector3 local = transform.localPosition + TouchEffectPositionBy;
				mTarget = parent ? parent.TransformPoint(local) : local;
				mFollow = true;
			}
		}
		if (TouchIncreaseZorder != 0)
		{
			GameUtils.IncreaseZOrder(gameObject, TouchIncreaseZorder, true);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (!mPressed || mIgnore)
		{
			return;
		}
		if (!mMoved)
		{
			mMoved = true;
			if (OnMoveBegin != null)
			{
				OnMoveBegin(this);
			}
			if (mIgnore || !this)
			{
				return;
			}
		}
		if (CanDragMove)
		{
			Camera cam = RenderCamera();
			if (cam)
			{
				Vector3 screen = cam.WorldToScreenPoint(mTarget);
				screen.x += delta.x;
				screen.y += delta.y;
				mTarget = cam.ScreenToWorldPoint(screen);
				mFollow = true;
				if (!IsSmoothMove)
				{
					transform.position = mTarget;
				}
			}
		}
		if (OnMoving != null)
		{
			OnMoving(this, delta);
		}
	}

	void Update()
	{
		if (mPressed && mFollow && IsSmoothMove)
		{
			transform.position = Vector3.Lerp(transform.position, mTarget, Mathf.Clamp(Time.deltaTime * mSmoothSpeed, 0f, 1f));
		}
	}

	void TouchEnd()
	{
		mPressed = false;
		if (mIgnore)
		{
			return;
		}
		if (mFollow)
		{
			transform.position = mTarget;
			mFollow = false;
		}
		if (mMoved && OnMoveEnd != null)
		{
			OnMoveEnd(this);
		}
		bool accepted = false;
		if (OnTouchEnd != null)
		{
			foreach (EventTouchEnd handler in OnTouchEnd.GetInvocationList())
			{
				accepted |= handler(this);
			}
		}
		if (!mMoved && !mIgnore && this && OnClick != null)
		{
			OnClick(this);
		}
		if (!accepted && !mIgnore && this)
		{
			GoBack();
		}
	}

	// Returns to where the touch began, undoing the touch effects and the depth raise; OnGoBack is raised
	// first, so an object that a handler re-parents goes back within its new parent.
	void GoBack()
	{
		if (OnGoBack != null)
		{
			OnGoBack(this);
		}
		Transform parent = transform.parent;
		transform.DOLocalMove(parent ? parent.InverseTransformPoint(mStartWorld) : mStartWorld, mBackDuration).SetId(this);
		if (!NoTouchEffect)
		{
			HOTween.Kill(transform);
			HOTween.To(transform, mEffectDuration, "localScale", StartScale);
			HOTween.To(transform, mEffectDuration, "localRotation", StartRotation);
		}
		if (TouchIncreaseZorder != 0)
		{
			GameUtils.IncreaseZOrder(gameObject, TouchIncreaseZorder, false);
		}
	}
}
