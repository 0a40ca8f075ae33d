// Stand-in for DOTween (not the real library): the tween core (also used by the HOTween stand-in) and its hidden frame runner.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, InOutSine, OutQuad, InCubic, InOutCubic, InBack, OutBack, InOutBack }

	// A timeline of `duration` seconds after `delay`, played `loops` times (-1 forever), eased.
	public abstract class Tween
	{
		internal object id, target;
		internal float delay, duration, elapsed;
		internal int loops = 1, done;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool started, complete, killed;

		internal virtual void Startup() { }
		internal abstract void Apply(float x);
		internal virtual void Restart() { }
		internal float Full { get { return delay + duration * (loops < 0 ? 1 : loops); } }

		// Moves to time t since the start (delay included); true once finished or killed.
		internal bool Goto(float t)
		{
			if (killed || complete) return true;
			if (target is Object o && o == null) return killed = true;
			if (t < delay) return false;
			if (!started) { started = true; Startup(); }
			float p = t - delay;
			while (true)
			{
				float lp = p - done * duration;
				if (lp < duration - 1e-5f) { Apply(Eval(ease, lp / duration)); return false; }
				Apply(1f);
				done++;
				if (loops >= 0 && done >= loops)
				{
					complete = true;
					if (onComplete != null) onComplete();
					return true;
				}
				Restart();
				if (duration <= 0) return false;
			}
		}

		internal void Complete()
		{
			if (loops < 0) loops = done + 1;
			while (!Goto(float.MaxValue)) { }
		}

		internal static float Eval(Ease e, float x)
		{
			const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1f;
			switch (e)
			{
				case Ease.Linear: return x;
				case Ease.InOutSine: return (1f - (float)System.Math.Cos(System.Math.PI * x)) / 2f;
				case Ease.InCubic: return x * x * x;
				case Ease.InOutCubic:
					if (x < .5f) return 4f * x * x * x;
					x = 2f - 2f * x; return 1f - x * x * x / 2f;
				case Ease.InBack: return c3 * x * x * x - c1 * x * x;
				case Ease.OutBack: x -= 1f; return 1f + c3 * x * x * x + c1 * x * x;
				case Ease.InOutBack:
					x *= 2f;
					if (x < 1f) return x * x * ((c2 + 1f) * x - c2) / 2f;
					x -= 2f; return (x * x * ((c2 + 1f) * x + c2) + 2f) / 2f;
				default: return 1f - (1f - x) * (1f - x);
			}
		}
	}

	// Interpolates one or more values from their start (read when the tween starts) to their ends.
	public class Tweener : Tween
	{
		internal System.Action init;
		internal System.Action<float> set;
		internal Tweener() { }
		internal override void Startup() { if (init != null) init(); }
		internal override void Apply(float x) { if (set != null) set(x); }
	}

	// Drives its children and callbacks on its own timeline; children do not run on their own.
	public sealed class Sequence : Tween
	{
		class Item { internal float at; internal Tween tw; internal TweenCallback cb; internal bool fired; }
		readonly List<Item> items = new List<Item>();

		internal Sequence() { ease = Ease.Linear; TweenRunner.Add(this); }

		internal Sequence Add(Tween t, TweenCallback cb, float length)
		{
			if (t != null) { TweenRunner.Remove(t); length = t.Full; }
			items.Add(new Item { at = duration, tw = t, cb = cb });
			duration += length;
			return this;
		}

		internal override void Apply(float x)
		{
			float pos = x * duration;
			for (int k = 0; k < items.Count && !killed; k++)
			{
				var i = items[k];
				if (i.at > pos + 1e-5f) break;
				if (i.tw != null) i.tw.Goto(pos - i.at);
				else if (!i.fired) { i.fired = true; if (i.cb != null) i.cb(); }
			}
		}

		internal override void Restart()
		{
			for (int k = items.Count - 1; k >= 0; k--)
			{
				var i = items[k];
				i.fired = false;
				if (i.tw == null || i.tw.killed) continue;
				i.tw.done = 0;
				i.tw.complete = false;
				i.tw.Restart();
				if (i.tw.started && i.tw is Tweener) i.tw.Apply(0f);
			}
		}
	}

	// The hidden "[DOTween]" object whose Update advances every live top-level tween.
	internal sealed class TweenRunner : MonoBehaviour
	{
		static TweenRunner instance;
		static readonly List<Tween> live = new List<Tween>();

		internal static void Add(Tween t)
		{
			if (instance == null)
			{
				live.Clear();
				var go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<TweenRunner>();
			}
			live.Add(t);
		}

		internal static void Remove(Tween t) { live.Remove(t); }

		// Kills (optionally completing first) the live tweens of one library whose id or target is x.
		internal static int Kill(object x, bool complete, bool hoTween)
		{
			int n = 0;
			if (x == null) return 0;
			foreach (var t in live.ToArray())
			{
				if (t.killed || (t is Holoville.HOTween.Tweener) != hoTween || !(Same(x, t.id) || Same(x, t.target))) continue;
				if (complete) t.Complete();
				t.killed = true;
				live.Remove(t);
				n++;
			}
			return n;
		}

		// Engine objects match by reference (a destroyed one would Equals null and every other destroyed one).
		static bool Same(object x, object y) { return x is Object ? ReferenceEquals(x, y) : x.Equals(y); }

		void Update()
		{
			foreach (var t in live.ToArray())
			{
				if (t.killed) continue;
				bool end;
				try { end = t.Goto(t.elapsed += Time.deltaTime); }
				catch (System.Exception e) { Debug.LogWarning("Tween stopped: " + e.Message); end = t.killed = true; }
				if (end) live.Remove(t);
			}
		}
	}

	internal static class Lerp
	{
		internal static float F(float a, float b, float x) { return a + (b - a) * x; }
		internal static Vector3 V3(Vector3 a, Vector3 b, float x) { return a + (b - a) * x; }
		internal static Quaternion Q(Quaternion a, Quaternion b, float x) { return Quaternion.Slerp(a, b, x); }
		internal static Color C(Color a, Color b, float x) { return new Color(F(a.r, b.r, x), F(a.g, b.g, x), F(a.b, b.b, x), F(a.a, b.a, x)); }
	}
}
