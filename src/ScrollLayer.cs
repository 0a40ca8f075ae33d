using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NGUI scroll list of ScrollItems (its children): taps raise OnItemClick; once MoveComplete was
/// called, a drag across the list pulls an item's icon out (OnItemDraMove while dragged, OnItemMoveEnd
/// on release: true = dropped on a target, then OnItemBack hands the item over; else it flies home).
/// </summary>
public class ScrollLayer : MonoBehaviour
{
	public delegate void ItemEvent(ScrollItem sender);
	public delegate void ItemMoveEvent(ScrollItem sender, Vector3 collisionPos);
	public delegate bool ItemMoveEndEvent(ScrollItem sender, Vector3 collisionPos);

	public event ItemEvent OnItemClick;
	public event ItemEvent OnItemBack;
	public event ItemMoveEvent OnItemDraMove;
	public event ItemMoveEndEvent OnItemMoveEnd;

	public UIScrollView scrollView;
	public GameObject dragRoot;
	public bool vertical = true;
	List<ScrollItem> items = new List<ScrollItem>();
	bool enable = true;

	public bool Ready { get; private set; }

	public bool Enabled
	{
		get { return enable; }
		set
		{
			enable = value;
			SetScrolling(value);
		}
	}

	protected void Awake()
	{
		if (!scrollView)
		{
			scrollView = GetComponentInChildren<UIScrollView>();
		}
		if (!dragRoot)
		{
			dragRoot = transform.parent ? transform.parent.gameObject : gameObject;
		}
		items.AddRange(GetComponentsInChildren<ScrollItem>());
		for (int i = 0; i < items.Count; i++)
		{
			items[i].layer = this;
			items[i].index = i;
		}
		WJUtils.OnGetFreeVideoClosed += OnVideoClosed;
	}

	protected void OnDestroy()
	{
		WJUtils.OnGetFreeVideoClosed -= OnVideoClosed;
	}

	/// <summary>
	/// The layer has slid in: items may be dragged out from now on.
	/// </summary>
	public void MoveComplete()
	{
		Ready = true;
		RefreshCurScrollList();
	}

	public void RefreshCurScrollList()
	{
		foreach (ScrollItem item in items)
		{
			if (item)
			{
				item.Refresh();
			}
		}
	}

	public void SetIsNewSign(string key, bool isNew)
	{
		PlayerPrefs.SetInt("NewSign_" + key, isNew ? 1 : 0);
		RefreshCurScrollList();
	}

	internal void SetScrolling(bool on)
	{
		if (scrollView)
		{
			scrollView.enabled = on && enable;
		}
	}

	internal void Click(ScrollItem item)
	{
		if (OnItemClick != null)
		{
			OnItemClick(item);
		}
	}

	internal void DragMove(ScrollItem item, Vector3 pos)
	{
		if (OnItemDraMove != null)
		{
			OnItemDraMove(item, pos);
		}
	}

	internal bool MoveEnd(ScrollItem item, Vector3 pos)
	{
		if (OnItemMoveEnd == null || !OnItemMoveEnd(item, pos))
		{
			return false;
		}
		if (OnItemBack != null)
		{
			OnItemBack(item);
		}
		return true;
	}

	/// <summary>
	/// A rewarded video unlocks the item waiting for it (WJUtils keeps the unlock) and marks it new.
	/// </summary>
	void OnVideoClosed(string key, int rewarded)
	{
		foreach (ScrollItem item in items)
		{
			if (item && item.isLockState && item.GetFreeKey == key)
			{
				item.isLockState = false;
				if (rewarded != 0)
				{
					PlayerPrefs.SetInt("NewSign_" + item.Template.key, 1);
				}
			}
		}
		RefreshCurScrollList();
	}
}
