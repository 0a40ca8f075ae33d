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
		// Raised each frame after the MonoBehaviour Updates / LateUpdates (for the tween stand-ins), and by Reset.
		public static event Action OnUpdate, OnLateUpdate, OnReset;
		internal static void RaiseUpdate() => OnUpdate?.Invoke();
		internal static void RaiseLateUpdate() => OnLateUpdate?.Invoke();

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
			Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0;
			Log.Clear();
			Application.loadedLevelName = "";
			RenderTexture.active = null;
			SetScreenSize(1024, 768);
			Seed(0);
			OnReset?.Invoke();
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
			foreach (var mb in Engine.behaviours.ToArray()) if (!mb.destroyed) Engine.Call(mb, "OnApplicationPause", paused, true);
			foreach (var mb in Engine.behaviours.ToArray()) if (!mb.destroyed) Engine.Call(mb, "OnApplicationFocus", !paused, true);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);
		public static void InitState(int seed) => rng = new System.Random(seed);
		public static float value => (float)rng.NextDouble();
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> d = new Dictionary<string, object>();
		public static void SetInt(string key, int value) => d[key] = value;
		public static void SetFloat(string key, float value) => d[key] = value;
		public static void SetString(string key, string value) => d[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => d.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => d.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => d.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => d.ContainsKey(key);
		public static void DeleteKey(string key) => d.Remove(key);
		public static void DeleteAll() => d.Clear();
		public static void Save() { }
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public byte[] bytes { get; }
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] b) { bytes = b; text = System.Text.Encoding.UTF8.GetString(b).TrimStart('\uFEFF'); }
		public override string ToString() => text;
	}

	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		public static Object Load(string path) => EngineHost.Prefab(path) ?? Load(path, typeof(TextAsset));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type t)
		{
			var p = EngineHost.Prefab(path);
			if (p != null && t.IsAssignableFrom(typeof(GameObject))) return p;
			if (p != null && typeof(Component).IsAssignableFrom(t)) return p.GetComponent(t);
			if (cache.TryGetValue((path, t), out var o)) return o;
			if (t == typeof(TextAsset) || t == typeof(Object))
			{
				string dir = Path.Combine(EngineHost.ResourcesFolder, Path.GetDirectoryName(path) ?? ""), file = Path.GetFileName(path);
				if (Directory.Exists(dir))
					foreach (var f in Directory.GetFiles(dir))
						if (Path.GetFileNameWithoutExtension(f) == file || Path.GetFileName(f) == file)
							return cache[(path, t)] = new TextAsset(File.ReadAllBytes(f)) { name = file };
				return null;
			}
			if (t == typeof(Texture)) t = typeof(Texture2D);
			if (t.IsAbstract || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject) || t.GetConstructor(BindingFlags, null, Type.EmptyTypes, null) == null) return null;
			o = (Object)Activator.CreateInstance(t, true);
			o.name = path;
			return cache[(path, t)] = o;
		}
		const System.Reflection.BindingFlags BindingFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string name)
		{
			int i = names.IndexOf(name);
			if (i < 0 && !string.IsNullOrEmpty(name) && names.Count < 32) { names.Add(name); i = names.Count - 1; }
			return i;
		}
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}
}
