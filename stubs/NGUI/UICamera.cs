// Stand-in for NGUI (not the real library): turns host touches into NGUI messages on the touched collider's object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos, totalDelta;
		public GameObject pressed;
		public bool dragStarted;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
	const float dragThreshold = 8f;

	static UICamera First()
	{
		foreach (UICamera c in FindObjectsOfType<UICamera>())
			if (c.enabled && c.GetComponent<Camera>() != null) return c;
		return null;
	}

	// The camera of the first enabled UICamera.
	public static Camera mainCamera { get { UICamera c = First(); return c != null ? c.GetComponent<Camera>() : null; } }

	// The object whose collider is under screenPos: UI camera first, then Camera.main.
	public static GameObject Raycast(Vector2 screenPos)
	{
		Camera ui = mainCamera;
		foreach (Camera cam in new[] { ui, Camera.main })
		{
			if (cam == null || !cam.enabled) continue;
			RaycastHit hit;
			if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, float.PositiveInfinity, cam.cullingMask & Physics.DefaultRaycastLayers)) return hit.collider.gameObject;
		}
		return null;
	}

	static void Notify(GameObject go, string msg, object arg = null)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
	}

	// NGUI handles input only while some UICamera is enabled.
	public static void HostTouchDown(Vector2 screenPos)
	{
		if (First() == null) return;
		currentTouch = new MouseOrTouch { pos = screenPos };
		currentTouch.pressed = Raycast(screenPos);
		Notify(currentTouch.pressed, "OnPress", true);
	}

	// Past the drag threshold: OnDragStart once, then OnDrag(delta) (the first delta covers the whole way so far).
	public static void HostTouchMove(Vector2 screenPos)
	{
		MouseOrTouch t = currentTouch;
		Vector2 delta = screenPos - t.pos;
		t.pos = screenPos;
		t.totalDelta += delta;
		if (t.pressed == null || First() == null) return;
		if (!t.dragStarted)
		{
			if (t.totalDelta.magnitude < dragThreshold) return;
			t.dragStarted = true;
			delta = t.totalDelta;
			Notify(t.pressed, "OnDragStart");
		}
		Notify(t.pressed, "OnDrag", delta);
	}

	// OnDragEnd after a drag, OnPress(false), and OnClick when there was no drag and the touch ends on the same object.
	public static void HostTouchUp(Vector2 screenPos)
	{
		MouseOrTouch t = currentTouch;
		if (screenPos != t.pos) HostTouchMove(screenPos);
		GameObject go = First() != null ? t.pressed : null;
		if (t.dragStarted) Notify(go, "OnDragEnd");
		Notify(go, "OnPress", false);
		if (!t.dragStarted && go != null && Raycast(screenPos) == go) Notify(go, "OnClick");
		t.pressed = null;
	}
}
