/*
 * Scrolls a row or column of ScrollItem3D children by moving this transform, with edge damping,
 * spring-back, gliding and detection of the item at a mid line. Start numbers the items and either
 * adds a UIGrid or builds the edge markers at once; with a grid, the markers are built on the
 * first Update. Items drive drags through CalcHitPosByScreenRayToGround, DealSide, DisableSpring
 * and RunSpring. CheckCenter reports the centered item through currentEvent, and MoveTo brings a
 * chosen item to the mid line. canScroll is shared state: springs past an edge and timed MoveTo
 * calls clear it until they finish.
 */
using UnityEngine;
using DG.Tweening;

public class ScrollView3D : MonoBehaviour
{
    public ED_Void_I  clickEvent;
    public ED_Void_I  currentEvent;
    public ED_Void    touchEvent;

    public bool  vertical = true;
    public bool  horizontal = true;
    public bool  autoGrid = true;
    [HideInInspector]
    public bool  canScroll = true;
    /// <summary>
    /// Radius of the sphere at midLine that CheckCenter tests and OnDrawGizmos draws.
    /// </summary>
    public float midRadiu = 1f;
    public float strength = 5f; //移动速度的乘
    public float backStrength = 10f; //回弹时移动速度除
    public Vector2 moveOffset = Vector3.zero; //拖动允许的范围差
    public Vector2 cell = Vector2.zero;
    public GameObject start;
    public GameObject end;
    public GameObject midLine;
    [HideInInspector]
    public ScrollItem3D[] objs;
    [HideInInspector]
    public int currentIndex = -1;

    private Plane  dragPlane;
    
    
    /// <summary>
    /// moveStart and moveEnd are children of the content and mark its first and last edges.
    /// originStart and originEnd hold the spring-back targets.
    /// </summary>
    private GameObject moveStart;
	private GameObject moveEnd;
	private GameObject originStart;
	private GameObject originEnd;

	private bool siderInited = false;

    private void Start()
    {
        dragPlane = new Plane(Vector3.back, transform.position); //x-y平面

        objs = GetComponentsInChildren<ScrollItem3D>();

        for (int i = 0; i < objs.Length; i++)
        {
			objs[i].index = i;
			objs[i].scrollView = this;
        }

        if (autoGrid)
        {
			UIGrid grid = gameObject.AddComponent<UIGrid>();
            grid.cellWidth = cell.x;
            grid.cellHeight = cell.y;
            // When both flags are set, horizontal is assigned last and wins.
            if (vertical)
            {
                grid.arrangement = UIGrid.Arrangement.Vertical;
            }
            if (horizontal)
            {
                grid.arrangement = UIGrid.Arrangement.Horizontal;
            }
        }
        else
        {
            InitSider();
        }
    }

	private void Update()
	{
		if(autoGrid && !siderInited)
		{
			siderInited = true;
			InitSider();
		}

		CheckCenter();
	}

    //3D射线检测与拖动平面（二维平面）的最近点
    public Vector3 CalcHitPosByScreenRayToGround()
    {
        float distance;
        // Casts the current touch through the main camera onto the plane from Start, which faces
        // -z through the starting position. The coordinate of any disabled axis is zeroed.
        Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
        dragPlane.Raycast(ray, out distance);
        Vector3 point = ray.GetPoint(distance);
        if (!horizontal)
            point.x = 0;
        if (!vertical)
            point.y = 0;
        return point;
    }

    public void DealSide(ref Vector3 delta)
    {
        // While the first marker is right of start or the last is left of end, the delta is
        // divided by backStrength. With the default 10, a move of 0.5 becomes 0.05.
        if (horizontal)
        {
            if (moveStart.transform.position.x > start.transform.position.x
                  || moveEnd.transform.position.x < end.transform.position.x)
                delta = delta / backStrength;
        }
        if (vertical)
        {
            if (moveStart.transform.position.y < start.transform.position.y
                  || moveEnd.transform.position.y > end.transform.position.y)
                delta = delta / backStrength;
        }
    }
    
    public void DisableSpring()
    {
        //内建回弹效果
        SpringPosition spring = GetComponent<SpringPosition>();
        if (spring != null)
            spring.enabled = false;
    }
    
    public void RunSpring(Vector3 delta, bool glide)
    {
        if (horizontal)
            HorizontalSpring(delta, glide);
        else if (vertical)
            VerticalSpring(delta, glide);
    }
    
    public void MoveTo(int index, float time, Vector3 offset, ED_Void call = null)
    {
        // offsetNeed brings the item onto the mid line, and offset shifts it from there. With the
        // mid line at x 0, the item at x 4 and an offset of -3, the content moves by -7 and the
        // item ends at x -3. A time of 0 or less jumps; otherwise a tween blocks scrolling until
        // it completes.
        Vector3 offsetNeed = midLine.transform.position - objs[index].transform.position;
        if (horizontal)
        {
            if (time <= 0f)
            {
                transform.position = new Vector3(transform.position.x + offsetNeed.x + offset.x,
                                                 transform.position.y,
                                                 transform.position.z);
            }
            else
            {
                canScroll = false;
                transform.DOMoveX(transform.position.x + offsetNeed.x + offset.x, time).OnComplete(() => {
                    canScroll = true;
                    if(call != null)
                        call();
                });
            }
        }
        if (vertical)
        {
            if (time <= 0)
            {
                transform.position = new Vector3(transform.position.x,
                                                 transform.position.y + offsetNeed.y + offset.y,
                                                 transform.position.z);
            }
            else
            {
                canScroll = false;
                transform.DOMoveY(transform.position.y + offsetNeed.y + offset.y, time).OnComplete(() => {
                    canScroll = true;
                    // With both axes the horizontal tween already calls back.
                    if(call != null && !horizontal)
                        call();
                });
            }
        }
    }
    
