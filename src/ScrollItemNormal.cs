/*
 * Provides a scroll item that switches between a normal and a pressed "_a" sprite.
 */
using UnityEngine;

public class ScrollItemNormal : ScrollItemBase, ILoadIcon {
	[HideInInspector]
	public bool pressed = false;
	public bool pressedSub = false;
	public string prefix = "rdance_0";
	public bool canChangeIcon = true;
	string originName = string.Empty;

	private void Start () {
		base.Start ();
	}

	public void ChangeIcon () {
		if(!scroll.canMove && canChangeIcon)
		{
			Debug.Log("符合");
		}
		// Tap toggling applies only when the scroll does not let items be dragged out.
		if (!string.IsNullOrEmpty (prefix) && !scroll.canMove && canChangeIcon) {
			Debug.Log("you有");
			if (!pressed) {
				Load (prefix, true);
			} else {
				Load (prefix, false);
			}
		}
	}

	public void Load(string fix, bool press) {
		if (press) {
			// With prefix "carpet0" and index 2 this shows "carpet03_a".
			icon.spriteName = fix + (index + 1) + "_a";
		} else {
			icon.spriteName = fix + (index + 1);
		}
		
		pressed = press;
		pressedSub = press;
	}

	public void SubLoad(string fix, bool press) {
		if (press) {
			icon.spriteName = fix + (index + 1) + "_a";
		} else {
			icon.spriteName = fix + (index + 1);
		}
		
		// Unlike Load, leaves pressed unchanged, so ChangeIcon's next toggle follows the last
		// Load.
		pressedSub = press;
	}

	public void EnableReplace(bool enable) {
		canChangeIcon = enable;
	}

	protected override bool OnTouchEnd (DragObject drag) {
		if (!hasMoved) {
			// The icon changes before base.OnTouchEnd raises OnItemTouchEnd.
			ChangeIcon ();
		}


		return base.OnTouchEnd (drag);
	}


}
