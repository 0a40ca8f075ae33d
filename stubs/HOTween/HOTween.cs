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

	public enum EaseType { EaseOutQuad, EaseOutBack }

	public class Tweener : DG.Tweening.Tweener { internal Tweener() { } }

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal TweenDelegate.TweenCallback done;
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

		// Relative tweens (end = start + p_endVal) are not carried: no script asks for one.
		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal, bool p_isRelative, EaseType p_easeType, float p_delay)
		{
			var p = new TweenParms().Prop(p_propName, p_endVal);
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
			foreach (var kv in p_parms.props) Bind(t, p_target, kv.Key, kv.Value);
			TweenRunner.Add(t);
			return t;
		}

		// Reads the start value when the tween starts and writes the interpolated value each frame.
		static void Bind(Tweener t, object o, string name, object end)
		{
			const BindingFlags f = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			PropertyInfo pi = o.GetType().GetProperty(name, f);
			FieldInfo fi = pi == null ? o.GetType().GetField(name, f) : null;
			if (pi == null && fi == null) { Debug.LogWarning("HOTween: " + o.GetType().Name + " has no " + name); return; }
			object a = null;
			t.init += () => a = pi != null ? pi.GetValue(o) : fi.GetValue(o);
			t.set += x =>
			{
				object v = Mix(a, end, x);
				if (pi != null) pi.SetValue(o, v); else fi.SetValue(o, v);
			};
		}

		// The kinds the scripts tween: Vector3 (localScale), Quaternion (localRotation), Color (material color).
		// Any other kind fails the cast and the runner stops that tween with a warning.
		static object Mix(object a, object b, float x)
		{
			if (a is Vector3 v3) return Lerp.V3(v3, (Vector3)b, x);
			if (a is Quaternion q) return Lerp.Q(q, (Quaternion)b, x);
			return Lerp.C((Color)a, (Color)b, x);
		}
	}
}
