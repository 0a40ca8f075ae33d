/*
 * Drives the manual dance scene through three states: in ARRANGE the player fills the bar from
 * scrollLayer by clicking or dragging items, in DANCE the arranged order plays and container items
 * trigger particles, and FIREWORK is set on leaving for the Main scene. sideEvent wires the bar,
 * both scroll layers and their slide-in moves, and addEvent registers handlers for named GameUtils
 * events. OnClickNext is the only method that changes state, and switchNextButton decides from the
 * state and the bar count whether the next button shows. collidedMark carries the drag target from
 * OnMovingItem to OnMoveEnd and Onback.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SceneManual : SceneBase
{
    /// <summary>
    /// ARRANGE is the first member and so the default of the unassigned state field; the scene
    /// starts in it.
    /// </summary>
    public enum DanceState
    {
        ARRANGE,
        DANCE,
        FIREWORK
    }

    /// <summary>
    /// Number of bar items needed before the next button appears while arranging; with 4, adding
    /// the fourth item shows it.
    /// </summary>
    public int enableNextNum = 4;
    public DisplayBar bar;
    public DirectorManual roleController;
    public ScrollLayer scrollLayer;    
    public KeepSideWidget nextBtn;
    public ScrollLayer container;
    DanceState state;
    BarItem collidedMark;
    /// <summary>
    /// Filled in danceState with the bar's children whose names start with "Item" or "Icon".
    /// </summary>
    public List<GameObject> barItemList = new List<GameObject>();
    public List<GameObject> barIconList = new List<GameObject>();

    protected override void Start()
    {
        GameUtils.ASSERT(scrollLayer != null, "scrollLayer null",false);
        GameUtils.ASSERT(container != null, "container null",false);
        GameUtils.ASSERT(bar != null, "bar null",false);
        GameUtils.ASSERT(roleController != null, "roleController null",false);

        base.Start();
    }

    /// <summary>
    /// Waits 0.5 seconds, then activates the FireWork object and starts the role's firework.
    /// </summary>
    public void Continue()
    {
        Schedule.scheduleOnce(this.gameObject, (float a) =>
        {
            PrefabSingleton<ActiveObject>.Instance.ActiveGameObject("FireWork");                        
            roleController.DoFirework();            
        }
        , 0.5f);
    }
    protected override void init()
    {
        sideEvent();
        addEvent();
    }

    /// <summary>
    /// Entered when OnClickNext leaves ARRANGE: starts the dance with the bar's order, hides the
    /// next button after a 0.9 second delay, slides the bar out and removes the item list.
    /// </summary>
    void danceState()
    {
        roleController.startDance(bar.getOrder(), GameProgressData.CurrentVideoIndex);

        // Disabled first so no more items can be added while the arrangement plays.
        scrollLayer.Enabled = false;


        HideNextButton(null, 0.9f);

        roleController.PlayCameraAni("CameraFlash");
        KeepSideWidget widget = bar.gameObject.GetComponent<KeepSideWidget>();
        widget.MoveOut(0.5f, Ease.InOutBack, (KeepSideWidget sender) =>
        {
        }
                        , 0.4f);
        bar.stopSliderAnimation();
        foreach (Transform trans in bar.transform)
        {
            if (trans.gameObject.name.StartsWith("Item"))
            {
                barItemList.Add(trans.gameObject);
            }
            if (trans.gameObject.name.StartsWith("Icon"))
            {
                barIconList.Add(trans.gameObject);
            }
        }
        // The icons stop taking clicks and lose their Close children, so the arranged order can no
        // longer be edited during the dance.
        for (int j = 0; j < barIconList.Count; j++)
        {
            barIconList[j].GetComponent<BoxCollider>().enabled = false;
            foreach (Transform trans in barIconList[j].transform)
            {
                if (trans.gameObject.name.StartsWith("Close"))
                {
                    trans.gameObject.SetActive(false);
                }
            }
        }
        widget = scrollLayer.gameObject.GetComponent<KeepSideWidget>();
        // The scroll layer is destroyed in the completion callback, after its move-out has played.
        widget.MoveOut(0.5f, Ease.InOutBack, (KeepSideWidget sender) =>
            {
                Destroy(scrollLayer.gameObject);
            }
                        , 0f);
    }


    /// <summary>
    /// Registers handlers for named GameUtils events: scrolling on and off, a recheck of the next
    /// button, the automatic dance, and the end of the dance.
    /// </summary>
    void addEvent()
    {
        PrefabSingleton<GameUtils>.Instance.addEvent("enableScroll", () =>
        {
            scrollLayer.Enabled = true;
        }
        );

        PrefabSingleton<GameUtils>.Instance.addEvent("disableScroll", () =>
        {
            scrollLayer.Enabled = false;
        }
        );

        PrefabSingleton<GameUtils>.Instance.addEvent("showNextButton", () =>
        {
            switchNextButton();
        }
        );

        // Activates container and slides it in, with the bar following 0.4 seconds later;
        // container was only placed at the right side by sideEvent.
        PrefabSingleton<GameUtils>.Instance.addEvent("autoDance", () =>
        {
            roleController.autoDance();
            container.gameObject.SetActive(true);
            KeepSideWidget widget = container.gameObject.GetComponent<KeepSideWidget>();
            widget.MoveIn(0.5f, Ease.InOutBack, (KeepSideWidget sender) =>
                {
                }
                           , 0f);
            widget = bar.gameObject.GetComponent<KeepSideWidget>();
            widget.MoveIn(0.5f, Ease.InOutBack, (KeepSideWidget sender) =>
                {
                }
                           , 0.4f);
        }
        );

        // Ends the dance: fireworks start after 0.5 seconds, container stops taking input, and
        // container and bar slide out and are each destroyed when their move finishes.
        PrefabSingleton<GameUtils>.Instance.addEvent("DanceEnd", () =>
        {
            Continue();
            container.Enabled = false;
            KeepSideWidget widget = container.gameObject.GetComponent<KeepSideWidget>();
            widget.MoveOut(0.5f, Ease.InOutBack, (KeepSideWidget sender) =>
                {
                    Destroy(container.gameObject);
                }
                           , 0f);
            widget = bar.gameObject.GetComponent<KeepSideWidget>();
            widget.MoveOut(0.5f, Ease.InOutBack, (KeepSideWidget sender) =>
                {
                    Destroy(bar.gameObject);
                }
                           , 0.4f);
            bar.stopSliderAnimation();
        }
        );
    }

    /// <summary>
    /// Wires callbacks and places widgets: each bar change makes the role dance, scrollLayer
    /// reports clicks and drags, and container reports clicks only. Both layers share OnClickItem,
    /// which picks its action from state.
    /// </summary>
    void sideEvent()
    {
        bar.changeCallBack += roleController.dance;
        scrollLayer.OnItemClick += OnClickItem;
        scrollLayer.OnItemDraMove += OnMovingItem;
        scrollLayer.OnItemMoveEnd += OnMoveEnd;
        scrollLayer.OnItemBack += Onback;

        container.OnItemClick += OnClickItem;

        KeepSideWidget widget = bar.gameObject.GetComponent<KeepSideWidget>();
        if (widget)
        {
            widget.PlaceToSide(UIAnchor.Side.Top, false);
            // The bar starts at the top and slides in after 3.4 seconds, 0.4 seconds after the
            // scroll layer, whose arrival also calls MoveComplete and shows Tip.
            widget.MoveIn(0.5f, Ease.InOutBack, null, 3.4f);
        }

        widget = scrollLayer.gameObject.GetComponent<KeepSideWidget>();		
        if (widget)
        {
            widget.PlaceToSide(UIAnchor.Side.Right, false);
            widget.MoveIn(0.5f, Ease.InOutBack, delegate(KeepSideWidget sender)
            {			
                scrollLayer.MoveComplete();
                PrefabSingleton<ActiveObject>.Instance.ActiveGameObject("Tip");
            }
                          , 3f);
        }

        // Only placed here; it moves in on the autoDance event.
        widget = container.gameObject.GetComponent<KeepSideWidget>();
        if (widget)
        {
            widget.PlaceToSide(UIAnchor.Side.Right, false);
        }
    }

    /// <summary>
    /// In ARRANGE the button follows the bar count, for example hidden at 3 items and shown at 4
    /// with enableNextNum 4; in DANCE it always shows; otherwise nothing changes.
    /// </summary>
    void switchNextButton()
    {
        switch (state)
        {
            case DanceState.ARRANGE:
                if (bar.getCurrentItemNum() >= enableNextNum)
                {
                    ShowNextButton();
                }
                else
                {
                    HideNextButton();
                }
                break;
            case DanceState.DANCE:
                ShowNextButton();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Adds the clicked item to the next bar slot only while the bar has room; on a full bar only
    /// the list refresh happens.
    /// </summary>
    void ClickLayer(ScrollLayer layer, ScrollItem sender)
    {
        layer.RefreshCurScrollList();
        if (!bar.isFull())
        {				
            // The slider duration is set before changeItemClick, so the new slot takes the length
            // of that item's animation.
            bar.currentSliderDuration = roleController.getAnimationDuration(sender.index);
            bar.changeItemClick(sender.CloneIcon(false).gameObject, sender.index);
            roleController.dance(sender.index, true);		
			
            switchNextButton();
            PrefabSingleton<GameUtils>.Instance.invokEvent("ResetTip");
            roleController.followCamera.SmoothFactor = 1.5f;
            Common.StopSoundEffect("Enter:P003");
            // The follow-up sound plays only when GameUtils.Hit returns true.
            if (GameUtils.Hit())
            {
                Common.PlaySoundEffect("P003:004");
            }
        }
    }
    /// <summary>
    /// Plays the item's particle and toggles a trailing "a" on its sprite name, for example "star"
    /// to "stara" and back to "star".
    /// </summary>
    void ClickContainer(ScrollLayer layer, ScrollItem sender)
    {
        container.RefreshCurScrollList();
        roleController.playParticle(sender.key);
        if (!sender.mIcon.spriteName.EndsWith("a"))
        {
            sender.mIcon.spriteName += "a";
        }
        else
        {
            sender.mIcon.spriteName = sender.mIcon.spriteName.Substring(0, sender.mIcon.spriteName.LastIndexOf("a"));
        }
    }
    /// <summary>
    /// Every click plays a sound first; New and Normal items act by state, GetFree items start a
    /// reward video, and Locked items open the mini store.
    /// </summary>
    void OnClickItem(ScrollItem sender)
    {
        Common.PlaySoundEffect("P006:007");
        if (sender.CurState == ScrollItem.State.New||sender.CurState == ScrollItem.State.Normal)
        {
            scrollLayer.SetIsNewSign(sender.Template.key, false);
            switch (state)
            {
                case DanceState.ARRANGE:
                    ClickLayer(scrollLayer, sender);
                    break;
                case DanceState.DANCE:
                    ClickContainer(container, sender);
                    break;
                default:
                    break;
            }			
        }
        else if (sender.CurState == ScrollItem.State.GetFree)
        {
	        sender.isLockState = true;
            WJUtils.PlayGetFreeRewardVideo(sender.GetFreeKey, true);
        }
        else if (sender.CurState == ScrollItem.State.Locked)
        {
            Store.ShowMiniStore(Store.StoreType.Date);
        }
        else
        {
            
        }
    }
    /// <summary>
    /// Dragging an item clears its new sign just as a click does.
    /// </summary>
    void OnMovingItem(ScrollItem sender, Vector3 collisionPos)
    {
        if (sender.CurState == ScrollItem.State.New||sender.CurState == ScrollItem.State.Normal)
        {
            scrollLayer.SetIsNewSign(sender.Template.key, false);
        }
        // collidedMark holds the bar slot under the dragged item, or null if there is none. It is
        // refreshed on every move and read by OnMoveEnd and Onback.
        collidedMark = bar.isCollided();
    }

    /// <summary>
    /// True only if the last move found a bar slot under the dragged item.
    /// </summary>
    bool OnMoveEnd(ScrollItem sender, Vector3 collisionPos)
    {
        return collidedMark != null;
    }
    /// <summary>
    /// Runs after a drag; the item replaces the slot found on the last move if there was one, and
    /// in every case the role dances the item and the next button is rechecked.
    /// </summary>
    void Onback(ScrollItem sender)
    {
        if (collidedMark)
        {
            bar.changeItem(sender.mIcon.gameObject, collidedMark, sender.index);			
            bar.currentSliderDuration = roleController.getAnimationDuration(sender.index);
            sender.CloneIcon(true);
        }
        Debug.Log("hha");
        roleController.dance(sender.index, true);
        switchNextButton();
    }

    /// <summary>
    /// ARRANGE to DANCE starts the dance; DANCE to FIREWORK loads Main and stores 1 under
    /// LastScene; in FIREWORK clicks do nothing.
    /// </summary>
    public void OnClickNext()
    {        
        switch (state)
        {
            case DanceState.ARRANGE:
                state = DanceState.DANCE;
                danceState();			
                break;
            case DanceState.DANCE:
                state = DanceState.FIREWORK;                
                pbase.GotoScene("Main", "LoadingScene");				
                PlayerPrefs.SetInt("LastScene", 1);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Resizes the collider that HideNextButton shrinks back to the widget before sliding the
    /// button in.
    /// </summary>
    public void ShowNextButton(KeepSideWidget.EventKeepSideWidget call = null, float delay = 0)
    {
        NGUITools.UpdateWidgetCollider(nextBtn.GetComponent<BoxCollider>(), true);
        nextBtn.MoveIn(0.3f, Ease.InOutSine, call, delay);
    }
    public void HideNextButton(KeepSideWidget.EventKeepSideWidget call = null, float delay = 0)
    {
        // A zero-size collider stops the button taking clicks while and after it moves out.
        nextBtn.GetComponent<BoxCollider>().size = Vector3.zero;
        nextBtn.MoveOut(0.3f, Ease.InOutSine, call, delay);
    }
}
