/*
 * Builds the date scene and the drink prefab in code, then runs them by time: hearts are taken on
 * entry, a mask covers the swap of cameras and role sets, the talk box offers choices, and food
 * and drink are dragged to the princess and prince.
 */
using UnityEngine;
using Xunit;

public class EatTests : EngineTest
{
	public EatTests()
	{
		EngineHost.RegisterScene("EatScene", BuildEat);
		EngineHost.RegisterPrefab("Entities/Items/Prefab/drink", go => Cup(go, 1f));
	}

	/// <summary>
	/// Every tappable or draggable object gets a cube box collider of the given edge before its
	/// component is added.
	/// </summary>
	static T Box<T>(GameObject go, float size) where T : Component
	{
		go.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
		return go.AddComponent<T>();
	}

	static Camera Cam(GameObject go, bool main)
	{
		if (main)
			go.tag = "MainCamera";
		Camera c = go.AddComponent<Camera>();
		// Only main cameras are enabled; watch and origin stay disabled and serve as the positions
		// the main camera is compared with.
		c.enabled = main;
		return c;
	}

	// The cup as the drink prefab holds it: liquid and the two drinking poses inside; dragging comes on after a delay.
	static void Cup(GameObject go, float delay)
	{
		DrinkFood d = Box<DrinkFood>(go, 0.4f);
		// With no delay, dragging is on at once; the prefab's one-second delay is why a fresh cup
		// can be dragged only a second after it appears.
		go.AddComponent<LBDragRigidBody>().enabled = delay == 0f;
		if (delay > 0f)
			go.AddComponent<DelayEnable>().time = delay;
		d.water = Child(go, "water").AddComponent<FluidCtrl>();
		d.princeOffset = Child(go, "princeOffset", 1.2f, 0.5f);
		d.princessOffset = Child(go, "princessOffset", -1.2f, 0.5f);
	}

	// The date scene: two cameras and two role sets swapped by SwitchGameObject, food on the table, the talk box and the mask in the UI.
	static void BuildEat()
	{
		GameObject art = new GameObject("Art");
		GameObject first = Child(art, "Camera", 0f, 1f, -8f), cam = Child(art, "Camera1", 0f, 1f, -6f);
		Cam(first, true);
		Camera normal = Cam(cam, true);
		// Camera1 and Role2 start inactive; after the switch the test expects Camera and Role1
		// gone and Camera1 to be the main camera.
		cam.SetActive(false);
		GameObject role1 = Child(art, "Role1"), role2 = Child(art, "Role2");
		role2.SetActive(false);
		GameObject food = Child(art, "food");
		Box<LBDragRigidBody>(Child(food, "cake", -0.5f), 0.4f).gameObject.AddComponent<Food>();
		Cup(Child(food, "drink", 0.5f), 0f);

		GameObject ui = Child(null, "UI Root", 0f, 100f);
		Child(ui, "Camera", 0f, 0f, -10f).AddComponent<Camera>().orthographic = true;
		ui.transform.GetChild(0).gameObject.AddComponent<UICamera>();
		Child(ui, "mask").AddComponent<UISprite>().alpha = 0f;
		DampBox box = Child(ui, "box").AddComponent<DampBox>();
		for (int i = 0; i < 3; i++)
			Box<BoxItem>(Child(box.gameObject, "item" + i, i * 2f - 2f), 1.5f);

		SwitchGameObject sw = new GameObject("SwitchGameObject").AddComponent<SwitchGameObject>();
		sw.objects.AddRange(new[] { first, cam, role1, role2 });
		EatScene eat = new GameObject("PBase").AddComponent<EatScene>();
		eat.princess = Box<Princess>(Child(role2, "princess", -1.5f), 1f);
		eat.prince = Box<Prince>(Child(role2, "prince", 1.5f), 1f);
		eat.box = box;
		eat.normalCamera = normal;
		eat.watchCamera = Cam(Child(art, "watch", -1f, 0.5f, -3f), false);
		eat.originCamera = Cam(Child(art, "origin", 0f, 1f, -6f), false);
		eat.mFingerTip = Child(ui, "finger", 0f, -3f);
		eat.mFingerTipTarget = Child(ui, "fingerTarget", 2f, -3f);
	}

	static T Find<T>(string path) where T : Component
	{
		return GameObject.Find(path).GetComponent<T>();
	}

	static bool Played(string key)
	{
		return WJSound2D.Played.Contains("Audio/P008_" + key);
	}

	static void TapItem(int i)
	{
		Tap(GameObject.Find("UI Root/box/item" + i).transform.position, Find<Camera>("UI Root/Camera"));
	}

	// Loads the scene with 3 hearts and runs it up to eating (mask in, switch, mask out).
	static EatScene OpenToEating()
	{
		// 6.9 s is the sum 3.7 + 0.95 + 2.25, the point at which the first test finds the switch
		// done and the mask clear.
		GameProgressData.Instance.SaveCollectHeart(3);
		Load("EatScene");
		Run(6.9f);
		return GameObject.FindObjectOfType<EatScene>();
	}

