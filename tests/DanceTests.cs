/*
 * Builds the manual and automatic dance scenes in code, registers them in the constructor, and
 * plays them with taps and drags through the NGUI camera. BuildStage is shared by both;
 * BuildManual adds the four-slot bar, the move and effect lists, Next and the save popup, while
 * BuildAuto adds only a pause button. The tests check the bar order, the Animator states that
 * Watch records, the saved XML and the loaded level.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DanceTests : EngineTest
{
	// The UI root seen by an orthographic NGUI camera (1 unit = 1 pixel), the page controller, the
	// role (Animator, effect "Star") seen by the main camera that follows it, its director, and the
	// fireworks in the object registry.
	static T BuildStage<T>(out GameObject ui) where T : DirectorManual
	{
		ui = new GameObject("UI Root");
		UiCamera(ui);
		new GameObject("PMiniGame").AddComponent<PMiniGame>().pageNumber = PageNumber.DanceScene;
		GameObject roleCamera = Child(null, "RoleCamera", 0f, 1f, -10f);
		roleCamera.tag = "MainCamera";
		roleCamera.AddComponent<Camera>();
		roleCamera.AddComponent<AnimationCamera>();
		GameObject role = new GameObject("Role");
		role.AddComponent<Animator>();
		Child(role, "Star").SetActive(false);
		GameObject fire = new GameObject("FireWork");
		fire.SetActive(false);
		// The fireworks start inactive and are listed under "Dance"; the manual and cancel tests
		// expect them to be found once the dance ends.
		new GameObject("ActiveObject").AddComponent<ActiveObject>().activeList.List.Add(new ActiveObject.ActiveOption { listName = "Dance", objList = { fire } });
		T d = role.AddComponent<T>();
		// There is one duration per move index, and it follows the move through the bar: after the
		// order becomes 1, 2, 0 the slot values read 1.2, 1.4 and 1.
		d.durations = new[] { 1f, 1.2f, 1.4f };
		return d;
	}

	static GameObject Button(GameObject parent, string name, float x, float y, EventDelegate.Callback call)
	{
		GameObject go = Child(parent, name, x, y);
		Pad(go, 60f);
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(call));
		return go;
	}

	static ScrollLayer Layer(GameObject ui, string name, params string[] keys)
	{
		ScrollLayer layer = Child(ui, name, 400f).AddComponent<ScrollLayer>();
		layer.gameObject.AddComponent<KeepSideWidget>();
		for (int k = 0; k < keys.Length; k++)
		{
			// Items stack 150 units apart from the top, so three keys land at y 150, 0 and -150,
			// each with an Icon child that holds the sprite and the 100-unit collider.
			GameObject icon = Child(Child(layer.gameObject, keys[k], 0f, 150f - 150f * k), "Icon");
			icon.AddComponent<UISprite>().spriteName = "icon" + k;
			Pad(icon, 100f);
			icon.transform.parent.gameObject.AddComponent<ScrollItem>();
		}
		return layer;
	}

	static void BuildManual()
	{
		GameObject ui;
		SceneManual m = new GameObject("SceneManual").AddComponent<SceneManual>();
		m.roleController = BuildStage<DirectorManual>(out ui);
		m.bar = Child(Child(ui, "Screen_Top", 0f, 300f), "Bar").AddComponent<DisplayBar>();
		m.bar.gameObject.AddComponent<KeepSideWidget>();
		m.bar.runSliderEffect = true;
		m.bar.close = Resources.Load("Prefabs/Close") as GameObject;
		for (int i = 0; i < 4; i++)
		{
			// Slots sit 113 units apart starting at x -398, giving -398, -285, -172 and -59, under
			// the bar at y 300.
			GameObject slot = Child(m.bar.gameObject, "Item" + (i + 1), -398f + 113f * i, -60f, 1f);
			Pad(slot, 100f);
			RadioSlider rs = slot.AddComponent<BarItem>().userData = Child(slot, "Slider").AddComponent<RadioSlider>();
			rs.forground = Child(rs.gameObject, "Fill").AddComponent<UISprite>();
			if (i < 3)
				rs.thumb = Child(rs.gameObject, "Thumb").AddComponent<ThumbFollow>();
		}
		m.scrollLayer = Layer(ui, "Moves", "Moveprincess_01", "Moveprincess_02", "Moveprincess_03");
		m.container = Layer(ui, "Effects", "Star");
		GameObject next = Button(ui, "Next", 400f, -300f, m.OnClickNext);
		next.AddComponent<UISprite>();
		// Next starts with a zero-size collider; the manual test expects it to grow only while all
		// four slots hold a move.
		next.GetComponent<BoxCollider>().size = Vector3.zero;
		m.nextBtn = next.AddComponent<KeepSideWidget>();
		Child(ui, "NullPop").AddComponent<NullPop>();
		GameObject popGo = Child(ui, "SavePop");
		popGo.SetActive(false);
		SavePop pop = popGo.AddComponent<SavePop>();
		pop.manual = m;
		m.roleController.savePop = pop;
		Button(popGo, "Save", -100f, 0f, pop.SaveVideo);
		Button(popGo, "Cancel", 100f, 0f, pop.CancelSave);
	}

	static void BuildAuto()
	{
		GameObject ui;
		SceneAuto a = new GameObject("SceneAuto").AddComponent<SceneAuto>();
		a.roleController = BuildStage<DirectorAuto>(out ui);
		a.pause = Button(ui, "Pause", 450f, 330f, a.PauseDance);
	}

	public DanceTests()
	{
		EngineHost.RegisterScene("Manual", BuildManual);
		EngineHost.RegisterScene("Auto", BuildAuto);
		EngineHost.RegisterScene("Photo", () => new GameObject("Photo"));
		EngineHost.RegisterPrefab("Prefabs/Close", go =>
		{
			go.name = "Close";
			go.AddComponent<UIButton>();
			Pad(go, 30f).center = new Vector3(0f, 0f, -1f);
		});
	}

	static Vector3 Pos(string path)
	{
		return GameObject.Find(path).transform.position;
	}

	static BarItem[] Slots()
	{
		return Object.FindObjectOfType<DisplayBar>().GetComponentsInChildren<BarItem>();
	}

	static Vector3 Icon(string item)
	{
		// Taps and drags aim at the item's icon, which carries the collider, not at the item root.
		return GameObject.Find(item).GetComponent<ScrollItem>().mIcon.transform.position;
	}

	static void TapMove(int move)
	{
		// Move 0 maps to Moveprincess_01; the 0.3 s run lets the tap take effect.
		Tap(Icon("UI Root/Moves/Moveprincess_0" + (move + 1)), UICamera.mainCamera);
		Run(0.3f);
	}

	static List<int> Order()
	{
		return Object.FindObjectOfType<DisplayBar>().getOrder();
	}

	// Runs frames and records each new state of the role's Animator.
	static void Watch(float seconds, List<string> seen)
	{
		Animator anim = GameObject.Find("Role").GetComponent<Animator>();
		// Steps at 30 frames per second, about 75 steps for 2.5 s, and adds a state only when it
		// differs from the last one, so seen holds the run of distinct states.
		for (float t = 0f; t < seconds; t += 1f / 30f)
		{
			EngineHost.Step(1f / 30f);
			if (seen.Count == 0 || seen[seen.Count - 1] != anim.CurrentState)
				seen.Add(anim.CurrentState);
		}
	}

	[Fact]
	public void ManualDanceArrangesMovesDancesThemSavesAndGoesHome()
	{
		Load("Manual");
		Transform bar = GameObject.Find("UI Root/Screen_Top/Bar").transform;
		// The bar starts off-screen above y 700 and has slid into place after four seconds.
		Assert.True(bar.localPosition.y > 700f);
		Run(4f);
		Assert.Equal(Vector3.zero, bar.localPosition);
		Animator anim = GameObject.Find("Role").GetComponent<Animator>();
		BoxCollider next = GameObject.Find("UI Root/Next").GetComponent<BoxCollider>();

		TapMove(0);
		Assert.Equal("Dance0", anim.CurrentState);
		RadioSlider slider = Slots()[0].userData;
		// At 0.3 s into the one-second first move the slider is partly filled; a second later it
		// is hidden and the slot shows the icon0a sprite.
		Assert.InRange(slider.forground.fillAmount, 0.3f, 0.99f);
		Run(1f);
		Assert.False(slider.forground.gameObject.activeSelf);
		Assert.Equal("icon0a", Slots()[0].node.GetComponent<UISprite>().spriteName);
		TapMove(1);
		// Dropping move 2 on the first slot puts it in front, so the order is 2, 0, 1 and the role
		// switches to Dance2.
		Drag(Icon("UI Root/Moves/Moveprincess_03"), Slots()[0].transform.position, UICamera.mainCamera);
		Run(0.6f);
		Assert.Equal(new List<int> { 2, 0, 1 }, Order());
		Assert.Equal("Dance2", anim.CurrentState);
		Assert.Equal(Slots()[2].transform.localPosition.x, Slots()[2].node.transform.localPosition.x, 1);
		Assert.Equal(Vector3.zero, next.size);
		TapMove(0);
		Assert.NotEqual(Vector3.zero, next.size);
		// Tapping the button in the second slot's node removes that move: 2, 0, 1, 0 becomes 2, 1,
		// 0, and Next shrinks again.
		Tap(Slots()[1].node.GetComponentInChildren<UIButton>().transform.position, UICamera.mainCamera);
		Run(0.6f);
		Assert.Equal(new List<int> { 2, 1, 0 }, Order());
		Assert.Equal(Vector3.zero, next.size);
		TapMove(2);
		TapMove(1);
		// Move 2 fills the fourth slot and move 1, a fifth, is refused: the order keeps four
		// entries and NullPop shows.
		Assert.True(GameObject.Find("UI Root/NullPop"));
		Assert.Equal(new List<int> { 2, 1, 0, 2 }, Order());
		Run(2f);

		Tap(Pos("UI Root/Next"), UICamera.mainCamera);
		List<string> seen = new List<string>();
		Watch(2.5f, seen);
		Tap(Icon("UI Root/Effects/Star"), UICamera.mainCamera);
		Assert.True(GameObject.Find("Role/Star"));
		Watch(5f, seen);
		// The dance plays the bar order 2, 1, 0, 2 between two idles; tapping Star during the
		// dance turns on the role's effect.
		Assert.Equal(new List<string> { "Idle", "Dance2", "Dance1", "Dance0", "Dance2", "Idle" }, seen);
		Assert.True(GameObject.Find("FireWork"));
		Assert.False(GameObject.Find("UI Root/Screen_Top/Bar"));
		Tap(Pos("UI Root/SavePop/Save"), UICamera.mainCamera);
		Run(0.5f);
		// Save writes Dance0.xml holding the order and the effect, whose location is Star.
		SavedType saved = (SavedType)GameUtils.LoadFromXml(EngineHost.PersistentDataPath + "/Dance0.xml", typeof(SavedType));
		Assert.Equal(new List<int> { 2, 1, 0, 2 }, saved.orderList);
		Assert.Equal("Star", saved.typeList[0].location);
		Assert.False(GameObject.Find("UI Root/SavePop"));

		Tap(Pos("UI Root/Next"), UICamera.mainCamera);
		Run(4f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal((int)PageNumber.DanceScene, GameProgressData.SceneIndex);
	}

	[Fact]
	public void BarSlotsRearrangeDeleteFillFromTheFrontAndRefuseWhenFull()
	{
		Load("Manual", 4f);
		TapMove(0);
		TapMove(1);
		TapMove(2);
		Run(1.5f);
		// Dragging the first node onto the third slot moves it to the end: 0, 1, 2 becomes 1, 2,
		// 0, and the durations follow their moves.
		Drag(Slots()[0].node.transform.position, Slots()[2].transform.position, UICamera.mainCamera);
		Run(0.6f);
		Assert.Equal(new List<int> { 1, 2, 0 }, Order());
		Assert.Equal(new[] { 1.2f, 1.4f, 1f }, new[] { Slots()[0].value, Slots()[1].value, Slots()[2].value });
		Assert.Equal("Dance0", GameObject.Find("Role").GetComponent<Animator>().CurrentState);
		for (int i = 0; i < 3; i++)
			Assert.Equal(Slots()[i].transform.localPosition.x, Slots()[i].node.transform.localPosition.x, 1);
		// Dropping a node away from the bar, at y -200, deletes it: 1, 2, 0 becomes 2, 0.
		Drag(Slots()[0].node.transform.position, new Vector3(0f, -200f, 0f), UICamera.mainCamera);
		Run(0.6f);
		Assert.Equal(new List<int> { 2, 0 }, Order());
		Assert.Equal(Slots()[0].transform.localPosition.x, Slots()[0].node.transform.localPosition.x, 1);
		// A drop on the empty fourth slot lands in the first free slot, the third, giving 2, 0, 1.
		Drag(Icon("UI Root/Moves/Moveprincess_02"), Slots()[3].transform.position, UICamera.mainCamera);
		Run(0.6f);
		Assert.Equal(new List<int> { 2, 0, 1 }, Order());
		Assert.Equal(Slots()[2].transform.localPosition.x, Slots()[2].node.transform.localPosition.x, 1);

		TapMove(0);
		Assert.False(GameObject.Find("UI Root/NullPop"));
		// With four moves in the bar a further drop is refused and NullPop appears.
		Drag(Icon("UI Root/Moves/Moveprincess_02"), Slots()[1].transform.position, UICamera.mainCamera);
		Run(0.6f);
		Assert.Equal(new List<int> { 2, 0, 1, 0 }, Order());
		Assert.True(GameObject.Find("UI Root/NullPop"));
	}

	[Fact]
	public void CancelledSaveGoesOnWithoutAFile()
	{
		Load("Manual", 4f);
		// Four taps of move 0 fill the bar; seven seconds cover the dance up to the save popup.
		for (int i = 0; i < 4; i++)
			TapMove(0);
		Run(1f);
		Tap(Pos("UI Root/Next"), UICamera.mainCamera);
		Run(7f);
		Tap(Pos("UI Root/SavePop/Cancel"), UICamera.mainCamera);
		Run(1f);
		Assert.False(GameObject.Find("UI Root/SavePop"));
		Assert.True(GameObject.Find("FireWork"));
		Assert.False(Directory.Exists(EngineHost.PersistentDataPath) && Directory.GetFiles(EngineHost.PersistentDataPath).Length > 0);
	}

	[Fact]
	public void AutoDanceReplaysTheSavedDancePausesAndGoesToPhoto()
	{
		// A saved record with order 1, 0 and a Star effect, chosen by CurrentVideoIndex 3 through
		// the file name Dance3.xml.
		RoleXML xml = new GameObject("Record").AddComponent<RoleXML>();
		xml.savedType.orderList.AddRange(new[] { 1, 0 });
		xml.savedType.typeList.Add(new SavedType.InnerType(0.5f, "Star"));
		xml.SaveXML(EngineHost.PersistentDataPath + "/Dance3.xml");
		GameProgressData.CurrentVideoIndex = 3;
		Load("Auto");
		List<string> seen = new List<string>();
		Watch(2.2f, seen);
		Assert.True(GameObject.Find("Role/Star"));
		Tap(Pos("UI Root/Pause"), UICamera.mainCamera);
		Watch(3f, seen);
		// The first recorded state is null, before any dance starts; during the three paused
		// seconds nothing after Dance1 is recorded.
		Assert.Equal(new List<string> { null, "Dance1" }, seen);
		Tap(Pos("UI Root/Pause"), UICamera.mainCamera);
		Watch(2.3f, seen);
		Assert.Equal(new List<string> { null, "Dance1", "Dance0", "Idle" }, seen);
		Assert.Equal(-1, GameProgressData.CurrentVideoIndex);
		Run(4f);
		Assert.Equal("Photo", Application.loadedLevelName);
	}
}
