/*
 * Checks the sliding item lists built from an atlas. Build assembles a UI root, an atlas of
 * 100x100 sprites named prefix plus index with and without _a, and a CustomScroll or
 * CustomSubScroll with one item template. The scroll generates its items from that template. Tests
 * tap or drag icons through the UI camera and check sprite names, where _a marks the chosen item,
 * LockObject states, the choseContent map from category key to chosen index, slide states and icon
 * drag-out. Build sets the scroll and cam fields that every helper uses.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScrollListTests : EngineTest
{
	CustomScroll scroll;
	Camera cam;

	// A side sub-menu as the engine loads it: UI camera, an atlas the host fills, the scroll with its
	// scroll view and item template (icon with collider, hidden LockObject), a drag layer and PBase.
	void Build(string prefix, bool sub = true, bool canMove = true, ScrollBase.Direction dir = ScrollBase.Direction.Right)
	{
		GameObject root = new GameObject("UI Root");
		cam = UiCamera(root);
		new GameObject("PBase").AddComponent<RandomIdleController>();
		UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
		// Indexes 0..6 exist per prefix, but the list makes six items, named prefix+1 to prefix+6,
		// so item i shows sprite prefix+(i+1).
		foreach (string p in new[] { "carpet0", "back0", "together0", "moveprince0", "moveprincess0" })
			for (int i = 0; i < 7; i++)
				foreach (string s in new[] { "", "_a" })
					atlas.spriteList.Add(new UISpriteData { name = p + i + s, width = 100, height = 100 });
		GameObject go = Child(root, "SubScroll");
		scroll = sub ? go.AddComponent<CustomSubScroll>() : go.AddComponent<CustomScroll>();
		scroll.atlas = atlas;
		scroll.prefix = prefix;
		scroll.canMove = canMove;
		scroll.dir = dir;
		scroll.scrollView = Child(go, "Panel").AddComponent<UIScrollView>();
		// Generated items step 130 from this template position: a Right list puts item 5 at y =
		// 300 - 130 * 5, a Bottom list puts item 2 at x = 300 + 130 * 2 = 560.
		GameObject item = Child(scroll.scrollView.gameObject, "Item", 300f, 300f);
		ScrollItemNormal n = item.AddComponent<ScrollItemNormal>();
		n.scroll = scroll;
		n.prefix = prefix;
		n.rootWidget = Child(root, "DragLayer").AddComponent<UIWidget>();
		GameObject icon = Child(item, "Icon");
		n.icon = icon.AddComponent<UISprite>();
		Pad(icon, 100f);
		n.drag = icon.AddComponent<UIDragScrollView>();
		Child(item, "LockObject").AddComponent<LockObject>().gameObject.SetActive(false);
		scroll.itemPrefab = item;
	}

	void Open(string prefix, bool sub = true, bool canMove = true, ScrollBase.Direction dir = ScrollBase.Direction.Right)
	{
		EngineHost.RegisterScene("Scroll", () => Build(prefix, sub, canMove, dir));
		Load("Scroll");
	}

	ScrollItemNormal Item(int i) { return scroll.itemList[i].GetComponent<ScrollItemNormal>(); }
	GameObject Lock(int i) { return WJUtils.FindGameObjectByName(scroll.itemList[i], "LockObject"); }

	void TapItem(int i)
	{
		Tap(Item(i).icon.transform.position, cam);
		Run(0.4f);
	}

	/// <summary>
	/// Clears and regenerates the list under a new prefix, the way a category switch does.
	/// </summary>
	void Category(string prefix)
	{
		scroll.ClearItems();
		scroll.prefix = prefix;
		scroll.GenerateItems();
	}

	[Fact]
	public void SubMenuBuildsLockedItemsSlidesInPicksOneAndLetsAnIconBeDraggedOut()
	{
		Open("carpet0");
		CustomSubScroll sub = (CustomSubScroll)scroll;
		Assert.Equal(6, scroll.itemList.Count);
		Assert.Equal("carpet06", scroll.itemList[5].name);
		Assert.Equal(new Vector3(300f, 300f - 130f * 5, 0f), scroll.itemList[5].transform.localPosition);
		Assert.Equal("carpet02", Item(1).icon.spriteName);
		// For carpet, item 2 is free, item 3 can be freed by video under Carpet_04, and item 4 is
		// locked with the store as the only way.
		Assert.False(Lock(2).activeSelf);
		Assert.True(Lock(3).GetComponent<LockObject>().NeedGetFree);
		Assert.Equal("Carpet_04", Lock(3).GetComponent<LockObject>().GetFreeKey);
		Assert.True(Lock(4).activeSelf);
		Assert.False(Lock(4).GetComponent<LockObject>().NeedGetFree);

		// Switch on a hidden list starts showing; 0.6 s later it is Showed at x = -300.
		Assert.True(sub.Switch());
		Run(0.6f);
		Assert.Equal(ScrollState.Showed, sub.scrollState);
		Assert.Equal(-300f, sub.transform.localPosition.x, 1);

		// Tapping item 1 then item 2 moves the choice: item 1 keeps its plain sprite, item 2 takes
		// _a, and carpet key 4 holds 2.
		TapItem(1);
		TapItem(2);
		Assert.Equal("carpet02", Item(1).icon.spriteName);
		Assert.Equal("carpet03_a", Item(2).icon.spriteName);
		Assert.Equal(2, sub.choseContent[4]);
		// Locked items request a reward video (item 3) or the Date store (item 4) and leave the
		// choice at 2.
		TapItem(3);
		TapItem(4);
		Assert.Equal(new[] { "PlayGetFreeRewardVideo:Carpet_04", "Store:Date" }, WJUtils.Requests.FindAll(r => r.Contains("Carpet_04") || r.StartsWith("Store")));
		Assert.Equal(2, sub.choseContent[4]);

		UISprite icon = Item(0).icon;
		// OnItemMoving decides whether a dragged icon is taken, here once it is left of x = -150;
		// the icon rides on DragLayer, and a taken one is replaced by a fresh icon at identity
		// local transform and scale 1.
		scroll.OnItemMoving = it => it.icon.transform.position.x < -150f;
		Drag(icon.transform.position, new Vector3(-250f, 300f, 0f), cam);
		Assert.Equal("DragLayer", icon.transform.parent.name);
		Assert.InRange(icon.transform.position.x, -260f, -200f);
		Run(0.4f);
		Assert.NotSame(icon, Item(0).icon);
		Transform fresh = Item(0).icon.transform;
		Assert.Equal(scroll.itemList[0].transform, fresh.parent);
		Assert.Equal(Vector3.zero, fresh.localPosition);
		Assert.Equal(Quaternion.identity, fresh.localRotation);
		Assert.Equal(1f, fresh.localScale.x, 2);
		Assert.True(Item(0).Enabled);
		TapItem(0);
		TapItem(0);
		Assert.Single(scroll.itemList[0].GetComponentsInChildren<UISprite>());

		UISprite second = Item(0).icon;
		Drag(second.transform.position, new Vector3(-250f, 300f, 0f), cam);
		Run(0.4f);
		Assert.Equal("DragLayer", second.transform.parent.name);
		Assert.Single(Item(0).icon.GetComponents<DragObject>());
		// When OnItemMoving refuses, the dragged icon itself returns to its slot at local zero.
		scroll.OnItemMoving = it => false;
		UISprite stray = Item(0).icon;
		Drag(stray.transform.position, new Vector3(-250f, 300f, 0f), cam);
		Run(0.4f);
		Assert.Same(stray, Item(0).icon);
		Assert.Equal(scroll.itemList[0].transform, stray.transform.parent);
		Assert.True(Vector3.Distance(Vector3.zero, stray.transform.localPosition) < 0.01f);

		// Switch with a callback hides, runs the category change and shows again, Showed with
		// back0 items after 1.2 s.
		Assert.True(sub.Switch(0.5f, true, () => Category("back0")));
		Run(1.2f);
		Assert.Equal(ScrollState.Showed, sub.scrollState);
		Assert.Equal("back01", scroll.itemList[0].name);
	}

	[Fact]
	public void ChoiceKeysComeFromTheNameBeforeTheFirstZeroAndStatesFromTheirNumbers()
	{
		CustomSubScroll sub = new GameObject("S").AddComponent<CustomSubScroll>();
		// The key comes from the name up to its first 0: moveprince 1, moveprincess 2, together 3,
		// carpet 4, back 5, effect 6; rdance_01 matches none and gives -1.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, -1 }, System.Array.ConvertAll(new[] { "moveprince03", "moveprincess01", "together02", "carpet01", "back05", "effect010", "rdance_01" }, sub.GainChoseContentKey));
		Assert.Equal(new[] { -1, -1, -1, 0, 0, -1 }, new[] { 1, 2, 3, 4, 5, 6 }.Select(k => sub.choseContent[k]));
		// ChangeState maps 0..4 to Default, Showed, Hided, Showing and Hiding; 9 leaves the state
		// unchanged (still Hiding).
		ScrollState[] seen = new[] { 1, 4, 9, 2, 3, 0 }.Select(n => { sub.ChangeState(n); return sub.scrollState; }).ToArray();
		Assert.Equal(new[] { ScrollState.Showed, ScrollState.Hiding, ScrollState.Hiding, ScrollState.Hided, ScrollState.Showing, ScrollState.Default }, seen);
	}

	[Fact]
	public void RepeatTapsToggleExceptTogetherAndBackAndTogetherExcludesTheSingleChoices()
	{
		Open("carpet0");
		CustomSubScroll sub = (CustomSubScroll)scroll;
		// A second tap on the chosen carpet clears key 4 to -1 and a third chooses it again.
		TapItem(0);
		TapItem(0);
		Assert.Equal("carpet01", Item(0).icon.spriteName);
		Assert.Equal(-1, sub.choseContent[4]);
		TapItem(0);
		Assert.Equal("carpet01_a", Item(0).icon.spriteName);
		// For back, a repeat tap keeps the choice instead of clearing it.
		Pick("back0", 1);
		TapItem(1);
		Assert.Equal("back02_a", Item(1).icon.spriteName);
		Pick("moveprince0", 2);
		Pick("moveprincess0", 0);
		Assert.Equal(new[] { 2, 0, -1, 0, 1 }, new[] { 1, 2, 3, 4, 5 }.Select(k => sub.choseContent[k]));
		// Choosing together clears keys 1 and 2 and survives a repeat tap; a later prince or
		// princess choice clears together again.
		Pick("together0", 1);
		TapItem(1);
		Assert.Equal(new[] { -1, -1, 1 }, new[] { 1, 2, 3 }.Select(k => sub.choseContent[k]));
		Pick("moveprince0", 2);
		Assert.Equal(new[] { 2, -1, -1 }, new[] { 1, 2, 3 }.Select(k => sub.choseContent[k]));
		Pick("together0", 0);
		Pick("moveprincess0", 1);
		Assert.Equal(new[] { -1, 1, -1, 0, 1 }, new[] { 1, 2, 3, 4, 5 }.Select(k => sub.choseContent[k]));
	}

	void Pick(string prefix, int i)
	{
		Category(prefix);
		Run(0.1f);
		TapItem(i);
	}

	[Fact]
	public void AListWithoutDragOutTogglesItsOwnIconsAndWithAdRuleAndNetworkFreesEveryLock()
	{
		// With network and the new ad rule every lock is free, so item 2's lock hides and item 5
		// offers Together_06.
		WJUtils.HostNetworkAvailable = WJUtils.HostUseNewAndroidAdRule = true;
		Open("together0", false, false, ScrollBase.Direction.Bottom);
		Assert.Equal(new Vector3(560f, 300f, 0f), scroll.itemList[2].transform.localPosition);
		Assert.Equal("Together_06", Lock(5).GetComponent<LockObject>().GetFreeKey);
		Assert.False(Lock(2).activeSelf);
		TapItem(0);
		Assert.Equal("together01_a", Item(0).icon.spriteName);
		TapItem(0);
		Assert.Equal("together01", Item(0).icon.spriteName);
		// EnableReplace(false) stops taps changing the sprite.
		Item(0).EnableReplace(false);
		TapItem(0);
		Assert.Equal("together01", Item(0).icon.spriteName);
		// Generating again keeps six items rather than adding more.
		scroll.GenerateItems();
		Assert.Equal(6, scroll.itemList.Count);
	}

	[Fact]
	public void AListOnTheLeftPullsAnIconOutOnlyOnADragToTheRight()
	{
		// For a Left list only a rightward drag pulls the icon to DragLayer; 30 px to the left
		// does not.
		Open("carpet0", true, true, ScrollBase.Direction.Left);
		bool pulled = false;
		scroll.OnItemMoving = it =>
		{
			pulled |= it.icon.transform.parent.name == "DragLayer";
			return false;
		};
		Vector3 p = Item(0).icon.transform.position;
		Drag(p, p + new Vector3(-30f, 0f, 0f), cam);
		Run(0.4f);
		Assert.False(pulled);
		Drag(p, p + new Vector3(60f, 0f, 0f), cam);
		Assert.True(pulled);
	}

	[Fact]
	public void SlidesOnlyFromRestWithInputOffWhileMoving()
	{
		Open("carpet0");
		CustomSubScroll sub = (CustomSubScroll)scroll;
		Assert.False(sub.Hide());
		Assert.True(sub.Show());
		// Hide from rest and any call while sliding return false; items are disabled while moving
		// and enabled again after.
		Assert.False(sub.Show() || sub.Hide() || sub.Switch());
		Assert.False(Item(0).Enabled);
		Run(0.6f);
		Assert.True(Item(0).Enabled);
		bool called = false;
		Assert.True(sub.Hide(0.5f, true, () => called = true));
		Run(0.6f);
		Assert.True(called);
		// After this hide the component is destroyed, so sub compares false through Unity's
		// destroyed-object check.
		Assert.False(sub);
	}
}
