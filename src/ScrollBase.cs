/*
 * Shared base for NGUI scroll lists. GenerateItems clones itemPrefab once per atlas sprite
 * matching prefix and shows locks from ScrollItemTemplate, then InitEvent lays the clones out in a
 * line and gives each an icon and index. Items report touches and drags back through the public
 * callback fields, and Enabled switches the scroll view and every item's dragging together.
 */
using System.Collections.Generic;

using UnityEngine;

using System;

public abstract class ScrollBase : MonoBehaviour {
	[System.Flags]
	public enum Direction {
		/// <summary>
		/// Top is 0, so it matches no flag test; (dir &amp; LeftRignt) != 0 holds for both Left and
		/// Right.
		/// </summary>
		Top = 0,
		Bottom = 1,
		Left = 2,
		Right = 4,
		LeftRignt = Left | Right,
		TopBottom = Bottom,
	}

	public delegate void ScrollCallBack (ScrollItemBase item);

	public delegate bool ScrollBoolCallBack (ScrollItemBase item);

	public ScrollCallBack OnItemTouchBegin;
	public ScrollCallBack OnItemTouchEnd;
	public ScrollCallBack OnItemClick;

	public ScrollCallBack OnItemMoveBegin;
	public ScrollBoolCallBack OnItemMoving;
	public ScrollCallBack OnItemMoveEnd;

	[Header("Ref")]
	public GameObject itemPrefab;
	public UIAtlas atlas;
	public UIScrollView scrollView;
	public string prefix;

	[Header("Param")]
	public Direction dir = Direction.Right;
	public float offset = 30.0f;
	public float dragOffset = 5.0f;
	public bool canMove = true;

	[HideInInspector]
	public List<GameObject> itemList = new List<GameObject> ();

	protected List<UISpriteData> sprList;
	protected ScrollState state;

	#region 外部可调用函数
	protected bool enable = true;
	protected ScrollItemTemplate template = new ScrollItemTemplate();

	public bool Enabled {
		get {
			return enable;
		}
		set {
			enable = value;

			scrollView.enabled = value;
			ScrollItemBase temp = null;
			// Expects every entry in itemList to carry a ScrollItemBase.
			for (int i = 0; i < itemList.Count; i++) {
				temp = itemList [i].GetComponent<ScrollItemBase> ();
				temp.Enabled = value;
			}
		}
	}

	public void Start () {
		if (!itemPrefab) {
			Debug.LogError ("No Item");
		}
		if (!atlas) {
			Debug.Log ("No Atlas");
		}
		if (!scrollView) {
			Debug.LogError ("No ScrollView");
		}
	}

	public void GenerateItems () {
		sprList = atlas.spriteList;
		// Builds only while the list is empty, so ClearItems must run before a rebuild; the prefab
		// is switched on so clones start active, and is hidden again in both cases.
		if (itemList.Count <= 0) {
			itemPrefab.SetActive (true);
			GameObject temp = null;
			int num = 0;
			for (int i = 0; i < sprList.Count; i++) {
				// Keeps names that start with prefix and end in neither "a" nor "0", so with
				// prefix "carpet0" "carpet01" is kept and "carpet01_a" is skipped.
				if (sprList [i].name.StartsWith (prefix) && sprList[i].name.Substring(sprList[i].name.Length - 1) != "a" && sprList[i].name.Substring(sprList[i].name.Length - 1) != "0") {
					num++;
					temp = NGUITools.AddChild (itemPrefab.transform.parent.gameObject, itemPrefab);
					temp.name = prefix + num;
					// For prefix "carpet0" and the third match this builds "Carpet_03", the key
					// for ScrollItemTemplate.Tem and the lock's free offer.
					string tempPrefix = InfoScrollItemTemplate(prefix) + "0" + num;
					if (prefix != "photo0" && prefix != String.Empty) {
						template = ScrollItemTemplate.Tem (tempPrefix);
						GameObject lockObject = WJUtils.FindGameObjectByName (temp, "LockObject");
						if (lockObject != null && template.IsLocked) {
							lockObject.SetActive (true);
							// With network and the new ad rule every locked item offers a free
							// unlock; otherwise only templates with CanGetFree do.
							if (WJUtils.IsNetworkAvailable () && WJUtils.IsUseNewAndroidAdRule ()) {
								lockObject.GetComponent<LockObject> ().NeedGetFree = true;
								lockObject.GetComponent<LockObject> ().GetFreeKey = tempPrefix;
							} else {
								if (template.CanGetFree) {
									lockObject.GetComponent<LockObject> ().NeedGetFree = true;
									lockObject.GetComponent<LockObject> ().GetFreeKey = tempPrefix;
								}
							}

						}
					}
					itemList.Add (temp);
				}
			}
			InitEvent ();
		}
		itemPrefab.SetActive (false);
	}

	public string InfoScrollItemTemplate (string name) {
		switch (name) {
			case "moveprince0":
				return "Moveprince_";
			case "moveprincess0":
				return "Moveprincess_";
			case "together0":
				return "Together_";
			case "carpet0":
				return "Carpet_";
			case "effect0":
				return "Effect_";
			case "back0":
				return "Back_";
			default:
				return null;
		}
	}

	public void ClearItems () {
		if (itemList.Count > 0) {
			for (int i = 0; i < itemList.Count; i++) {
				DestroyImmediate (itemList [i]);
			}
			itemList.Clear ();
		}
	}

	public float GetDragOffset () {
		// Rewrites the field each call: 5 or -5 becomes -5 for Bottom or Right and 5 for any other
		// dir, including LeftRignt, since the switch matches exact values.
		dragOffset = Mathf.Abs (dragOffset);
		switch (dir) {
			case Direction.Bottom:
			case Direction.Right:
				dragOffset = -dragOffset;
				break;
			default:
				break;
		}
		return dragOffset;
	}

	public ScrollItemBase GetItemByIndex (int index) {
		if (index >= 0 && index < itemList.Count) {
			var item = itemList [index];
			if (item) {
				return item.GetComponent<ScrollItemBase> ();
			} else {
				Debug.LogError ("NO Item");
			}
		}
		return null;
	}
	#endregion

	#region 内部虚函数
	protected void GenerateItemEvent (ScrollItemBase itemBase, int index) {
		if (itemBase) {
			itemBase.icon.atlas = atlas;
			// Index 0 shows prefix + 1, e.g. "carpet01".
			itemBase.icon.spriteName = prefix + (index + 1);
			itemBase.index = index;
		}
	}

	protected void InitEvent () {
		ScrollItemBase baseItem = null;
		GameObject item = null;

		// Spacing uses the first atlas sprite's size for every item.
		Vector2 preSize = new Vector2 (sprList [0].width, sprList [0].height);
		Vector3 originPos = itemPrefab.transform.localPosition;

		for (int i = 0; i < itemList.Count; i++) {
			item = itemList [i];
			if ((dir & Direction.LeftRignt) != 0) {
				// Left/right lists stack downward: with height 100 and offset 30, item 2 sits 260
				// below the prefab.
				item.transform.localPosition = new Vector2 (originPos.x, originPos.y - preSize.y * i - offset * i);
			} else if ((dir & Direction.Bottom) != 0) {
				item.transform.localPosition = new Vector2 (originPos.x + preSize.x * i + offset * i, originPos.y);
			} else {
				////Top
			}
			baseItem = item.GetComponent<ScrollItemBase> ();

			GenerateItemEvent (baseItem, i);
		}
	}
	#endregion
}
