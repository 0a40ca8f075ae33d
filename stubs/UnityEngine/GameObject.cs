// Stand-in for Unity's engine API (not the real engine): GameObject (components, active flags, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool isAsset, keep, self = true;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.assetDepth > 0;
			transform = new Transform { go = this };
			components.Add(transform);
			if (!isAsset) Engine.objects.Add(this);
		}

		public bool activeSelf { get => self; internal set => self = value; }
		public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy && !isAsset) Engine.ActiveChanged(this, value);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponentInternal(typeof(T), true);
		internal Component AddComponentInternal(Type t, bool required)
		{
			if (required)
				foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
					if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponentInternal(r.m_Type0, true);
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default; }
		public Component GetComponent(Type t) { foreach (var c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
		public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(false); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<Component>(); Collect(transform, typeof(T), includeInactive, l);
			var r = new T[l.Count]; for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i]; return r;
		}
		static void Collect(Transform t, Type type, bool inactive, List<Component> l)
		{
			if (!inactive && !t.gameObject.activeInHierarchy) return;
			foreach (var c in t.gameObject.components) if (type.IsInstanceOfType(c) && !c.destroyed) l.Add(c);
			foreach (var ch in t.children) Collect(ch, type, inactive, l);
		}
		public T GetComponentInParent<T>() { for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; } return default; }
		// Only DontRequireReceiver is ever passed: a message nobody takes is no error.
		public void SendMessage(string m, object v, SendMessageOptions o)
		{
			if (!activeInHierarchy) return;
			foreach (var c in components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Engine.Call(mb, m, v);
		}
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string p = name.TrimStart('/');
			int i = p.IndexOf('/');
			foreach (var go in Engine.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (i < 0) { if (go.name == p) return go; continue; }
				if (name.StartsWith("/") && go.transform.parent != null) continue;
				if (go.name != p.Substring(0, i)) continue;
				var t = go.transform.Find(p.Substring(i + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}
}
