// Stand-in for DOTween (not the real library): the static entry points, the DO* shortcuts and the chained settings.
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static int Kill(object targetOrId, bool complete = false) { return TweenRunner.Kill(targetOrId, complete, false); }
		public static Sequence Sequence() { return new Sequence(); }
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return ShortcutExtensions.Do(null, duration, getter, setter, endValue, Lerp.F);
		}
	}

	public static class ShortcutExtensions
	{
		// A tween from the value get() reads when it starts to end, written through put.
		internal static Tweener Do<V>(object target, float duration, DOGetter<V> get, DOSetter<V> put, V end, System.Func<V, V, float, V> lerp)
		{
			V a = default(V);
			var t = new Tweener { target = target, duration = duration };
			t.init += () => a = get();
			t.set += x => put(lerp(a, end, x));
			TweenRunner.Add(t);
			return t;
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return Do(target, duration, () => target.position, v => target.position = v, endValue, Lerp.V3);
		}
		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return Do(target, duration, () => target.position.x, v => { var p = target.position; p.x = v; target.position = p; }, endValue, Lerp.F);
		}
		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return Do(target, duration, () => target.position.y, v => { var p = target.position; p.y = v; target.position = p; }, endValue, Lerp.F);
		}
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return Do(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, Lerp.V3);
		}
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return Do(target, duration, () => target.localPosition.x, v => { var p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, Lerp.F);
		}
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Do(target, duration, () => target.localScale, v => target.localScale = v, endValue, Lerp.V3);
		}
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}
		public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
		{
			return Do(target, duration, () => target.rotation, v => target.rotation = v, endValue, Lerp.Q);
		}
		public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
		{
			return Do(target, duration, () => target.fieldOfView, v => target.fieldOfView = v, endValue, Lerp.F);
		}
		public static Tweener DOFade(this Material target, float endValue, float duration)
		{
			return Do(target, duration, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, Lerp.F);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static Sequence Append(this Sequence s, Tween t) { return s.Add(t, null, 0f); }
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s.Add(null, callback, 0f); }
		public static Sequence AppendInterval(this Sequence s, float interval) { return s.Add(null, null, interval); }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
	}
}
