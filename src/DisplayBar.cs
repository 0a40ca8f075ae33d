/*
 * Keeps a row of UI slots, found by name, whose node, type and value fields record which dragged
 * item sits where. DragObject callbacks drive it: OnTouchBegin saves the dragged slot's type and
 * slider value, OnMoving takes the item out of its slot with rearrange and calls isCollided on
 * every move to slide other items aside, and OnTouchEnd either drops the item into the hovered
 * slot through changeItem or destroys it with DeleteItem. changeItemClick adds an item without a
 * drag. Each placed item gets a close button that closes the gap it leaves. currentMark, state,
 * collidedMark and dragType carry one drag from its start to its end.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;

/// <summary>
/// Horizontal bar of slots (markList) holding dragged items; each slot's node, type and slider
/// duration (value) move together when items are inserted, dragged out or deleted.
/// </summary>
public class DisplayBar : MonoBehaviour
{
    /// <summary>
    /// isCollided keeps this between calls: NOMARK while the drag is over no slot, WITHMARK once a
    /// gap has been opened at the hovered slot, MARKNOTSAME after the drag has moved onto a
    /// different slot and needs a new gap.
    /// </summary>
    public enum CollitionState
    {
        NOMARK = 0,
        WITHMARK = 1,
        MARKNOTSAME = 2,
    }

    public delegate void ChangedCallback(int index, bool reset);

    /// <summary>
    /// InitMark builds currentItemNum + 1 slots and isFull checks against the same count, so 3
    /// gives four slots, Item1 to Item4.
    /// </summary>
    [Tooltip("Total number minus one")]
    public int currentItemNum = 3;
    public int defaultDepth = 2;
    public float itemScaleTo = 0.8f;
    public float itemRunTime = 0.5f;
    public float itemScaleTime = 0.2f;
    /// <summary>
    /// getPosByIndex puts slot i at (ORIGIN.x + INTERVAL * i, ORIGIN.y), so with the defaults slot
    /// 2 sits at (-172, -60).
    /// </summary>
    public float INTERVAL = 113f;
    public Vector2 ORIGIN = new Vector2(-398f,-60f);
    /// <summary>
    /// Slider length for the current drag: OnTouchBegin loads it from the dragged slot's value,
    /// playSliderAnimation uses it, and DeleteItem or the end of the slider sets it back to zero.
    /// </summary>
    public float currentSliderDuration = 0f;
    public bool runSliderEffect = false;

    public GameObject close;

    private List<BarItem> markList = new List<BarItem>();
    private bool enable = true;
    private int lastItemNum = 3;
    /// <summary>
    /// Saved at touch begin because rearrange can overwrite that slot's data before the drop reads
    /// it.
    /// </summary>
    private int dragType = -1;

    /// <summary>
    /// Slot hovered on the last isCollided call, used to notice when the drag moves onto another
    /// slot.
    /// </summary>
    private BarItem currentMark;
    private BarItem collidedMark;

    private CollitionState state;

    public event ChangedCallback changeCallBack;

    #region properties

    /// <summary>
    /// Setting it switches every BoxCollider under each occupied slot's node. While it is false,
    /// isCollided sends a hovered item to the first free slot and not to the slot that was hit.
    /// </summary>
    public bool Enabled
    {
        set
        {
            enable = value;

            foreach (BarItem b in markList)
            {
                if(b.node)
                {
                    BoxCollider[] colliders = b.node.GetComponentsInChildren<BoxCollider>();
                    foreach (BoxCollider box in colliders)
                    {
                        box.enabled = enable;
                    }
                }         
            }
        }
        get
        {
            return enable;
        }
    }

    #endregion

    void Start()
    {
        InitMark();
    }

    void Update()
    {
        // A changed slot count, for example StoreEventNormal raising currentItemNum, rebuilds
        // markList from the scene.
        if (lastItemNum != currentItemNum)
        {
            markList.Clear();
            InitMark();
        }
    }

    void InitMark()
    {
        lastItemNum = currentItemNum;
        // The bound is inclusive: slot indexes run from 0 to currentItemNum, and slot i is the
        // object named Item(i + 1).
        for (int i = 0; i <= currentItemNum; i++)
        {
            string name = "Item" + (i + 1);
            BarItem barItem = WJUtils.FindComponent<BarItem>(GameObject.Find("UI Root/Screen_Top"), name, null);
            barItem.index = i;
            barItem.markName = name;
            markList.Add(barItem);
			// playSliderAnimation reads userData as the slot's RadioSlider, so each slot needs
			// one.
			GameUtils.ASSERT(barItem.userData!=null,barItem.index+"userdata null");
        }
    }

    Vector2 getPosByIndex(int index)
    {
        float posX = ORIGIN.x + INTERVAL * index;
        float posY = ORIGIN.y;

        return new Vector2(posX, posY);
    }

    /// <summary>
    /// Moves mark.node, or node when mark is null, to slot index over itemRunTime and then calls
    /// func. Tweens registered under the object are killed first, and a missing object is skipped.
    /// </summary>
    void runMove(BarItem mark, GameObject node,int index, TweenCallback func = null)
    {
        GameObject obj = mark == null ? node : mark.node;
        if (obj)
        {
            DOTween.Kill(obj, false);
            obj.transform.DOLocalMove(getPosByIndex(index), itemRunTime).OnComplete(func);
        }
    }

    /// <summary>
    /// Moves only nodes and leaves slot data unchanged. With items in slots 0 to 2, hovering slot 1
    /// moves items 1 and 2 to positions 2 and 3, which leaves a gap at 1.
    /// </summary>
    void runShiftFromIndex(int index)
    {
        foreach (BarItem m in markList)
        {
            if (m.index >= index && m.node)
            {
                runMove(m, null, m.index + 1);
            }
        }
    }

    /// <param name="index">-1时全部resetMark</param>
    void runBack(int index = -1)
    {
        // With -1 every node goes back to its own slot. Otherwise only the slots before index go
        // back, so a gap opened at index stays open.
        foreach (BarItem m in markList)
        {
            if (index != -1)
            {
                if (m.index < index && m.node)
                {
                    runMove(m, null, m.index);
                }
            }
            else
            {
                runMove(m, null, m.index);
            }
        }
    }

    /// <summary>
    /// A drop tweens the node into the slot and then attaches drag handlers, while a click snaps it
    /// into place and scales it up from zero. The slider starts only after that animation, but the
    /// slot data is written at once so that node lookups already work while the node moves.
    /// </summary>
    void runAdjust(GameObject node, int index,bool run,int type)
    {
        if(run)
        {
            runMove(null, node, index, () =>
            {
                addEvent(node, false);
                playSliderAnimation(getMarkByIndex(index));
            });
        }
        else
        {
            node.transform.localPosition = getPosByIndex(index);
            addEvent(node, true, () =>
            {
                playSliderAnimation(getMarkByIndex(index));
            });
        }

        BarItem newMark = getMarkByIndex(index);
        newMark.node = node;
        newMark.type = type;

        // A node placed again keeps a single close button.
        foreach (Transform child in node.transform)
        {
            if (child.gameObject.name.StartsWith("Close"))
            {
                Destroy(child.gameObject);
            }
        }
        GameObject deleteButton = NGUITools.AddChild(node, close);
        Vector2 localButtonPos = new Vector2(node.GetComponent<UISprite>().width / 4, node.GetComponent<UISprite>().height / 2);
        deleteButton.transform.localPosition = localButtonPos;
        // rearrange runs while the node still sits in its slot, so getMarkByNode can find it. The
        // slots after it shift left, runBack moves every node to its new position, and only then
        // is the node destroyed.
        deleteButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            stopSliderAnimation();
            rearrange(getMarkByNode(node).index);
            runBack(-1);
            Destroy(node);
            Common.PlaySoundEffect("Common:close");
            GameUtils.Instance.invokEvent("showNextButton");
        }));

        if (run)
        {
            // Nodes pushed aside by runShiftFromIndex go back to their slots, whose data now
            // includes the shift.
            runBack(-1);
        }
    }

    /// <summary>
    /// Replaces any DragObject with a new one so the handlers are attached only once, and turns
    /// back on the collider that OnTouchBegin turned off. With scale, the node starts at zero size
    /// and can't be dragged until it reaches itemScaleTo; call runs after the scale tween in both
    /// cases.
    /// </summary>
    void addEvent(GameObject node,bool scale,TweenCallback call = null)
    {
        DragObject dragObj = null;
        if (dragObj = node.GetComponent<DragObject>())
        {
            Destroy(dragObj);
        }

        BoxCollider box = node.GetComponent<BoxCollider>();
        if (box && !box.enabled)
        {
            node.GetComponent<BoxCollider>().enabled = true;
        }

        dragObj = node.AddComponent<DragObject>();
        dragObj.IsSmoothMove = true;
        dragObj.OnTouchBegin += OnTouchBegin;
        dragObj.OnMoving += OnMoving;
        dragObj.OnTouchEnd += OnTouchEnd;
        dragObj.TouchIncreaseZorder = 100;
        dragObj.TouchEffectRotationBy = Vector3.zero;
        dragObj.TouchEffectPositionBy = Vector3.zero;


        if (scale)
        {
            dragObj.CanDragMove = false;
            node.transform.localScale = Vector3.zero;
        }
        node.transform.DOScale(itemScaleTo, itemScaleTime).OnComplete(() =>
          {
              dragObj.CanDragMove = true;
              if (call != null)
              {
                  call();
              }          
          });
    }

    /// <summary>
    /// Copies node, type and value one slot right, from the first empty slot down to index + 1,
    /// freeing slot index for the incoming item.
    /// </summary>
    void changeMarkNode(int index)
    {
        // Example with slots 0 to 3, items in 0 to 2 and index 1: getNullIndex(3) returns 3, the
        // loop copies slot 2 to 3 and slot 1 to 2, and slot 1 keeps its old data until runAdjust
        // overwrites node and type.
        currentMark = null;
        if (index >= 0)
        {
            for (int i = getNullIndex(currentItemNum); i > index; i--)
            {
                BarItem current = getMarkByIndex(i);
                BarItem last = getMarkByIndex(i - 1);

                current.node = last.node;
                current.type = last.type;
                current.value = last.value;
            }
        }
    }

    /// <summary>
    /// Returns index when slot index + 1 is occupied. Otherwise it walks down to the last occupied
    /// slot and returns the slot after it. With items in 0 and 1 and index 3, slot 4 doesn't exist,
    /// the walk stops at 1 and the result is 2. If every slot is empty the walk reaches -1 and
    /// returns 0, and an index of 0 or below gives 0.
    /// </summary>
    int getNullIndex(int index)
    {
        if(index == 0)
        {
            return index;
        }
        else if (index > 0)
        {
            if(getNodeByIndex(index + 1))
            {
                return index;
            }
            else
            {
                while (!getNodeByIndex(index) && index != -1)
                {
                    index--;
                }
                return index + 1;
            }
        }
        else 
            return 0;
    }

    GameObject getNodeByIndex(int index)
    {
        foreach(BarItem m in markList)
        {
            if (m.index == index)
                return m.node;
        }

        return null;
    }

    BarItem getMarkByIndex(int index)
    {
        foreach (BarItem m in markList)
        {
            if (m.index == index)
            {
                return m;
            }
        }
        return null;
    }

    BarItem getMarkByNode(GameObject node)
    {
        foreach(BarItem m in markList)
        {
            if(m.node == node)
            {
                return m;
            }
        }
        return null;
    }


    /// <summary>
    /// 清空index的node并将之后的的node全部向前一个index
    /// </summary>
    /// <param name="index"></param>
    void rearrange(int index)
    {
        // Assumes occupied slots form one unbroken run. With items in 0 to 3, rearrange(1) copies
        // 2 to 1 and 3 to 2, stops at slot 4 because it doesn't exist, and empties slot 3; the
        // emptied slot keeps its type and value.
        BarItem indexM = getMarkByIndex(index);
        indexM.node = null;
        int i = index + 1;
        while (getNodeByIndex(i))
        {
            BarItem current = getMarkByIndex(i);
            BarItem last = getMarkByIndex(i - 1);

            last.node= current.node;
            last.type= current.type;
            last.value= current.value;

            i++;
        }
        // Empties the last slot copied from, which would otherwise repeat its left neighbour; if
        // nothing was copied, this is slot index itself.
        BarItem markLast = getMarkByIndex(i - 1);
        markLast.node = null;
    }

    void complete(DragObject obj)
    {
        obj.transform.DOScale(itemScaleTo, itemScaleTime);
        obj.transform.DORotateQuaternion(Quaternion.Euler(Vector3.zero), itemScaleTime);
    }

    void runToTouchPos(DragObject obj)
    {
        // The touch point goes to world space with z set to 0, then into the parent's local space,
        // so the item follows the finger.
        Vector3 touchWorldPos = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
        touchWorldPos.z = 0;
        Vector3 touchPos = obj.transform.parent.InverseTransformPoint(touchWorldPos);
        obj.SetRealPos(touchPos);
    }

    /// <summary>
    /// With the effect on and a non-zero duration, the slot's RadioSlider is moved onto the node
    /// and run, and the duration is stored in the slot's value so it moves with the slot on shifts.
    /// When the slider ends, the duration goes back to zero and the sprite name gets an "a" suffix,
    /// which the EndsWith check adds only once. A zero duration just logs a warning. With the
    /// effect off, a timer of currentSliderDuration adds the same suffix.
    /// </summary>
    void playSliderAnimation(BarItem mark)
    {
        if (runSliderEffect)
        {
            stopSliderAnimation();
            RadioSlider rs = mark.userData;

            if (!GameUtils.floatEquals(currentSliderDuration, 0f))
            {
                rs.transform.position = mark.node.transform.position;
                rs.duration = currentSliderDuration;

                mark.value = currentSliderDuration;
                rs.doAnimation();
                rs.endCall += new ED_Void(() =>
                {
                   currentSliderDuration = 0f;
                   if (mark.node)
                   {
                       UISprite sprite = null;
                       if (sprite = mark.node.GetComponent<UISprite>())
                       {
                           if (!sprite.spriteName.EndsWith("a"))
                                sprite.spriteName += "a";
                       }
                   }
                });
            }
            else
            {
                Debug.LogWarning("time is zero");
            }
        }
        else
        {
            Action timer = Action.runAction(gameObject, null, currentSliderDuration);
            timer.overCall += new ED_Void(() =>
            {
                if (mark.node)
                {
                    UISprite s = null;
                    if (s = mark.node.GetComponent<UISprite>())
                    {
                        if (!s.spriteName.EndsWith("a"))
                            s.spriteName += "a";
                    }
                }
            });
        }
    }

    public int getCurrentItemNum()
    {
        int count = 0;
        foreach (BarItem b in markList)
        {
            if (b.node)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// The bar is full when every slot holds an item, for example 4 items with currentItemNum 3.
    /// Each full check also raises ShowNullPop, and isCollided runs one on every drag move.
    /// </summary>
    public bool isFull()
    {
        int num = getCurrentItemNum();
        if (num == currentItemNum + 1)
        {
            GameUtils.Instance.invokEvent("ShowNullPop");
            return true;
        }
        return false;
    }

    public void stopSliderAnimation()
    {
        if (runSliderEffect)
        {
            foreach (BarItem bar in markList)
            {
                RadioSlider rs = bar.userData;
                if (rs)
                {
                    rs.stopAnimation();
                }
            }
        }
    }

    /// <summary>
    /// The first slot in markList order whose raycast hits decides the result. Entering a slot from
    /// NOMARK or MARKNOTSAME opens a gap there, but that check runs before the slot-change check,
    /// so the gap for a newly hovered slot opens on the next call. Moving right onto a later slot
    /// returns the previous slot's node. When no slot is hit, the hover ends and every node goes
    /// back.
    /// </summary>
    public BarItem isCollided()
    {
        if(isFull())
        {
            return null;
        }
        RaycastHit raycastHit;
        foreach (BarItem barItem in markList)
        {
            if (GameUtils.raycastHit(barItem.markName, true, out raycastHit, string.Empty, 100f))
            {
                stopSliderAnimation();
                if (!Enabled)
                {
                    return getMarkByIndex(getNullIndex(currentItemNum));
                }
                else
                {
                    BarItem hitMark = raycastHit.collider.gameObject.GetComponent<BarItem>();
                    if(hitMark)
                    {
                        if(state == CollitionState.NOMARK || state == CollitionState.MARKNOTSAME)
                        {
                            runShiftFromIndex(hitMark.index);
                            state = CollitionState.WITHMARK;
                        }
                        if (currentMark && currentMark != hitMark)
                        {
                            state = CollitionState.MARKNOTSAME;
                            if(hitMark.index > currentMark.index)
                            {
                                runMove(currentMark, null, currentMark.index);
                            }
                        }
                        currentMark = hitMark;
                        return hitMark;
                    }
                }
            }
        }
        if(currentMark && state != CollitionState.NOMARK)
        {
            state = CollitionState.NOMARK;
            setNullMark();
            runBack();
        }
        return null;
    }

    /// <summary>
    /// The order matters: changeMarkNode first frees mark.index, and getNullIndex then finds that
    /// slot because the next slot is now occupied. An item dropped past the last item goes to the
    /// first free slot instead.
    /// </summary>
    public void changeItem(GameObject node, BarItem mark,int type)
    {
        changeMarkNode(mark.index);
        GameUtils.AddChildToAnotherParent(node, gameObject, true, defaultDepth);

        int nullIndex = getNullIndex(mark.index);
        runAdjust(node, nullIndex,true,type);
    }

    /// <summary>
    /// Nothing is shifted: the item goes into the first free slot after the last occupied one.
    /// </summary>
    public void changeItemClick(GameObject node, int type)
    {
        GameUtils.AddChildToAnotherParent(node, gameObject, true, defaultDepth);
        int nullIndex = getNullIndex(currentItemNum);
        runAdjust(node, nullIndex, false,type);
    }

    public void setNullMark()
    {
        currentMark = null;
    }

    /// <summary>
    /// Lists the types of occupied slots from left to right and skips empty slots.
    /// </summary>
    public List<int> getOrder()
    {
        List<int> types = new List<int>();
        foreach (BarItem b in markList)
        {
            if (b.node)
            {
                types.Add(b.type);
            }
        }
        return types;
    }

    /// <summary>
    /// Tag 100 marks an item that is still inside its own slot, and OnMoving replaces it once the
    /// item leaves. Value and type are read now, before rearrange can clear the slot.
    /// </summary>
    bool OnTouchBegin(DragObject obj)
    {
        GameUtils.Instance.invokEvent("disableScroll");
        Common.PlaySoundEffect("Common:006");
        obj.GetComponent<BoxCollider>().enabled = false;
        BarItem barItem = getMarkByNode(obj.gameObject);
        currentSliderDuration = barItem.value;
        dragType = barItem.type;

        obj.Tag = 100;
        collidedMark = null;
        state = CollitionState.NOMARK;
        stopSliderAnimation();

        return false;
    }

    bool OnMoving(DragObject obj, Vector2 delta)
    {
        runToTouchPos(obj);

        RaycastHit rh;
        // Runs while the item still owns a slot but is no longer over it. After rearrange,
        // getMarkByNode finds no slot for the item, so this runs once per drag. Slots before the
        // hovered one slide back so the gap stays open there, and all slots slide back when none
        // is hovered.
        BarItem mark = getMarkByNode(obj.gameObject);   
        if (mark && !GameUtils.raycastHit(mark.markName, true, out rh, "NGUI", 100f))
        {
            rearrange(mark.index);
            bool hasMarkCollided = false;
            foreach (BarItem bar in markList)
            {
                if (GameUtils.raycastHit(bar.markName, true, out rh, "NGUI", 100f))
                {
                    BarItem hitMark = rh.collider.gameObject.GetComponent<BarItem>();
                    if (hitMark)
                    {
                        hasMarkCollided = true;
                        runBack(hitMark.index);
                    }
                }
            }
            if (!hasMarkCollided)
            {
                runBack();
            }
            obj.Tag = mark.type;
        }

        if (obj.Tag != 100)
        {
            collidedMark = isCollided();
        }

        return false;
    }

    bool OnTouchEnd(DragObject obj)
    {
        // Collider and scroll come back after itemRunTime, the length of the return or drop tween.
        Schedule.scheduleOnce(gameObject, (float _dt)=>{
            if(obj)
            {
                BoxCollider box = obj.GetComponent<BoxCollider>();
                if(box)
                {
                    box.enabled = true;
                }
            }
            GameUtils.Instance.invokEvent("enableScroll");
        }, itemRunTime);

        GameUtils.IncreaseZOrder(obj.gameObject, 100, false);
        setNullMark();
        // An item that left its slot goes into the last hovered slot and is reported through
        // changeCallBack, or is destroyed when let go over no slot. An item that never left tweens
        // back to its own slot.
        if (obj.Tag != 100)
        {
            if (collidedMark)
            {
                changeItem(obj.gameObject, collidedMark, dragType);
                complete(obj);
                if (changeCallBack != null)
                {
                    changeCallBack(dragType, true);
                }
                Common.PlaySoundEffect("Common:012");
            }
            else
            {
                DeleteItem(obj.gameObject);
            }
        }
        else
        {
            BarItem ownMark = getMarkByNode(obj.gameObject);
            if (ownMark)
            {
                runMove(ownMark, null, ownMark.index);
                complete(obj);
            }
        }

        return true;
    }

    public void DeleteItem(GameObject obj)
    {
        // From OnTouchEnd, rearrange has already removed the node from the slot data, so only the
        // object, its tweens and the slider duration are cleared here.
        DOTween.Kill(obj, false);
        Destroy(obj);
        currentSliderDuration = 0f;
        stopSliderAnimation();
        Common.PlaySoundEffect("Common:close");
        GameUtils.Instance.invokEvent("showNextButton");
    }
}
