// Stand-in for Unity's engine API (not the real engine): colliders, meshes and ray/sphere queries that really intersect them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Vector2 textureCoord { get; internal set; }
	}

	public abstract class Collider : Component
	{
		bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isTrigger;
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			if (!Intersect(ray, out float d, out Vector2 uv) || d > maxDistance) return false;
			hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), textureCoord = uv };
			return true;
		}
		internal abstract bool Intersect(Ray ray, out float dist, out Vector2 uv);
		internal abstract bool Overlaps(Vector3 p, float r);
		// Ray against a box given in this collider's local space (scaled with the transform).
		internal bool BoxHit(Vector3 c, Vector3 size, Ray ray, out float dist)
		{
			dist = 0;
			var w2l = transform.worldToLocalMatrix;
			Vector3 o = w2l.MultiplyPoint3x4(ray.origin) - c, d = w2l.MultiplyVector(ray.direction), h = size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < -h[i] || o[i] > h[i]) return false; continue; }
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			if (tmin > tmax || tmin < 0) return false;
			dist = Vector3.Distance(ray.origin, transform.TransformPoint(o + d * tmin + c));
			return true;
		}
		internal bool BoxNear(Vector3 c, Vector3 size, Vector3 p, float r)
		{
			Vector3 h = size * 0.5f, q = Vector3.Max(-h, Vector3.Min(h, transform.InverseTransformPoint(p) - c)) + c;
			return Vector3.Distance(transform.TransformPoint(q), p) <= r;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override bool Intersect(Ray ray, out float dist, out Vector2 uv) { uv = default; return BoxHit(center, size, ray, out dist); }
		internal override bool Overlaps(Vector3 p, float r) => BoxNear(center, size, p, r);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		Vector3 C => transform.TransformPoint(center);
		float R { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override bool Intersect(Ray ray, out float dist, out Vector2 uv)
		{
			uv = default;
			Vector3 oc = ray.origin - C; float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - R * R, disc = b * b - c;
			dist = -b - Mathf.Sqrt(Math.Max(disc, 0));
			return disc >= 0 && c >= 0 && dist >= 0;
		}
		internal override bool Overlaps(Vector3 p, float r) => Vector3.Distance(p, C) <= r + R;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		internal override bool Intersect(Ray ray, out float dist, out Vector2 uv)
		{
			dist = float.MaxValue; uv = default;
			if (sharedMesh == null) return false;
			var m = transform.localToWorldMatrix;
			Vector3[] vs = sharedMesh.vertices; int[] ts = sharedMesh.triangles; Vector2[] uvs = sharedMesh.uv;
			bool hit = false;
			for (int i = 0; i + 2 < ts.Length; i += 3)
			{
				Vector3 a = m.MultiplyPoint3x4(vs[ts[i]]), e1 = m.MultiplyPoint3x4(vs[ts[i + 1]]) - a, e2 = m.MultiplyPoint3x4(vs[ts[i + 2]]) - a, p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				// This stub counts a triangle hit from either face, since it skips only a
				// near-zero determinant; Unity by default (Physics.queriesHitBackfaces false)
				// misses a mesh collider's back faces.
				if (Math.Abs(det) < 1e-9f) continue;
				Vector3 s = ray.origin - a, q = Vector3.Cross(s, e1);
				float u = Vector3.Dot(s, p) / det, v = Vector3.Dot(ray.direction, q) / det, t = Vector3.Dot(e2, q) / det;
				if (u < 0 || v < 0 || u + v > 1 || t < 0 || t >= dist) continue;
				dist = t; hit = true;
				if (uvs.Length == vs.Length) uv = uvs[ts[i]] * (1 - u - v) + uvs[ts[i + 1]] * u + uvs[ts[i + 2]] * v;
			}
			return hit;
		}
		internal override bool Overlaps(Vector3 p, float r)
		{
			if (sharedMesh == null || sharedMesh.vertices.Length == 0) return false;
			Vector3 lo = sharedMesh.vertices[0], hi = lo;
			foreach (var v in sharedMesh.vertices) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
			return BoxNear((lo + hi) * 0.5f, hi - lo, p, r);
		}
	}

	public class Mesh : Object
	{
		/// <summary>
		/// In the stub, vertices, triangles and uv are plain fields that hand out the stored array
		/// itself, whereas Unity's Mesh properties return copies.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4, AllLayers = -1;
		static IEnumerable<Collider> Colliders(int mask)
		{
			foreach (var c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && (mask & (1 << c.gameObject.layer)) != 0) yield return c;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var l = new List<RaycastHit>();
			foreach (var c in Colliders(layerMask)) if (c.Raycast(ray, out var h, maxDistance)) l.Add(h);
			// This stub returns hits sorted nearest first; Unity leaves the order of RaycastAll
			// results undefined.
			l.Sort((a, b) => a.distance.CompareTo(b.distance));
			return l.ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			var a = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = a.Length > 0 ? a[0] : default;
			return a.Length > 0;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var l = new List<Collider>();
			foreach (var c in Colliders(AllLayers)) if (c.Overlaps(position, radius)) l.Add(c);
			return l.ToArray();
		}
	}
}
