/*
 * Turns NGUI touches on one item into clicks or drags of its ScrollView3D, which assigns index and
 * scrollView. A release without movement reports a click with the item index. A drag moves the
 * whole view by the plane delta between events, and releasing it springs the view with the last
 * delta.
 */
using UnityEngine;

public class ScrollItem3D : MonoBehaviour
{
    public int index;
    [HideInInspector]
    public ScrollView3D scrollView;
    
    private NGUIEventDelegate nguiEvent;
    private bool moved;
    private Vector3 lastHit, lastDelta;
    
    private void Start()
    {
        nguiEvent = GetComponent<NGUIEventDelegate>();
        nguiEvent.OnTouchEnd += OnTouchEnd;
        nguiEvent.OnTouchBegin += OnTouchBegin;
        nguiEvent.OnMoving += OnMoving;
    }
    
    private void OnTouchEnd(NGUIEventDelegate sender)
    {
        if (!moved)
            if (scrollView.clickEvent != null)
                scrollView.clickEvent(index);
        if (moved && scrollView.canScroll)
            scrollView.RunSpring(lastDelta, true);
    }
    
    private void OnTouchBegin(NGUIEventDelegate sender)
    {
        moved = false;
        lastDelta = Vector3.zero;
        lastHit = scrollView.CalcHitPosByScreenRayToGround();
        if (scrollView.canScroll)
            scrollView.DisableSpring();
    }
    
    private void OnMoving(NGUIEventDelegate sender)
    {
        moved = true;
        Vector3 hit = scrollView.CalcHitPosByScreenRayToGround();
        lastDelta = hit - lastHit;
        lastHit = hit;
        // Deltas are tracked even while canScroll is false, but the view moves only when it is
        // true.
        if (!scrollView.canScroll)
            return;
        scrollView.DealSide(ref lastDelta);
        scrollView.transform.position += lastDelta;
        scrollView.touchEvent();
    }
}
