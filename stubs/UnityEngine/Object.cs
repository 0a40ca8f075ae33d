// Stand-in for Unity's engine API (not the real engine): Object (null rule, Destroy, Instantiate with remapped references), Component, Behaviour, attributes.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName;
		public virtual string name { get => objName; set => objName = value; }
		public override string ToString() => (name ?? "") + " (" + GetType().Name + ")";
		public override bool Equals(object o) => o is Object b ? this == b : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) Engine.destroyQueue.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		/// <summary>
		/// The allowDestroyingAssets flag is ignored here, unlike Unity, which refuses to destroy
		/// an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
		/// <summary>
		/// Passing a Component throws an InvalidCastException here, unlike Unity, which accepts a
		/// Component and keeps its GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.keep = true;
		public static T FindObjectOfType<T>() where T : Object { foreach (Object o in Engine.FindAll(typeof(T))) return (T)o; return null; }
		public static T[] FindObjectsOfType<T>() where T : Object { var l = new List<T>(); foreach (Object o in Engine.FindAll(typeof(T))) l.Add((T)o); return l.ToArray(); }

		// Clones a GameObject with its children (the callers clone only GameObjects), fields copied as Unity's serializer does.
		public static T Instantiate<T>(T original) where T : Object
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = (GameObject)(Object)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Engine.deferDepth++;
			GameObject root;
			try
			{
				root = CloneTree(src, map);
				root.name = src.name + "(Clone)";
				foreach (var kv in new List<KeyValuePair<object, object>>(map))
					if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
			}
			finally { Engine.EndDefer(); }
			return (T)(Object)root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.activeSelf = src.activeSelf;
			map[src] = go; map[src.transform] = go.transform;
			var t = go.transform; var st = src.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (var c in src.components)
				if (!(c is Transform)) map[c] = go.AddComponentInternal(c.GetType(), false);
			foreach (Transform ch in st) CloneTree(ch.gameObject, map).transform.SetParent(t, false);
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new();
		static List<FieldInfo> Fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out var l)) return l;
			l = new List<FieldInfo>();
			for (var b = t; b != null && b != typeof(Object); b = b.BaseType)
				foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)) l.Add(f);
			return fieldCache[t] = l;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (var f in Fields(from.GetType()))
			{
				object v = f.GetValue(from);
				if (v != null && !Copyable(v)) continue;
				f.SetValue(to, Remap(v, map));
			}
		}

		static bool Copyable(object v)
		{
			var t = v.GetType();
			return t.IsValueType || v is string || v is Object || t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t.IsSerializable;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object) return map.TryGetValue(v, out var c) ? c : v;
			if (map.TryGetValue(v, out var done)) return done;
			var t = v.GetType();
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length); map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t); map[v] = nl;
				foreach (var e in l) nl.Add(Remap(e, map));
				return nl;
			}
			if (t.IsValueType && (t.IsPrimitive || t.Namespace == "UnityEngine" || Fields(t).Count == 0)) return v;
			if (!t.IsValueType && !t.IsSerializable) return v;
			object n = t.IsValueType ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			if (!t.IsValueType) map[v] = n;
			foreach (var f in Fields(t)) f.SetValue(n, Remap(f.GetValue(v), map));
			return n;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go?.name; set { if (go != null) go.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && mb.awoken && go != null && go.activeInHierarchy) Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => m_Enabled && go != null && go.activeInHierarchy && !destroyed;
	}

	/// <summary>
	/// RequireReceiver is missing here, unlike Unity, where it is the other value of this enum.
	/// </summary>
	public enum SendMessageOptions { DontRequireReceiver = 1 }
	/// <summary>
	/// The texts are discarded here, unlike Unity, which keeps them in the attributes' header and
	/// tooltip fields for the inspector.
	/// </summary>
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class HideInInspector : Attribute { }
	/// <summary>
	/// Only the one-type constructor exists here, unlike Unity, whose RequireComponent can also
	/// name two or three required types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }
}
