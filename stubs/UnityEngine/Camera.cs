// Stand-in for Unity's engine API (not the real engine): Camera with perspective and orthographic projection over the full screen (looks along its +z).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f;
		public int cullingMask = -1;
		/// <summary>
		/// Read-only here and always the screen's width over height; Unity's aspect can be set and
		/// otherwise follows the camera's own pixel rect.
		/// </summary>
		public float aspect => Screen.width / (float)Math.Max(1, Screen.height);

		public static Camera main
		{
			get { foreach (var c in Object.FindObjectsOfType<Camera>()) if (c.enabled && c.gameObject.tag == "MainCamera") return c; return null; }
		}

		Matrix4x4 CamToWorld => Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
		Vector2 Half
		{
			get { float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); return orthographic ? new Vector2(orthographicSize * aspect, orthographicSize) : new Vector2(t * aspect, t); }
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = CamToWorld.inverse.MultiplyPoint3x4(p); Vector2 h = Half;
			float s = orthographic ? 1 : (Math.Abs(c.z) < 1e-9f ? 1e-9f : c.z);
			return new Vector3((c.x / s / h.x + 1) * 0.5f, (c.y / s / h.y + 1) * 0.5f, c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 h = Half; float s = orthographic ? 1 : v.z;
			return CamToWorld.MultiplyPoint3x4(new Vector3((v.x * 2 - 1) * h.x * s, (v.y * 2 - 1) * h.y * s, v.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
	}
}
