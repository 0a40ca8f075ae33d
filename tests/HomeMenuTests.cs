/*
 * Drives the home menu scene through the EngineTest host: each test seeds GameProgressData, loads
 * Main, feeds drags and taps, advances time with Run, then checks the ScrollView3D, the DampBox,
 * art under Art and the level finally loaded. The constructor registers a factory for each page
 * and mini-game scene the menu can open, so loads into them complete and can be checked by name.
 * GameProgressData.Instance and static fields such as SceneIndex and FirstTime carry state across
 * loads and decide what Main shows.
 */
using UnityEngine;
using Xunit;

public class HomeMenuTests : EngineTest
{
	public HomeMenuTests()
	{
		foreach (string s in new[] { "P001", "P004", "DanceScene", "EatScene", "PhotoScene" })
		{
			string n = s;
			EngineHost.RegisterScene(n, () => new GameObject(n));
		}
	}

	/// <summary>
	/// Each property searches again on every access, so it follows the new scene after a Load
	/// replaces the old one.
	/// </summary>
	static ScrollView3D Sv { get { return Object.FindObjectOfType<ScrollView3D>(); } }
	static DampBox Box { get { return Object.FindObjectOfType<DampBox>(); } }
	static GameObject Art(string name) { return GameObject.Find("Art").transform.Find(name).gameObject; }
	static GameProgressData Data { get { return GameProgressData.Instance; } }

	// Drags scroll item i by dx world units and lets it settle.
	static void Slide(int i, float dx)
	{
		Vector3 p = Sv.objs[i].transform.position;
		Drag(p, p + new Vector3(dx, 0f, 0f));
		Run(1f);
	}

	[Fact]
	public void MainCollectsTheRewardShowsTheGuideAndABoxChoiceLoadsItsGameThroughLoading()
	{
		Data.SaveRewardHeart(3);
		Load("Main", 4f);
		Assert.Equal(3, Data.GetCollectHeart());
		Assert.Equal(0, Data.GetRewardHeart());
		Assert.True(GameObject.Find("UI Root/guide"));
		Assert.Equal(0, GameProgressData.FirstTime);
		Assert.Equal(1, Sv.currentIndex);
		// Pulling item 3 left by 6 units, two pitches of 3, makes index 3 current; the box opens a
		// second later.
		Slide(3, -6f);
		Assert.Equal(3, Sv.currentIndex);
		Run(1f);
		Assert.True(Box.IsOpen);
		Tap(Box.itemList[1].transform.position);
		Assert.Contains("Audio/Home_007", WJSound2D.Played);
		Assert.True(Sv.objs[3].GetComponentInChildren<ParticleSystem>());
		// Loading has not started 2.8 s after the tap and has started by 3.0 s, so the choice
		// plays its effect before leaving.
		Run(2.8f);
		Assert.False(LoadingScene.IsLoading);
		Run(0.2f);
		Assert.True(LoadingScene.IsLoading);
		Run(4f);
		Assert.Equal("EatScene", Application.loadedLevelName);
	}

	[Fact]
	public void DragMovesTheScrollAndSpringsBackPastEitherEnd()
	{
		Load("Main", 4f);
		ScrollView3D sv = Sv;
		Vector3 p = sv.objs[0].transform.position;
		// Pulling item 0 right by 4 overshoots the left end: mid-drag the scroll stays between
		// -1.4 and -0.5 and canScroll is false until the spring back ends.
		Drag(p, p + new Vector3(4f, 0f, 0f));
		Assert.InRange(sv.transform.position.x, -1.4f, -0.5f);
		Assert.False(sv.canScroll);
		Run(1f);
		// -1.5 is where index 1, the first rest index, sits; at 3 units per index, index 6 rests
		// at -1.5 - 3 * 5 = -16.5, which the second overshoot springs back to.
		Assert.Equal(-1.5f, sv.transform.position.x, 2);
		Assert.True(sv.canScroll);
		Slide(2, -11f);
		Assert.InRange(sv.transform.position.x, -13.5f, -12.4f);
		Slide(6, -7f);
		Assert.Equal(-16.5f, sv.transform.position.x, 2);
		Assert.True(sv.canScroll);
	}