	[Fact]
	public void DateTakesThreeHeartsSwitchesUnderTheMaskThenTalksAndEats()
	{
		GameProgressData.Instance.SaveCollectHeart(4);
		Load("EatScene");
		Assert.Equal(1, GameProgressData.Instance.GetCollectHeart());
		UISprite mask = Find<UISprite>("UI Root/mask");
		// Entry took three hearts (4 becomes 1); the mask stays clear for 3.7 s, is mid-fade by
		// 4.65 s and is clear again at 6.9 s with the sets swapped.
		Run(3.7f);
		Assert.Equal(0f, mask.alpha);
		Run(0.95f);
		Assert.InRange(mask.alpha, 0.01f, 0.9f);
		Assert.True(GameObject.Find("Art/Camera"));
		Run(2.25f);
		Assert.False(GameObject.Find("Art/Camera") || GameObject.Find("Art/Role1"));
		Assert.True(GameObject.Find("Art/Role2") && Camera.main.name == "Camera1");
		Assert.Equal(0f, mask.alpha, 3);
		EatScene eat = GameObject.FindObjectOfType<EatScene>();
		Assert.True(eat.box.IsOpen && Find<LBDragRigidBody>("Art/food/cake").enabled);
		Assert.False(eat.mFingerTip.activeSelf);
		Run(6.2f);
		Assert.True(eat.mFingerTip.activeSelf && Played("008"));

		// Choosing the second item plays princess_4, closes the box, hides the finger and locks
		// the cake until the reply 7.2 s later.
		TapItem(1);
		Assert.True(Played("princess_4"));
		Assert.False(eat.box.IsOpen || eat.mFingerTip.activeSelf || Find<LBDragRigidBody>("Art/food/cake").enabled);
		Run(7.2f);
		Assert.True(Played("prince_4") && eat.box.IsOpen && eat.princess.canEat);
		// The cake is dragged to the princess and is back in its place once she is no longer busy,
		// 2.1 s later.
		Drag(new Vector3(-0.5f, 0f, 0f), eat.princess.transform.position);
		Assert.True(Played("eat") && eat.princess.IsBusy);
		Run(2.1f);
		Assert.Equal(new Vector3(-0.5f, 0f, 0f), GameObject.Find("Art/food/cake").transform.position);
		Assert.False(eat.princess.IsBusy);
	}

	[Fact]
	public void FewHeartsShowTheDialogThatLeadsHomeAndTheDatePurchaseZeroesBothCounts()
	{
		GameProgressData.Instance.SaveCollectHeart(2);
		Load("EatScene");
		Assert.Equal(2, GameProgressData.Instance.GetCollectHeart());
		GameObject dialog = GameObject.Find("UI Root/HeartInfoDialog");
		// Two hearts are too few: none are taken and the dialog shows; tapping it hides it and
		// Main loads within four seconds.
		Tap(dialog.transform.position, Find<Camera>("UI Root/Camera"));
		Assert.False(dialog.activeSelf);
		Run(4f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal((int)PageNumber.EatScene, GameProgressData.SceneIndex);

		// With the Date purchase, two collected and two reward hearts must add up to zero, and no
		// dialog shows.
		WJUtils.SetInAppPurchased(StoreTemplate.Tem(new object[] { "Date" }).IapId, true);
		GameProgressData.Instance.SaveRewardHeart(2);
		Load("EatScene");
		Assert.Equal(0, GameProgressData.Instance.GetCollectHeart() + GameProgressData.Instance.GetRewardHeart());
		Assert.False(GameObject.Find("UI Root/HeartInfoDialog"));
	}

	[Fact]
	public void FirstChoiceEndsWithThePrincessLineSixAndReopensEating()
	{
		EatScene eat = OpenToEating();
		TapItem(0);
		// The first item moves the main camera to the watch camera's position and plays three
		// lines; about 3 s later eating reopens with the camera back at origin.
		Run(1.1f);
		Assert.Equal(eat.watchCamera.transform.position, Camera.main.transform.position);
		Run(6.2f);
		Assert.True(Played("princess_5") && Played("prince_5") && Played("princess_6"));
		Assert.False(eat.box.IsOpen || eat.prince.canEat);
		Run(3.2f);
		Assert.True(eat.box.IsOpen && eat.prince.canEat && Find<LBDragRigidBody>("Art/food/cake").enabled);
		Assert.Equal(eat.originCamera.transform.position, Camera.main.transform.position);
	}

	[Fact]
	public void DrunkCupGivesWayToAFreshOneThatDragsAfterItsDelay()
	{
		EatScene eat = OpenToEating();
		GameObject cup = GameObject.Find("Art/food/drink");
		FluidCtrl water = cup.GetComponent<DrinkFood>().water;
		Drag(cup.transform.position, eat.prince.transform.position);
		// A cup dropped on the prince takes the princeOffset local position (1.2, 0.5, 0) while he
		// drinks.
		Assert.Equal(new Vector3(1.2f, 0.5f, 0f), cup.transform.localPosition);
		Run(1f);
		Assert.InRange(water.transform.localScale.y, 0.3f, 0.7f);
		Run(1.1f);
		// After 2.1 s the drunk cup is destroyed and a prefab copy stands at (0.5, 0, 0), not yet
		// draggable.
		Assert.False(cup);
		cup = GameObject.Find("Art/food/drink");
		Assert.Equal(new Vector3(0.5f, 0f, 0f), cup.transform.position);
		Assert.False(cup.GetComponent<LBDragRigidBody>().enabled);
		Run(1f);
		Assert.True(cup.GetComponent<LBDragRigidBody>().enabled);

		// A cup dropped away from both roles is replaced by a fresh one at its place within 0.1 s.
		Drag(cup.transform.position, new Vector3(0f, 2f, 0f));
		Run(0.1f);
		Assert.False(cup);
		Assert.Equal(new Vector3(0.5f, 0f, 0f), GameObject.Find("Art/food/drink").transform.position);
	}
}
