/*
 * Represents one entry of a ScrollBase list, forwarding its icon's DragObject events to the
 * scroll's callbacks and holding them back while an active LockObject child is present. A drag
 * across the list pulls the icon out of the scroll; if OnItemMoving reported a collision when the
 * touch ends, the item gets a fresh icon clone that scales in.
 */
using UnityEngine;
using DG.Tweening;
using Holoville.HOTween;

public abstract class ScrollItemBase : MonoBehaviour {
	public UISprite icon;
	public ScrollBase scroll;
	public UIDragScrollView drag;
	public UIRect rootWidget;

	public int index;

	protected bool collided = false;
	protected bool hasMoved = false;

	#region 外部可调用函数
	public DragObject dragObj {
		get {
			return icon.GetComponent<DragObject> () ?? icon.gameObject.AddComponent<DragObject> ();
		}
	}

	public bool Enabled {
		get {
			return drag.enabled;
		}
		set {
			drag.enabled = value;
		}
	}

	public void Start () {
		if (!icon) {
			Debug.LogError ("No Icon");
		}
		if (!drag) {
			Debug.LogError ("No Drag");
		}
		if (!scroll) {
			Debug.LogError ("No Scroll");
		}
		if (!rootWidget) {
			Debug.LogError ("No Widget");
		}
		InitEvent (dragObj);
	}

	public UISprite CloneIcon (bool createEvent = false) {
		UISprite obj = GameUtils.CloneSprite (icon, this.gameObject, true, true);
		if (createEvent) {
			UIDragScrollView tempDrag = obj.gameObject.AddComponent<UIDragScrollView> ();

			tempDrag.scrollView = drag.scrollView;
			Destroy (drag);
			DragObject tempObj = obj.gameObject.AddComponent<DragObject> ();
			tempObj.IsSmoothMove = dragObj.IsSmoothMove;
			tempObj.CanDragMove = dragObj.CanDragMove;
			tempObj.TouchIncreaseZorder = dragObj.TouchIncreaseZorder;
			InitEvent (tempObj);
			GameUtils.ChangeWidget (this.gameObject, obj);

			obj.transform.localScale = new Vector3 (0.0f, 0.0f, 1.0f);
			obj.transform.DOScale (1.0f, 0.3f);
			icon = obj;
			drag = tempDrag;
		}

		return obj;
	}
	#endregion

	#region 内部虚函数
	protected void InitEvent (DragObject drag) {
		drag.OnClick += new DragObject.EventClick (OnClickItem);

		drag.OnTouchBegin += new DragObject.EventTouchBegin (OnTouchBegin);
		drag.OnTouchEnd += new DragObject.EventTouchEnd (OnTouchEnd);

		drag.OnMoveBegin += new DragObject.EventMoveBegin (OnMoveBegin);
		drag.OnMoving += new DragObject.EventMoving (OnMoving);
		drag.OnMoveEnd += new DragObject.EventMoveEnd (OnMoveEnd);
		drag.OnGoBack += new DragObject.EventGoBack (OnGoBack);
	}

	/// <summary>
	/// Pulls the icon out of the list only when the drag goes mostly across the scroll direction,
	/// within 10 units the other way, past dragOffset (negative for Right, positive for Left).
	/// </summary>
	protected void OpenMove (DragObject sender, Vector2 delta) {
		float dragOff = scroll.GetDragOffset ();
		if ((scroll.dir & ScrollBase.Direction.LeftRignt) != 0) {
			// Example: dragOffset 5 with dir Right gives dragOff -5, so delta (-8, 3) pulls out
			// and (-8, 12) does not.
			if ((dragOff < 0 ? delta.x < dragOff : delta.x > dragOff) && Mathf.Abs (delta.y) <= 10.0f) {
				GameUtils.ChangeWidget (this.rootWidget.gameObject, icon);
				scroll.Enabled = false;
				sender.CanDragMove = true;
			}
		} else if ((scroll.dir & ScrollBase.Direction.Bottom) != 0) {
			// For Bottom dragOff is negative, so pulling out needs a downward move past it with at
			// most 10 units sideways.
			if (delta.y < dragOff && Mathf.Abs (delta.x) <= 10.0f) {
				GameUtils.ChangeWidget (this.rootWidget.gameObject, icon);
				scroll.Enabled = false;
				sender.CanDragMove = true;
			}
		} else {
			////Top
		}
	}

	protected virtual bool OnClickItem (DragObject drag) {
		GameObject lockObject = WJUtils.FindGameObjectByName (gameObject, "LockObject");
		// A visible lock takes the click for its own Trigger and OnItemClick is not raised.
		if (lockObject != null && lockObject.activeSelf) {
			lockObject.GetComponent<LockObject> ().Trigger ();
			return false;
		}

		if (scroll.OnItemClick != null) {
			scroll.OnItemClick (this);
		}
		return false;
	}

	protected virtual bool OnTouchBegin (DragObject drag) {
		hasMoved = false;
		collided = false;
		GameObject lockObject = WJUtils.FindGameObjectByName (gameObject, "LockObject");
		if (lockObject != null && lockObject.activeSelf) {
			return false;
		}
		if (scroll.OnItemTouchBegin != null) {
			scroll.OnItemTouchBegin (this);
		}
		return false;
	}

	protected virtual bool OnTouchEnd (DragObject drag) {
		// A touch end counts as a tap only without movement; the lock check runs only when a
		// callback is set.
		if (!hasMoved) {
			if (scroll.OnItemTouchEnd != null) {
				GameObject lockObject = WJUtils.FindGameObjectByName (gameObject, "LockObject");
				if (lockObject != null && lockObject.activeSelf) {
					return false;
				}
				scroll.OnItemTouchEnd (this);
			}
		}
		if (collided) {
			// Non-smooth drags jump their HOTween tweens to the end first, then all are killed
			// before DOTween returns scale and rotation to the start values.
			if (!drag.IsSmoothMove)
				HOTween.Complete (drag.transform);
			HOTween.Kill (drag.transform);
			if (!drag.NoTouchEffect) {
				drag.transform.DOScale (drag.StartScale, drag.EffectDuration);
				drag.transform.DORotateQuaternion (drag.StartRotation, drag.EffectDuration);
			}
			CloneIcon (true);
		}
		return collided;
	}

	protected virtual bool OnMoveBegin (DragObject drag) {
		// Dragging stays off until OpenMove sees a pull across the list.
		drag.CanDragMove = false;
		if (scroll.OnItemMoveBegin != null) {
			scroll.OnItemMoveBegin (this);
		}
		return false;
	}

	protected virtual bool OnMoving (DragObject sender, Vector2 delta) {
		hasMoved = true;
		// OpenMove is tried only until it enables dragging, and only when the scroll allows
		// moving.
		if (scroll.canMove && !sender.CanDragMove)
			OpenMove (sender, delta);

		if (scroll.OnItemMoving != null) {
			// Each move overwrites collided, so it reflects the last move before release.
			collided = scroll.OnItemMoving (this);
		}
		return false;
	}

	protected virtual bool OnMoveEnd (DragObject drag) {
		// Undoes OpenMove's disabling of the scroll.
		scroll.Enabled = true;
		if (scroll.OnItemMoveEnd != null) {
			scroll.OnItemMoveEnd (this);
		}
		return false;
	}

	protected virtual bool OnGoBack (DragObject drag) {
		GameUtils.ChangeWidget (gameObject, icon);
		return false;
	}
	#endregion
}
