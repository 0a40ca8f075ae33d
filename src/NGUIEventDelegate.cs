using UnityEngine;

/// <summary>
/// Relays the NGUI touch messages of its collider as events: press -> OnTouchBegin, drag -> OnMoving, release -> OnTouchEnd.
/// </summary>
public class NGUIEventDelegate : MonoBehaviour
{
	public delegate void EventHandler(NGUIEventDelegate sender);

	public event EventHandler OnTouchBegin;
	public event EventHandler OnMoving;
	public event EventHandler OnTouchEnd;

	void OnPress(bool pressed)
	{
		EventHandler handler = pressed ? OnTouchBegin : OnTouchEnd;
		if (handler != null)
		{
			handler(this);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (OnMoving != null)
		{
			OnMoving(this);
		}
	}
}
