// Stand-in for the maker's framework (not the real one): the app base class, auto destroy, NGUI helper and touch drag.
using UnityEngine;

// Kept across scenes; Start calls OnApplicationStart, pause calls the background/foreground hooks.
public class WJApplication : MonoBehaviour
{
	public enum MoreGameEvent { Show, Close, Selected }
	static WJApplication instance;

	protected void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	protected void Start() { OnApplicationStart(); }

	protected void OnApplicationPause(bool paused)
	{
		if (paused) OnApplicationDidEnterBackground(); else OnApplicationWillEnterForeground();
	}

	public virtual void OnApplicationStart() { }
	public virtual void OnApplicationDidEnterBackground() { }
	public virtual void OnApplicationWillEnterForeground() { }
	public virtual void OnMoreGameEvent(MoreGameEvent e) { }

	// Host side: the native more-games dialog reports an event.
	public static void HostMoreGameEvent(MoreGameEvent e) { if (instance != null) instance.OnMoreGameEvent(e); }
}

public class WJAutoDestroy : MonoBehaviour
{
	public float Delay;
	void Start() { Destroy(gameObject, Delay); }
}

public static class WJNGUITools
{
	// Auto-scroll hint: nothing to show here.
	public static void ScrollViewAutoScroll(UIScrollView scrollView, float speed) { }
}

// While enabled, a touch drags the object in the plane facing Camera.main at the object's depth.
public class LBDragRigidBody : MonoBehaviour
{
	Plane plane;
	bool dragging;

	void OnPress(bool pressed)
	{
		Camera cam = Camera.main;
		dragging = pressed && enabled && cam != null;
		if (dragging) plane = new Plane(-cam.transform.forward, transform.position);
	}

	void OnDrag(Vector2 delta)
	{
		if (!dragging || !enabled || Camera.main == null) return;
		Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
		float d;
		if (plane.Raycast(ray, out d)) transform.position = ray.GetPoint(d);
	}
}