	[Fact]
	public void CentredItemDrivesTheBoxAndItsTipsWithThreeHearts()
	{
		Data.SaveCollectHeart(3);
		Load("Main", 4f);
		Slide(2, -3f);
		Assert.Equal(2, Sv.currentIndex);
		Assert.False(Box.IsOpen);
		Slide(3, -3f);
		Assert.True(Box.IsOpen);
		Slide(4, -3f);
		Assert.True(Box.IsOpen);
		// Waits for the tip to appear, then expects it to blink: hidden 1 s later and shown again
		// 5.2 s after that.
		while (!Art("DateFinger_0").activeSelf)
			Run(0.1f);
		Run(1f);
		Assert.False(Art("DateFinger_0").activeSelf);
		Run(5.2f);
		Assert.True(Art("DateFinger_0").activeSelf);
		Slide(5, -3f);
		Assert.Equal(5, Sv.currentIndex);
		Assert.False(Box.IsOpen);
		Assert.False(Art("DateFinger_2").activeSelf);
		Run(7f);
		Assert.False(Art("DateFinger_0").activeSelf);
		Slide(4, 3f);
		Assert.False(Box.IsOpen);
	}

	[Fact]
	public void HeartsFromAPageFlyFromItsItemIntoTheSlotsAndMiniGamesReturnToTheBox()
	{
		Data.SaveCollectHeart(1);
		Data.SaveRewardHeart(2);
		// SceneIndex P003 with two reward hearts means a return from that page: both hearts spawn
		// near x = 0 and the collected count jumps from 1 to 3 before they land.
		GameProgressData.SceneIndex = (int)PageNumber.P003;
		Load("Main");
		MainScene main = Object.FindObjectOfType<MainScene>();
		Assert.True(main.heartList[0].activeSelf);
		ParabolaMove[] hearts = main.GetComponentsInChildren<ParabolaMove>();
		Assert.Equal(2, hearts.Length);
		Assert.InRange(hearts[0].transform.position.x, -0.5f, 0.5f);
		Assert.Equal(3, Data.GetCollectHeart());
		// Scrolling is locked while hearts fly; after 1.2 s the first slot lines up with the
		// camera, the third slot is lit, scrolling is back and the reward is 0.
		Assert.False(Sv.canScroll);
		Run(1.2f);
		Assert.Equal(main.heartList[0].transform.position.x, Camera.main.transform.position.x, 2);
		Assert.True(main.heartList[2].activeSelf);
		Assert.True(Sv.canScroll);
		Assert.Equal(0, Data.GetRewardHeart());

		// Re-registering P001 with a PMiniGame of page P001 makes the return from it start the
		// single reward heart at item 0's x.
		EngineHost.RegisterScene("P001", () => new GameObject("P001").AddComponent<PMiniGame>().pageNumber = PageNumber.P001);
		Load("P001");
		Data.SaveRewardHeart(1);
		Object.FindObjectOfType<PMiniGame>().GotoScene("Main", "LoadingScene");
		for (int i = 0; i < 200 && !Object.FindObjectOfType<MainScene>(); i++)
			Run(0.05f);
		main = Object.FindObjectOfType<MainScene>();
		hearts = main.GetComponentsInChildren<ParabolaMove>();
		Assert.Single(hearts);
		Assert.Equal(Sv.objs[0].transform.position.x, hearts[0].transform.position.x, 0);
		Assert.Equal(4, Data.GetCollectHeart());
		Assert.False(Art("DateFinger_0").activeSelf);
		Run(1.5f);
		Assert.True(main.heartList[2].activeSelf);
		Assert.True(Art("DateFinger_0").activeSelf);

		// Returning from PhotoScene opens the box and spawns no hearts even with 2 rewards
		// pending.
		GameProgressData.SceneIndex = (int)PageNumber.PhotoScene;
		Data.SaveRewardHeart(2);
		Load("Main", 2f);
		Assert.True(Box.IsOpen);
		Assert.Empty(Object.FindObjectOfType<MainScene>().GetComponentsInChildren<ParabolaMove>());
	}

