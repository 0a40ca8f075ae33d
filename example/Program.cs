// The start: plays the engine's part. It registers the scenes on the boot path (the engine's scene
// data, which the project does not ship), runs the frame loop and prints what happened.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds each scene's objects from code and registers the builders with EngineHost by scene name
/// or prefab path.
/// </summary>
public static class Scenes
{
	public const string Boot = "Boot";

	public static void RegisterAll()
	{
		EngineHost.RegisterScene(Boot, BuildBoot);
		EngineHost.RegisterScene("TitleCg", () => new GameObject("TitleCg"));
		// The builders take no arguments, so the loading scene's fade type is fixed here inside a
		// lambda.
		EngineHost.RegisterScene("LoadingScene", () => BuildLoading(LoadingScene.FadeType.Fade_01));
		EngineHost.RegisterScene("LoadingBlankScene", () => new GameObject("LoadingBlankScene").AddComponent<LoadingBlankScene>());
		EngineHost.RegisterScene("Main", () => BuildMain());
		// BuildMain loads this path through Resources.Load, so RegisterAll must run before the
		// Main scene is built.
		EngineHost.RegisterPrefab("Prefabs/Heart", go => go.AddComponent<ParabolaMove>());
		EngineHost.RegisterPrefab("Particles/home/choice", go => go.AddComponent<ParticleSystem>());
	}

	/// <summary>
	/// A null parent leaves the object at the top level, where its local position is also its world
	/// position.
	/// </summary>
	public static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// The cube collider of edge size gives touch raycasts something to hit before the component T
	/// is added and returned.
	/// </summary>
	static T Box<T>(GameObject go, float size) where T : Component
	{
		go.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
		return go.AddComponent<T>();
	}

	// The boot scene: ApplicationScene and the objects OnApplicationStart finds.
	public static void BuildBoot()
	{
		new GameObject("ApplicationScene").AddComponent<ApplicationScene>();
		foreach (string name in new[] { "Libiigame", "Libiigame_1", "ReviewVersion", "ChinaVersion" })
			new GameObject(name);
	}

	// The loading scene as Loading.cs expects it: a "Loading" page with its open/close animation and a "Camera".
	public static void BuildLoading(LoadingScene.FadeType type)
	{
		GameObject root = new GameObject("LoadingScene");
		root.AddComponent<LoadingScene>().LoadingFadeType = type;
		Child(root, "Loading").AddComponent<Animation>();
		Child(root, "Camera").AddComponent<Camera>();
		Child(root, "ReviewVersion");
	}

	// The home menu: MainScene, its 3D scroll of seven items, the heart box, the heart slots and the finger hint.
	public static MainScene BuildMain()
	{
		GameObject camera = Child(null, "Main Camera", 0f, 0f, -10f);
		camera.tag = "MainCamera";
		// Every layer except 5 is drawn here; the UI camera below draws only layer 5, the layer
		// the finger is put on.
		camera.AddComponent<Camera>().cullingMask = ~(1 << 5);
		camera.AddComponent<CustomFollow>();

		GameObject uiRoot = new GameObject("UI Root");
		GameObject uiCamera = Child(uiRoot, "Camera", 0f, 0f, -10f);
		Camera ui = uiCamera.AddComponent<Camera>();
		ui.orthographic = true;
		ui.cullingMask = 1 << 5;
		uiCamera.AddComponent<UICamera>();
		GameObject finger = Child(uiRoot, "finger", 0f, -3f, 0f);
		finger.layer = 5;
		Box<NGUIEventDelegate>(finger, 0.5f);
		finger.AddComponent<SkeletonAnimation>();

		GameObject art = new GameObject("Art");
		Child(art, "P003_Lock");
		Child(art, "P005_Lock");
		for (int i = 0; i < 3; i++)
			Child(art, "DateFinger_" + i).AddComponent<SkeletonAnimation>();

		GameObject scrollRoot = Child(art, "ScrollRoot");
		ScrollView3D scroll = Child(scrollRoot, "Scroll").AddComponent<ScrollView3D>();
		scroll.vertical = false;
		// The cell width of 3 matches the spacing of the items made below, and start and end sit
		// at x = -4 and 4.
		scroll.cell = new Vector2(3f, 0f);
		scroll.moveOffset = new Vector2(1f, 0f);
		scroll.start = Child(scrollRoot, "start", -4f);
		scroll.end = Child(scrollRoot, "end", 4f);
		scroll.midLine = Child(scrollRoot, "midLine");
		scroll.midRadiu = 0.4f;
		for (int i = 0; i < 7; i++)
		{
			// Items sit at x = 0, 3, ..., 18. GetChild(i) returns the item just made because
			// Scroll has no other children.
			Box<ScrollItem3D>(Child(scroll.gameObject, "Item" + i, 3f * i), 2f);
			scroll.transform.GetChild(i).gameObject.AddComponent<NGUIEventDelegate>();
		}

		DampBox box = Child(art, "DampBox", 0f, 2f, -1f).AddComponent<DampBox>();
		for (int i = 0; i < 3; i++)
			Box<BoxItem>(Child(box.gameObject, "BoxItem" + i, i - 1f, 1f), 0.8f);

		MainScene main = new GameObject("PBase").AddComponent<MainScene>();
		main.scroll = scroll;
		main.box = box;
		main.guide = Child(uiRoot, "guide");
		main.guide.SetActive(false);
		main.prefab = Resources.Load("Prefabs/Heart") as GameObject;
		for (int i = 0; i < 3; i++)
		{
			// The heart slots sit at x = -1, 0 and 1 and start hidden.
			GameObject slot = Child(art, "Heart" + i, i - 1f, 3.5f);
			slot.SetActive(false);
			main.heartList.Add(slot);
		}
		return main;
	}
}

public static class Program
{
	public static void Main()
	{
		// Reset comes first so that a previous run's scenes and prefabs are cleared before
		// registering and loading the boot scene.
		EngineHost.Reset();
		Scenes.RegisterAll();
		Application.LoadLevel(Scenes.Boot);
		List<string> seen = new List<string> { Application.loadedLevelName };
		bool titleGone = false;
		// 600 frames of 1/30 s each simulate 20 seconds.
		for (int frame = 0; frame < 30 * 20; frame++)
		{
			EngineHost.Step(1f / 30f);
			// A name is appended only when the scene changes, so repeated frames in one scene add
			// nothing.
			if (seen[seen.Count - 1] != Application.loadedLevelName)
				seen.Add(Application.loadedLevelName);
			// titleGone makes the simulated tap happen once, even if TitleCg stays loaded for more
			// frames.
			if (!titleGone && Application.loadedLevelName == "TitleCg")
			{
				// The title screen's tap.
				titleGone = true;
				LoadingScene.GotoScene("Main");
			}
		}
		System.Console.WriteLine("== scenes loaded: " + string.Join(" -> ", seen));
		System.Console.WriteLine("== sounds played: " + string.Join(", ", WJSound2D.Played));
		System.Console.WriteLine("== native requests: " + string.Join(", ", WJUtils.Requests));
		System.Console.WriteLine("== purchases: Spa " + Common.IsSpaPurchased() + ", Date " + Common.IsDatePurchased() + ", all " + Common.IsInAppPurchased());
	}
}
