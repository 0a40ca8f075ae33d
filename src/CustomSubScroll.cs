/*
 * Runs a sub-panel of scroll items that slides 300 units left of its scene position and keeps one
 * chosen item index per category in choseContent. Taps reach ClickScroll through the inherited
 * OnItemTouchEnd callback. Show, Hide and Switch tween the slide with DOTween and disable this
 * scroll and the parent ScrollBase while it runs; scrollState is set to the protected state after
 * each change.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CustomSubScroll : CustomScroll {
	[Header("SubScroll")]
	public float moveDistance = 150.0f;
	/// <summary>
	/// Category key (1 to 6, from GainChoseContentKey) to chosen item index; Awake seeds keys 4 and
	/// 5 with 0 and the rest with -1, and deselecting writes -1.
	/// </summary>
	public Dictionary<int, int> choseContent = new Dictionary<int, int>();
	public ScrollState scrollState;
	protected int lastIndex = -1;
	private ScrollBase baseScroll;
	protected Vector3 originalPos;
	protected Vector3 targetPos;

	private void Awake () {
		for (int i = 1; i < 7; i++) {
			if (i == 4 || i == 5) {
				choseContent.Add (i, 0);
			} else {
				choseContent.Add (i, -1);
			}
		}
		originalPos = gameObject.transform.localPosition;
		// Awake runs before Start, so originalPos is the scene position captured before Start
		// moves the object to zero.
		targetPos = originalPos + new Vector3 (-300.0f, 0.0f, 0.0f);
	}

	private void Start () {
		base.Start ();
		scrollState = state;
		baseScroll = GetComponentInParent<ScrollBase> ();

		if (!baseScroll) {
			Debug.LogError ("No baseScroll");
		}
		gameObject.transform.localPosition = Vector3.zero;
		OnItemTouchEnd += ClickScroll;
	}

	private void ClickScroll (ScrollItemBase item) {
		Common.PlaySoundEffect ("Common:006");

		if (WJUtils.CanClick ()) {
			var temp = item as ScrollItemNormal;
			// A repeat tap on the last tapped item toggles its highlight, except in categories 3
			// and 5, where it re-selects; any other tap calls the inherited Load with false, then
			// highlights and selects the tapped item.
			if (lastIndex == temp.index && GainChoseContentKey (temp.gameObject.name) != 5 && GainChoseContentKey (temp.gameObject.name) != 3) {
				if (temp.pressedSub) {
					temp.Load (prefix, false);
					choseContent [GainChoseContentKey (temp.gameObject.name)] = -1;
				} else {
					temp.Load (prefix, true);
					choseContent [GainChoseContentKey (temp.gameObject.name)] = temp.index;
				}
			} else {
				Load (prefix, false);
				temp.Load (prefix, true);
				choseContent [GainChoseContentKey (temp.gameObject.name)] = temp.index;
				// Choosing a together item clears the prince and princess slots; any prefix
				// beginning with moveprince, which includes moveprincess, clears the together
				// slot.
				if (prefix.StartsWith ("together")) {
					choseContent [1] = -1;
					choseContent [2] = -1;
				} else if (prefix.StartsWith ("moveprince") && !prefix.StartsWith ("moveprincess") || prefix.StartsWith ("moveprincess")) {
					choseContent [3] = -1;
				}
			}
		}

		// Recorded even when CanClick refuses the tap.
		lastIndex = item.index;
		GameObject.Find ("PBase").GetComponent<RandomIdleController> ().isEnable = true;
	}

	public int GainChoseContentKey (string itemName) {
		// Item names are the prefix plus a number, so the text before the first '0' is the
		// category, e.g. "together02" gives "together" and key 3; unknown names give -1.
		var temp = itemName.Split ('0');
		switch (temp [0]) {
			case "moveprince":
				return 1;
			case "moveprincess":
				return 2;
			case "together":
				return 3;
			case "carpet":
				return 4;
			case "back":
				return 5;
			case "effect":
				return 6;
			default:
				return -1;
		}
	}

	public bool Show (float duration = 0.5f, bool animation = true, ED_Void call = null) {
		Common.PlaySoundEffect ("Common:001");

		// Only a hidden or never-shown panel starts showing; while Showing, Hiding or Showed this
		// returns false and does nothing.
		if (state == ScrollState.Hided || state == ScrollState.Default) {
			baseScroll.Enabled = false;
			Enabled = false;
			gameObject.SetActive (true);
			state = ScrollState.Showing;
			scrollState = state;
			gameObject.transform.DOLocalMoveX (targetPos.x, duration).SetEase (Ease.InOutCubic).OnComplete (delegate () {
				baseScroll.Enabled = true;
				Enabled = true;
				state = ScrollState.Showed;
				scrollState = state;
				WJNGUITools.ScrollViewAutoScroll (scrollView, 3.0f);
				if (call != null)
					call ();
			});
			return true;
		}
		return false;
	}

	public bool Hide (float duration = 0.5f, bool autoDestroy = false, ED_Void call = null) {
		Common.PlaySoundEffect ("Common:001");

		if (state == ScrollState.Showed) {
			state = ScrollState.Hiding;
			scrollState = state;
			baseScroll.Enabled = false;
			Enabled = false;
			gameObject.transform.DOLocalMoveX (originalPos.x, duration).SetEase (Ease.InOutCubic).OnComplete (delegate () {
				state = ScrollState.Hided;
				scrollState = state;
				if (autoDestroy)
					Destroy (gameObject);
				else
					gameObject.SetActive (false);
				if (call != null)
					call ();
			});
			return true;
		}
		return false;
	}

	public bool Switch (float duration = 0.5f, bool animation = true, ED_Void call = null) {
		Common.PlaySoundEffect ("Common:001");

		if (state == ScrollState.Hided || state == ScrollState.Default) {
			if (call == null) {
				return Show (duration, animation);
			} else {
				call ();
				return Show (duration, animation);
			}
		} else {
			// When not hidden, hides first and runs call and Show from the hide's completion;
			// mid-tween states make Hide return false, so nothing runs.
			return Hide (duration, false, delegate () {
				if (call != null)
					call ();
				Show (duration, animation);
			});
		}
	}

	/// <summary>
	/// Maps 0 to 4 onto Default, Showed, Hided, Showing and Hiding without moving the panel; other
	/// numbers are ignored.
	/// </summary>
	public void ChangeState (int num) {
		switch (num) {
			case 0:
				state = ScrollState.Default;
				scrollState = state;
				break;
			case 1:
				state = ScrollState.Showed;
				scrollState = state;
				break;
			case 2:
				state = ScrollState.Hided;
				scrollState = state;
				break;
			case 3:
				state = ScrollState.Showing;
				scrollState = state;
				break;
			case 4:
				state = ScrollState.Hiding;
				scrollState = state;
				break;
			default:
				break;
		}
	}
}