	[Fact]
	public void TapsOpenTheirPageOnceTheFingerHintOpensP001AndTheBoxItemAMiniGame()
	{
		// With SceneIndex P004 the first tap wins: item 6 opens its page with Home_006 and
		// particles, and the tap on item 5 right after plays no Home_005.
		GameProgressData.SceneIndex = (int)PageNumber.P004;
		Load("Main", 0.5f);
		Tap(Sv.objs[6].transform.position);
		Tap(Sv.objs[5].transform.position);
		Assert.Contains("Audio/Home_006", WJSound2D.Played);
		Assert.DoesNotContain("Audio/Home_005", WJSound2D.Played);
		Assert.True(Sv.objs[6].GetComponentInChildren<ParticleSystem>());
		Run(7f);
		Assert.Equal("P004", Application.loadedLevelName);

		Load("Main", 4f);
		Camera ui = GameObject.Find("UI Root/Camera").GetComponent<Camera>();
		Tap(GameObject.Find("UI Root/finger").transform.position, ui);
		Run(7f);
		Assert.Equal("P001", Application.loadedLevelName);

		Load("Main", 4f);
		Tap(Sv.objs[3].transform.position);
		Run(7f);
		Assert.Contains(Application.loadedLevelName, new[] { "DanceScene", "EatScene", "PhotoScene" });
	}

	[Fact]
	public void TheCentredItemHoldsWhileTwoOverlapAndAMoveOnBothAxesCallsBackOnce()
	{
		Load("Main", 4f);
		// A wider midRadiu with the scroll at -4.5 puts two items in the centre zone; currentIndex
		// must keep its first pick over four frames.
		Sv.midRadiu = 1.2f;
		Sv.transform.position = new Vector3(-4.5f, 0f, 0f);
		int first = -1;
		for (int f = 0; f < 4; f++)
		{
			EngineHost.Step(1f / 30f);
			if (f == 0)
				first = Sv.currentIndex;
			Assert.Equal(first, Sv.currentIndex);
		}
		// With vertical also on, MoveTo animates both axes yet must call back once, not once per
		// axis.
		Sv.vertical = true;
		int calls = 0;
		Sv.MoveTo(2, 0.5f, Vector3.zero, () => calls++);
		Run(1f);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void AColumnFollowsADragInsideItsBounds()
	{
		// A column scene: scrolling on y only, 3-unit cells, start, end and midLine markers on y,
		// and five items with colliders for hits.
		EngineHost.RegisterScene("Column", () =>
		{
			GameObject camera = Child(null, "Main Camera", 0f, -6f, -10f);
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			UiCamera(new GameObject("UI Root")).cullingMask = 1 << 5;
			GameObject root = new GameObject("Root");
			ScrollView3D column = Child(root, "Scroll").AddComponent<ScrollView3D>();
			column.horizontal = false;
			column.cell = new Vector2(0f, 3f);
			column.moveOffset = new Vector2(0f, 1f);
			column.start = Child(root, "start", 0f, -2f);
			column.end = Child(root, "end", 0f, -8f);
			column.midLine = Child(root, "midLine", 0f, -5f);
			column.touchEvent = () => {};
			for (int i = 0; i < 5; i++)
			{
				GameObject item = Child(column.gameObject, "Item" + i);
				item.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
				item.AddComponent<ScrollItem3D>();
				item.AddComponent<NGUIEventDelegate>();
			}
		});
		Load("Column");
		Vector3 p = Sv.objs[1].transform.position;
		Drag(p, p + new Vector3(0f, 1f, 0f));
		Assert.InRange(Sv.transform.position.y, 0.8f, 1.2f);
	}

	[Fact]
	public void LocksHideWhenSpaIsBoughtOrTheSceneIsVideoUnlocked()
	{
		Load("Main");
		// Both locks show by default; a closed P003 reward video hides only the P003 lock, and
		// buying Spa hides the P005 lock.
		Assert.True(Art("P003_Lock").activeSelf && Art("P005_Lock").activeSelf);
		WJUtils.HostCloseRewardVideo("P003", 1);
		Load("Main");
		Assert.False(Art("P003_Lock").activeSelf);
		Assert.True(Art("P005_Lock").activeSelf);
		WJUtils.SetInAppPurchased(StoreTemplate.Tem("Spa").IapId, true);
		Load("Main");
		Assert.False(Art("P005_Lock").activeSelf);
	}
}
