// Stand-in for HOTween (not the real library): tweens of fields/properties by name, run by the DOTween stand-in's tween core.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using DG.Tweening;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	using Holoville.HOTween.Core;

	public enum EaseType { EaseOutQuad = 5, EaseOutBack = 26 }

	public class Tweener : DG.Tweening.Tweener { internal Tweener() { } }

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal TweenDelegate.TweenCallback done;
		internal bool relative;
		internal EaseType ease = EaseType.EaseOutQuad;
		internal float delay;

		public TweenParms Prop(string p_propName, object p_endVal) { props.Add(new KeyValuePair<string, object>(p_propName, p_endVal)); return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { done = p_function; return this; }
	}

	public static class HOTween
	{
		public static int Kill(object p_target) { return TweenRunner.Kill(p_target, false, true); }
		public static int Complete(object p_target) { return TweenRunner.Kill(p_target, true, true); }

		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal)
		{
			return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
		}

		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal, bool p_isRelative, EaseType p_easeType, float p_delay)
		{
			var p = new TweenParms().Prop(p_propName, p_endVal);
			p.relative = p_isRelative;
			p.ease = p_easeType;
			p.delay = p_delay;
			return To(p_target, p_duration, p);
		}

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			var t = new Tweener { target = p_target, duration = p_duration, delay = p_parms.delay };
			t.ease = p_parms.ease == EaseType.EaseOutBack ? Ease.OutBack : Ease.OutQuad;
			var done = p_parms.done;
			if (done != null) t.onComplete = () => done();
			foreach (var kv in p_parms.props) Bind(t, p_target, kv.Key, kv.Value, p_parms.relative);
			TweenRunner.Add(t);
			return t;
		}

		// Reads the start value when the tween starts and writes the interpolated value each frame.
		static void Bind(Tweener t, object o, string name, object end, bool relative)
		{
			const BindingFlags f = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			PropertyInfo pi = o.GetType().GetProperty(name, f);
			FieldInfo fi = pi == null ? o.GetType().GetField(name, f) : null;
			if (pi == null && fi == null) { Debug.LogWarning("HOTween: " + o.GetType().Name + " has no " + name); return; }
			object a = null, b = end;
			t.init += () =>
			{
				a = pi != null ? pi.GetValue(o) : fi.GetValue(o);
				if (relative) b = Add(a, end);
			};
			t.set += x =>
			{
				object v = Mix(a, b, x);
				if (pi != null) pi.SetValue(o, v); else fi.SetValue(o, v);
			};
		}

		static object Mix(object a, object b, float x)
		{
			if (a is float fa) return Lerp.F(fa, System.Convert.ToSingle(b), x);
			if (a is Vector3 v3) return Lerp.V3(v3, (Vector3)b, x);
			if (a is Vector2 v2) return Lerp.V2(v2, (Vector2)b, x);
			if (a is Quaternion q) return Lerp.Q(q, (Quaternion)b, x);
			if (a is Color c) return Lerp.C(c, (Color)b, x);
			return x < 1f ? a : b;
		}

		// The end of a relative tween: start + offset.
		static object Add(object a, object d)
		{
			if (a is float fa) return fa + System.Convert.ToSingle(d);
			if (a is Vector3 v3) return v3 + (Vector3)d;
			if (a is Vector2 v2) { var e = (Vector2)d; return new Vector2(v2.x + e.x, v2.y + e.y); }
			if (a is Quaternion q) return q * (Quaternion)d;
			if (a is Color c) { var k = (Color)d; return new Color(c.r + k.r, c.g + k.g, c.b + k.b, c.a + k.a); }
			return d;
		}
	}
}
