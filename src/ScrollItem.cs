/*
 * Each item is one icon in a ScrollLayer. Awake keeps the icon's place and a hidden proto sprite
 * that CloneIcon copies from. Start finds the layer, hooks the icon's DragObject events and shows
 * the signs. A touch runs as follows: OnTouchBegin resets, the first OnMoving picks pull-out or
 * scroll, and OnTouchEnd passes the drop to layer.MoveEnd or slides the icon back. CurState is
 * worked out again on every read, so Refresh shows any unlock at once.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Item of a ScrollLayer: its icon (mIcon, DragObject events), lock state from ScrollItemTemplate
/// (key; Date purchase or video unlock opens it) and the optional signs "Lock", "GetFree", "New".
/// </summary>
public class ScrollItem : MonoBehaviour
{
	public enum State
	{
		Normal,
		New,
		Locked,
		GetFree
	}

	public int index = -1;
	public string key;
	public UISprite mIcon;
	public bool isLockState;
	[HideInInspector]
	public ScrollLayer layer;

	UISprite proto;
	Vector3 iconPos;
	bool pulled;
	bool decided;
	ScrollItemTemplate tem;

	public ScrollItemTemplate Template
	{
		// The row is loaded once, on first use, so key must already be set; Awake sets it from the
		// object's name when it is empty.
		get { return tem ?? (tem = ScrollItemTemplate.Tem(key)); }
	}

	public string GetFreeKey
	{
		get { return Template.key; }
	}

	public State CurState
	{
		get
		{
			if (Template.IsLocked && !Common.IsDatePurchased() && !WJUtils.IsGetFreeUnlocked(GetFreeKey))
			{
				// A locked item shows GetFree if its row allows a video, or if the network is up
				// under the new Android ad rule. Example: a locked row with CanGetFree false,
				// offline, gives Locked.
				return Template.CanGetFree || WJUtils.IsNetworkAvailable() && WJUtils.IsUseNewAndroidAdRule() ? State.GetFree : State.Locked;
			}
			return PlayerPrefs.GetInt("NewSign_" + Template.key, 0) == 1 ? State.New : State.Normal;
		}
	}

	protected void Awake()
	{
		if (string.IsNullOrEmpty(key))
		{
			key = name;
		}
		if (!mIcon)
		{
			mIcon = GetComponentInChildren<UISprite>();
		}
		iconPos = mIcon.transform.localPosition;
		// proto is made before any drag, so later clones come from the icon as it stood at Awake.
		proto = GameUtils.CloneSprite(mIcon, gameObject, false, true);
		proto.gameObject.SetActive(false);
	}

	protected void Start()
	{
		if (!layer)
		{
			layer = GetComponentInParent<ScrollLayer>();
		}
		Hook(mIcon);
		Refresh();
	}

	/// <summary>
	/// A fresh copy of the icon; with createEvent it becomes this item's icon (scaling in).
	/// </summary>
	public UISprite CloneIcon(bool createEvent)
	{
		UISprite clone = GameUtils.CloneSprite(proto, gameObject, false, true);
		clone.gameObject.SetActive(true);
		if (createEvent)
		{
			mIcon = clone;
			Hook(clone);
			clone.transform.localScale = new Vector3(0f, 0f, 1f);
			clone.transform.DOScale(1f, 0.3f);
		}
		return clone;
	}

	public void Refresh()
	{
		State s = CurState;
		// The Lock sign also shows for GetFree items, under their own GetFree sign.
		Sign("Lock", s == State.Locked || s == State.GetFree);
		Sign("GetFree", s == State.GetFree);
		Sign("New", s == State.New);
	}

	void Sign(string child, bool on)
	{
		Transform t = transform.Find(child);
		if (t)
		{
			t.gameObject.SetActive(on);
		}
	}

	void Hook(UISprite icon)
	{
		DragObject d = icon.GetComponent<DragObject>();
		if (!d)
		{
			d = icon.gameObject.AddComponent<DragObject>();
		}
		d.CanDragMove = false;
		d.NoTouchEffect = true;
		d.TouchIncreaseZorder = 0;
		d.OnTouchBegin += OnTouchBegin;
		d.OnMoving += OnMoving;
		d.OnTouchEnd += OnTouchEnd;
		d.OnClick += OnClick;
	}

	bool Mine(DragObject d)
	{
		// Old icons keep their hooks after CloneIcon, so this drops their events.
		return layer && mIcon && d.gameObject == mIcon.gameObject;
	}

	bool OnTouchBegin(DragObject d)
	{
		pulled = decided = false;
		return false;
	}

	/// <summary>
	/// The first move decides: across the list pulls the icon out, along it scrolls the list.
	/// </summary>
	bool OnMoving(DragObject d, Vector2 delta)
	{
		if (!Mine(d))
		{
			return false;
		}
		if (!decided)
		{
			decided = true;
			// Across means perpendicular to the list. In a vertical list, delta (5,2) pulls the
			// icon out and (2,5) scrolls.
			bool across = layer.vertical ? Mathf.Abs(delta.x) > Mathf.Abs(delta.y) : Mathf.Abs(delta.y) > Mathf.Abs(delta.x);
			if (across && layer.Enabled && layer.Ready && CurState != State.Locked && CurState != State.GetFree)
			{
				pulled = true;
				layer.SetScrolling(false);
				GameUtils.ChangeWidget(layer.dragRoot, mIcon);
				GameUtils.IncreaseZOrder(mIcon.gameObject, 100, true);
				d.CanDragMove = true;
			}
		}
		if (pulled)
		{
			layer.DragMove(this, mIcon.transform.position);
		}
		return false;
	}

	bool OnTouchEnd(DragObject d)
	{
		if (!Mine(d) || !pulled)
		{
			return true;
		}
		pulled = false;
		layer.SetScrolling(true);
		// When MoveEnd refuses the drop, the icon goes back under the item, its z-order is lowered
		// and it slides to iconPos.
		if (!layer.MoveEnd(this, mIcon.transform.position))
		{
			GameUtils.ChangeWidget(gameObject, mIcon);
			GameUtils.IncreaseZOrder(mIcon.gameObject, 100, false);
			d.CanDragMove = false;
			mIcon.transform.DOLocalMove(iconPos, 0.3f);
		}
		return true;
	}

	bool OnClick(DragObject d)
	{
		if (Mine(d) && layer.Enabled)
		{
			layer.Click(this);
		}
		return false;
	}
}