    public Vector3 GetItemPosition(int index)
    {
        // An out-of-range index or a destroyed item gives Vector3.zero.
        if (index >= 0 && index < objs.Length && objs[index])
        {
            return transform.TransformPoint(objs[index].transform.localPosition);
        }
        return Vector3.zero;
    }

	public void ResetSider()
	{
		// Aspect is rounded to two decimals. When it is as close as or closer to 1.3 than to 1.8,
		// the x margin grows by 1.5. At 1024x768, 1.33 grows it; at 1920x1080, 1.78 does not. The
		// growth adds up on every such call.
		float aspect = (float)Screen.width / (float)Screen.height;
		int temp = (int)Mathf.Round(aspect * 100);
		aspect = temp / 100.0f;

		if(Mathf.Abs(aspect - 1.8f) >= Mathf.Abs(aspect - 1.3f))
		{
			moveOffset.x += 3f / 2f;
		}

		// Markers sit one margin beyond the first and last items in content space, so they move
		// with the content.
		moveStart.transform.position = transform.TransformPoint(objs[0].transform.localPosition - (Vector3)moveOffset);
		moveEnd.transform.position = transform.TransformPoint(objs[objs.Length - 1].transform.localPosition + (Vector3)moveOffset);
		
		// Origins are start and end minus those same local offsets. The springs use them as
		// targets.
		originStart.transform.position = start.transform.position -
			(objs[0].transform.localPosition - (Vector3)moveOffset);
		originEnd.transform.position = end.transform.position -
			(objs[objs.Length - 1].transform.localPosition + (Vector3)moveOffset);
	}

	private void InitSider()
	{
		//turn the side points to the position for using
		moveStart = NGUITools.AddChild(gameObject);
		moveEnd = NGUITools.AddChild(gameObject);
		// Origins are parented to this object's parent so content movement does not carry them,
		// which requires a parent.
		originStart = NGUITools.AddChild(gameObject.transform.parent.gameObject);
		originEnd = NGUITools.AddChild(gameObject.transform.parent.gameObject);
		moveStart.name = "moveStart";
		moveEnd.name = "moveEnd";
		originStart.name = "originStart";
		originEnd.name = "originEnd";

		ResetSider();
	}

    private void CheckCenter()
    {
        // With no hit, currentIndex keeps its value. Otherwise the first hit item with a new index
        // becomes current, and currentEvent fires once for it.
        Collider[] hits = Physics.OverlapSphere(midLine.transform.position, midRadiu);
        // The centered item stays while it still touches the mid line, even when another does too.
        if (System.Array.Exists(hits, h => { ScrollItem3D s = h.GetComponent<ScrollItem3D>(); return s && s.index == currentIndex; }))
            return;
        for (int i = 0; i < hits.Length; i++)
        {
            ScrollItem3D item = hits[i].GetComponent<ScrollItem3D>();
            if (item && item.index != currentIndex)
            {
                currentIndex = item.index;
                if (currentEvent != null)
                    currentEvent(currentIndex);
                break;
            }
        }
    }
    
    private void VerticalSpring(Vector3 delta, bool glide)
    {
        bool run = false;
        // Past the start edge the content springs to originStart and returns. Past the end edge it
        // springs to originEnd. Inside both it glides on 80 percent of the delta, clamped in y.
        // Scrolling is not blocked here.
        if (moveStart.transform.position.y < start.transform.position.y)
        {
            SpringPosition.Begin(gameObject, originStart.transform.localPosition, strength);
            run = true;
            return;
        }
        if (moveEnd.transform.position.y > end.transform.position.y)
        {
            SpringPosition.Begin(gameObject, originEnd.transform.localPosition, strength);
            run = true;
        }
        if (!run && glide)
        {
            Vector3 glideTarget = gameObject.transform.position + delta * 0.8f;
            glideTarget.y = Mathf.Clamp(glideTarget.y, originStart.transform.localPosition.y, originEnd.transform.localPosition.y);
            SpringPosition.Begin(gameObject, glideTarget, strength);
        }
    }
    
    private void HorizontalSpring(Vector3 delta, bool glide)
    {
        bool run = false;
        if (moveStart.transform.position.x > start.transform.position.x)
        {
            // Past an edge the spring runs at three times strength, and scrolling is blocked until
            // it finishes, so drags cannot fight the bounce.
            canScroll = false;
            SpringPosition.Begin(gameObject, originStart.transform.localPosition, strength * 3f).onFinished += () =>
            {
                canScroll = true;
            };
            run = true;
            return;
        }
        if (moveEnd.transform.position.x < end.transform.position.x)
        {
            canScroll = false;
            SpringPosition.Begin(gameObject, originEnd.transform.localPosition, strength * 3f).onFinished += () =>
            {
                canScroll = true;
            };
            run = true;
        }
        if (!run && glide)
        {
            // When inside the bounds and glide is set, the content glides on with 80 percent of the
            // last delta, clamped between the two origins. The x range runs from end to start
            // because the content moves left to show later items.
            Vector3 glideTarget = gameObject.transform.position + delta * 0.8f;
            glideTarget.x = Mathf.Clamp(glideTarget.x, originEnd.transform.localPosition.x, originStart.transform.localPosition.x);
            SpringPosition.Begin(gameObject, glideTarget, strength).onFinished += () =>
            {
                
            };
        }
    }

	private void OnDrawGizmos()
	{
		// Draws the mid-line detection sphere in the editor.
		Gizmos.DrawSphere(midLine.transform.position, midRadiu);
	}
}
