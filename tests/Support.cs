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
		SetStatic(typeof(LoadingScene), "sCurScene", "TitleCg");
		SetStatic(typeof(Common), "s_chartBoostCount", 0);
		GameProgressData.SceneIndex = (int)PageNumber.Main;
		GameProgressData.GameLevel = 0;
		GameProgressData.CurrentVideoIndex = -1;
		Scenes.RegisterAll();
	}

	protected static void SetStatic(System.Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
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

	protected static void Drag(Vector3 fromWorld, Vector3 toWorld, Camera camera = null, int steps = 10)
	{
		Camera c = camera ?? Camera.main;
		Vector2 a = c.WorldToScreenPoint(fromWorld), b = c.WorldToScreenPoint(toWorld);
		UICamera.HostTouchDown(a);
		EngineHost.Step(1f / 30f);
		for (int i = 1; i <= steps; i++)
		{
			UICamera.HostTouchMove(Vector2.Lerp(a, b, i / (float)steps));
			EngineHost.Step(1f / 30f);
		}
		UICamera.HostTouchUp(b);
		EngineHost.Step(1f / 30f);
	}
}
