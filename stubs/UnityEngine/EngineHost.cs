// Stand-in for Unity's engine API (not the real engine): the host API that plays the engine's part (scenes, prefabs, frames, screen, paths, log).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Action<GameObject>> prefabBuilders = new Dictionary<string, Action<GameObject>>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static List<string> Log { get; } = new List<string>();
		public static bool LogToConsole { get; set; } = true;
		public static bool RethrowExceptions { get; set; }
		public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "engine-standin-data");
		public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static void Reset()
		{
			foreach (var g in Engine.objects) foreach (var c in g.components) c.destroyed = true;
			foreach (var g in Engine.objects) g.destroyed = true;
			foreach (var p in prefabs.Values) p.destroyed = true;
			Engine.objects.Clear(); Engine.behaviours.Clear(); Engine.tickers.Clear(); Engine.destroyQueue.Clear();
			Engine.deferred.Clear(); Engine.invokes.Clear(); Engine.coroutines.Clear(); Engine.loads.Clear();
			Engine.deferDepth = Engine.assetDepth = 0;
			scenes.Clear(); prefabBuilders.Clear(); prefabs.Clear(); Resources.cache.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = Time.deltaTime = Time.fixedTime = Time.realtimeSinceStartup = 0;
			Time.frameCount = 0;
			Log.Clear();
			Application.loadedLevelName = "";
			RenderTexture.active = null;
			SetScreenSize(1024, 768);
			Seed(0);
		}
		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterPrefab(string path, Action<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }
		internal static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out var p)) return p;
			if (!prefabBuilders.TryGetValue(path, out var b)) return null;
			Engine.assetDepth++;
			try { p = new GameObject(Path.GetFileName(path)); prefabs[path] = p; b(p); }
			finally { Engine.assetDepth--; }
			return p;
		}
		public static void Step(float dt) => Engine.Step(dt);
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += dt) Engine.Step(dt);
		}
		public static void SetScreenSize(int w, int h) { Screen.width = w; Screen.height = h; }
		public static void Seed(int seed) => Random.InitState(seed);
		public static void SetPaused(bool paused)
		{
			foreach (var mb in Engine.behaviours.ToArray()) if (!mb.destroyed) Engine.Call(mb, "OnApplicationPause", paused);
			foreach (var mb in Engine.behaviours.ToArray()) if (!mb.destroyed) Engine.Call(mb, "OnApplicationFocus", !paused);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is a fixed 1024 by 768 that only EngineHost.SetScreenSize changes, whereas
		/// Unity reports the size of the actual window or display.
		/// </summary>
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);
		public static void InitState(int seed) => rng = new System.Random(seed);
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		/// <summary>
		/// The result can equal min but never max, unlike Unity's float Range, where max is
		/// inclusive.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this in-memory dictionary and are lost when the process ends, unlike
		/// Unity, which saves PlayerPrefs to disk between runs.
		/// </summary>
		static readonly Dictionary<string, object> d = new Dictionary<string, object>();
		public static void SetInt(string key, int value) => d[key] = value;
		public static void SetString(string key, string value) => d[key] = value;
		public static int GetInt(string key, int defaultValue) => d.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue) => d.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void DeleteAll() => d.Clear();
	}

	public class TextAsset : Object
	{
		public string text { get; }
		internal TextAsset(string text) { this.text = text; }
		public override string ToString() => text;
	}

	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		public static Object Load(string path) => EngineHost.Prefab(path);
		// Text assets are read from ResourcesFolder (path plus any extension); other types are blank placeholders (Texture: a Texture2D).
		public static T Load<T>(string path) where T : Object
		{
			Type t = typeof(T) == typeof(Texture) ? typeof(Texture2D) : typeof(T);
			if (cache.TryGetValue((path, t), out var o)) return (T)o;
			if (t == typeof(TextAsset))
			{
				string dir = Path.Combine(EngineHost.ResourcesFolder, Path.GetDirectoryName(path) ?? ""), file = Path.GetFileName(path);
				if (Directory.Exists(dir))
					foreach (var f in Directory.GetFiles(dir))
						if (Path.GetFileNameWithoutExtension(f) == file || Path.GetFileName(f) == file)
							return (T)(cache[(path, t)] = new TextAsset(File.ReadAllText(f)) { name = file });
				return null;
			}
			o = (Object)Activator.CreateInstance(t, true);
			o.name = path;
			return (T)(cache[(path, t)] = o);
		}
		/// <summary>
		/// Nothing is unloaded here, and the operation is already done when returned; Unity unloads
		/// unreferenced assets and finishes the operation later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}
}
