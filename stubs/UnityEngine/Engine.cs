// Stand-in for Unity's engine API (not the real engine): frame loop, MonoBehaviour lifecycle, Invoke, coroutines, scenes, Time, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal interface ITick { void Tick(float dt); }

	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Component> tickers = new List<Component>();
		internal static List<(Object o, float t)> destroyQueue = new List<(Object, float)>();
		internal static List<Component> deferred = new List<Component>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(string name, bool additive, AsyncOperation op)> loads = new List<(string, bool, AsyncOperation)>();
		internal static int deferDepth, assetDepth;
		internal static bool inFrame;

		internal class Invocation { public MonoBehaviour mb; public string name; public float due, rate; }

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb && !c.go.isAsset) behaviours.Add(mb);
			if (c is ITick && !c.go.isAsset) tickers.Add(c);
			if (c.go.isAsset) return;
			if (deferDepth > 0) deferred.Add(c); else TryAwake(c);
		}
		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			var l = deferred; deferred = new List<Component>();
			foreach (var c in l) TryAwake(c);
		}
		internal static void TryAwake(Component c)
		{
			if (c.destroyed || c.go == null || !c.go.activeInHierarchy || c.go.isAsset) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.awoken) return;
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable");
			}
			else if (c is IAwake a && !c.awoken) { c.awoken = true; a.Awake(); }
		}
		internal static void ActiveChanged(GameObject go, bool on)
		{
			foreach (var t in go.GetComponentsInChildren<Transform>(true))
			{
				var g = t.gameObject;
				if (!ChainActive(g, go)) continue;
				foreach (var c in g.components.ToArray())
				{
					if (on) { if (c is MonoBehaviour m && m.awoken) { if (m.enabled) Call(m, "OnEnable"); } else if (deferDepth > 0) deferred.Add(c); else TryAwake(c); }
					else if (c is MonoBehaviour mb)
					{
						coroutines.RemoveAll(r => r.owner == mb);
						if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
					}
				}
			}
		}

		static bool ChainActive(GameObject g, GameObject top)
		{
			for (var t = g.transform; t.gameObject != top; t = t.parent) if (!t.gameObject.activeSelf) return false;
			return true;
		}
		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject go)
			{
				var all = go.GetComponentsInChildren<Transform>(true);
				foreach (var t in all) KillComponents(t.gameObject);
				foreach (var t in all) { t.gameObject.destroyed = true; objects.Remove(t.gameObject); }
				go.transform.Detach();
			}
			else if (o is Transform) DestroyNow(((Transform)o).gameObject);
			else if (o is Component c)
			{
				Kill(c); c.go?.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void KillComponents(GameObject g) { foreach (var c in g.components.ToArray()) Kill(c); }
		static void Kill(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (mb.enabled && mb.go.activeInHierarchy) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			c.destroyed = true;
			if (c is MonoBehaviour m) { behaviours.Remove(m); coroutines.RemoveAll(r => r.owner == m); invokes.RemoveAll(i => i.mb == m); }
			if (c is ITick) tickers.Remove(c);
		}

		// Components of type t on active objects (the callers look for components only).
		internal static IEnumerable<Component> FindAll(Type t)
		{
			foreach (var g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (var c in g.components.ToArray()) if (t.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new();
		internal static MethodInfo Method(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var m)) return m;
			for (var b = t; b != null && m == null; b = b.BaseType)
				foreach (var mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition && (m == null || mi.GetParameters().Length > 0)) m = mi;
			return methods[(t, name)] = m;
		}
		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			var m = Method(mb.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException ex) { Report(ex.InnerException ?? ex); }
			catch (ArgumentException ex) { Report(ex); }
			return true;
		}
		internal static void Report(Exception ex)
		{
			Debug.LogException(ex);
			if (EngineHost.RethrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex).Throw();
		}
		internal static void Step(float dt)
		{
			inFrame = true;
			try
			{
				Time.frameCount++;
				Time.deltaTime = dt;
				Time.time += dt;
				// Advances only with the stepped dt, whereas Unity's value follows the real clock.
				Time.realtimeSinceStartup += dt;
				RunLoads(true);
				for (bool any = true; any;)
				{
					any = false;
					foreach (var mb in behaviours.ToArray())
						if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = any = true; Call(mb, "Start"); }
				}
				Each("Update");
				// FixedUpdate runs here after Update; in Unity it runs before Update within a
				// frame.
				float fd = Time.fixedDeltaTime, keep = Time.deltaTime;
				while (Time.fixedTime + fd <= Time.time + 1e-5f)
				{
					Time.fixedTime += fd; Time.deltaTime = fd;
					Each("FixedUpdate");
				}
				Time.deltaTime = keep;
				foreach (var iv in invokes.ToArray())
				{
					if (iv.due > Time.time + 1e-5f || !invokes.Contains(iv)) continue;
					if (iv.rate > 0) iv.due += iv.rate; else invokes.Remove(iv);
					if (!iv.mb.destroyed && !Call(iv.mb, iv.name)) Debug.LogError("Trying to Invoke method: " + iv.mb.GetType().Name + "." + iv.name + " couldn't be called.");
				}
				foreach (var c in coroutines.ToArray())
					if (!c.done && c.owner != null && c.Ready()) c.Advance();
				coroutines.RemoveAll(c => c.done);
				foreach (var t in tickers.ToArray()) if (!t.destroyed && t.go.activeInHierarchy) ((ITick)t).Tick(Time.deltaTime);
				Each("LateUpdate");
				foreach (var d in destroyQueue.ToArray())
					if (d.t <= Time.time + 1e-5f) { destroyQueue.Remove(d); DestroyNow(d.o); }
				RunLoads(false);
			}
			finally { inFrame = false; }
		}
		static void Each(string m)
		{
			foreach (var mb in behaviours.ToArray())
				if (mb.started && mb.isActiveAndEnabled) Call(mb, m);
		}
		static void RunLoads(bool async)
		{
			foreach (var l in loads.ToArray())
			{
				if ((l.op != null) != async) continue;
				loads.Remove(l);
				Load(l.name, l.additive);
				if (l.op != null) l.op.isDone = true;
			}
		}
		internal static void Load(string name, bool additive)
		{
			if (!EngineHost.scenes.TryGetValue(name, out var build)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			if (!additive)
			{
				foreach (var g in objects.ToArray())
					if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
				Application.loadedLevelName = name;
			}
			deferDepth++;
			try { build(); }
			finally { EndDefer(); }
		}
	}

	internal interface IAwake { void Awake(); }

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		/// <summary>
		/// Unlike Unity, which only invokes parameterless methods, a one-parameter method is called
		/// here with its default value or null.
		/// </summary>
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { mb = this, name = methodName, due = Time.time + time });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation { mb = this, name = methodName, due = Time.time + time, rate = repeatRate });
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.mb == this && i.name == methodName);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			if (destroyed || go == null || !go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); c.done = true; return c; }
			Engine.coroutines.Add(c);
			c.Advance();
			return c;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		object wait;
		float until;
		int frame;
		internal bool Ready()
		{
			if (frame >= Time.frameCount) return false;
			switch (wait)
			{
				case WaitForSeconds _: return Time.time + 1e-5f >= until;
				case AsyncOperation a: return a.isDone;
				// A yielded Coroutine falls here and resumes on the next frame; Unity waits until
				// that coroutine finishes.
				default: return true;
			}
		}
		internal void Advance()
		{
			frame = Time.frameCount;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception ex) { done = true; Engine.Report(ex); return; }
			if (!more) { done = true; return; }
			wait = routine.Current;
			if (wait is WaitForSeconds w) until = Time.time + w.seconds;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 and read-only; Unity's default is 0.02 but it can be set.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static float fixedTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Application
	{
		public static string persistentDataPath => EngineHost.PersistentDataPath;
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { if (Engine.inFrame) Engine.loads.Add((name, false, null)); else Engine.Load(name, false); }
		public static void LoadLevelAdditive(string name) { if (Engine.inFrame) Engine.loads.Add((name, true, null)); else Engine.Load(name, true); }
		public static AsyncOperation LoadLevelAsync(string levelName) { var op = new AsyncOperation(); Engine.loads.Add((levelName, false, op)); return op; }
	}

	public static class Debug
	{
		static void Write(string kind, object m)
		{
			string s = kind + (m == null ? "Null" : m.ToString());
			EngineHost.Log.Add(s);
			if (EngineHost.LogToConsole) Console.WriteLine(s);
		}
		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogException(Exception ex) => Write("Exception: ", ex);
	}
}
