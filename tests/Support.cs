using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world: tests run one at a time, each on a fresh world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
	protected EngineTest()
	{
		EngineHost.Reset();
		EngineHost.LogToConsole = false;
		EngineHost.RethrowExceptions = true;
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + GetType().Name);
		if (Directory.Exists(EngineHost.PersistentDataPath))
			Directory.Delete(EngineHost.PersistentDataPath, true);
		WJUtils.HostReset();
		LoadingScene.IsLoading = false;
		Field(typeof(LoadingScene), "sCurScene").SetValue(null, "TitleCg");
		Field(typeof(Common), "s_chartBoostCount").SetValue(null, 0);
		GameProgressData.SceneIndex = (int)PageNumber.Main;
		GameProgressData.GameLevel = 0;
		GameProgressData.CurrentVideoIndex = -1;
		Scenes.RegisterAll();
	}

	// A private field, static or not, of a game class: state a test sets up or reads.
	protected static FieldInfo Field(System.Type type, string name)
	{
		return type.GetField(name, BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic);
	}

	protected static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f, float z = 0f)
	{
		return Scenes.Child(parent, name, x, y, z);
	}

	// The NGUI camera of a UI root: orthographic, one unit a pixel of a 768-high screen.
	protected static Camera UiCamera(GameObject root, string name = "Camera", float z = -10f)
	{
		GameObject go = Child(root, name, 0f, 0f, z);
		Camera c = go.AddComponent<Camera>();
		c.orthographic = true;
		c.orthographicSize = 384f;
		go.AddComponent<UICamera>();
		return c;
	}

	// A flat tap target, size by size, on a UI object.
	protected static BoxCollider Pad(GameObject go, float size)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(size, size, 1f);
		return b;
	}

	// Loads a scene the way the engine would and runs its first frames.
	protected static void Load(string scene, float seconds = 0.1f)
	{
		Application.LoadLevel(scene);
		EngineHost.Run(seconds);
	}

	protected static void Run(float seconds)
	{
		EngineHost.Run(seconds);
	}

	// A tap at the screen point of a world position, seen through the given camera (Camera.main by default).
	protected static void Tap(Vector3 world, Camera camera = null)
	{
		Vector2 p = (camera ?? Camera.main).WorldToScreenPoint(world);
		UICamera.HostTouchDown(p);
		EngineHost.Step(1f / 30f);
		UICamera.HostTouchUp(p);
		EngineHost.Step(1f / 30f);
	}

	protected static void Drag(Vector3 fromWorld, Vector3 toWorld, Camera camera = null)
	{
		Camera c = camera ?? Camera.main;
		Vector2 a = c.WorldToScreenPoint(fromWorld), b = c.WorldToScreenPoint(toWorld);
		UICamera.HostTouchDown(a);
		EngineHost.Step(1f / 30f);
		for (int i = 1; i <= 10; i++)
		{
			UICamera.HostTouchMove(Vector2.Lerp(a, b, i / 10f));
			EngineHost.Step(1f / 30f);
		}
		UICamera.HostTouchUp(b);
		EngineHost.Step(1f / 30f);
	}
}
