/*
 * Runs the home page: a 3D scroll of scene items with a heart box at item 3, the hearts earned in
 * other scenes, and delayed scene changes. SuperStart wires the scroll and box callbacks, lights
 * the heart slot, moves the scroll for the page the player came back from, and hides the locks
 * that purchases or video unlocks open. It also sets up three hidden hint fingers. Every tap ends
 * in DelayGotoScene, which lets only one scene change through and stops this object's schedules.
 * The box hint pulses run only once three hearts are collected, and SetDampBoxTipEnable starts or
 * kills them through DOTween ids.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using DG.Tweening;

public class MainScene : PMiniGame 
{
	/// <summary>
	/// Heart slots. InitHeart and CreateHeart index the first three entries, so at least three are
	/// expected.
	/// </summary>
	public List<GameObject>  heartList = new List<GameObject>();

	public ScrollView3D scroll;
	public DampBox box;
	public GameObject guide;
	public GameObject prefab;
    
    private float tip;
    /// <summary>
    /// Set by the first DelayGotoScene call and never cleared in this class, so only one scene
    /// change can start.
    /// </summary>
    private bool click;
    
    /// <summary>
    /// Spine hint fingers DateFinger_0 to DateFinger_2, indexed by box item index and visible only
    /// while that item pulses.
    /// </summary>
    private SkeletonAnimation[] DateFingerArray = new SkeletonAnimation[3];

	#region override PMiniGame

	protected override void SuperStart() 
	{
		base.SuperStart();

        // Each tick adds Time.fixedDeltaTime to tip. When tip reaches 10 it is reset to 0 and
        // Home:001 plays. DelayGotoScene stops this schedule.
        Schedule.schedule(gameObject, (t) =>
                          {
                              tip += Time.fixedDeltaTime;
                              if (tip >= 10f)
                              {
                                  tip = 0f;
                                  Common.PlaySoundEffect("Home:001");
                              }
                          });

		// 初始化点击回调
		scroll.clickEvent = ClickEvent;
		scroll.currentEvent = CurrentEvent;
		// ScrollItem3D calls touchEvent on every move without a null check, so an empty handler is
		// needed.
		scroll.touchEvent = () => {};

		box.clickCall = ClickCall;
        box.OpenFinishEvent = DampBoxOpenFinish;

		// 初始化收集的爱心
		InitHeart();

		// 处理滚动到当前场景的情况
		Scroll();

        GameObject artLayer = GameObject.Find("Art");
        GameObject lock1 = WJUtils.FindGameObjectByNameInAllChildren(artLayer, "P003_Lock");
        GameObject lock2 = WJUtils.FindGameObjectByNameInAllChildren(artLayer, "P005_Lock");
        
        GameObject uiRoot = GameObject.Find("UI Root");
		NGUIEventDelegate finger = WJUtils.FindGameObjectByNameInAllChildren(uiRoot, "finger").GetComponent<NGUIEventDelegate>(); 
		finger.OnTouchEnd += OnFingerTouchEnd;

        // 初始化是否已经解锁
        bool isInApped = WJUtils.IsInAppPurchased(StoreTemplate.Tem("Spa").IapId, StoreTemplate.Tem("GetAll").IapId);
        bool isAdFree = Common.IsEnableVideoGetFree();
        // A lock is hidden when either store item was bought, or when video unlocks are enabled
        // and that scene was unlocked through the free panel.
        if (isInApped || (isAdFree && GetFreePanel.IsUnlock("P003")))
        {
            lock1.SetActive(false);
        }
        if (isInApped || (isAdFree && GetFreePanel.IsUnlock("P005")))
        {
            lock2.SetActive(false);
        }
        
        for (int i = 0; i < 3; i++)
        {
            DateFingerArray[i] = WJUtils.FindGameObjectByNameInAllChildren(artLayer, "DateFinger_" + i).GetComponent<SkeletonAnimation>();
            DateFingerArray[i].gameObject.SetActive(false);
            DateFingerArray[i].AnimationName = string.Empty;
        }
    }

	#endregion

	#region implement PMiniGame

	protected override void AutoInitLeftTopButton()
	{
		CreatePopupMenu();
	}

	protected override PageNumber GetPageNum()
	{
		return PageNumber.Main;
	}

	#endregion

	/// <summary>
	/// 点击回调
	/// </summary>
	private void ClickEvent(int index)
	{
		// Items 0, 1, 2, 5 and 6 open their scenes with their own sound. Item 3 is the box and
		// picks one of its three games at random through ClickCall. Item 4 and any other index do
		// nothing.
		switch(index)
		{
		case 0:
			DelayGotoScene("P001", index, "Home:002");
			break;
		case 1:
			DelayGotoScene("P002", index, "Home:003");
			break;
		case 2:
			DelayGotoScene("P003", index, "Home:004");
			break;
		case 5:
			DelayGotoScene("P005", index, "Home:005");
			break;
		case 6:
			DelayGotoScene("P004", index, "Home:006");
			break;
		case 3:
			ClickCall(WJUtils.RandomInt(3));
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// A tap on one of the heart box's choices: opens its mini-game.
	/// </summary>
	/// <param name="index">0 DanceScene, 1 EatScene, 2 PhotoScene</param>
	private void ClickCall(int index)
	{
        // Box hints stop first, so no pulse or finger keeps running during the delayed scene
        // change.
        SetDampBoxTipEnable(false);

		switch(index)
		{
		case 0:
			// Index 3 is passed so the choice particles appear on the box item.
			DelayGotoScene("DanceScene", 3, "Home:007");
			break;
		case 1:
			DelayGotoScene("EatScene", 3, "Home:007");
			break;
		case 2:
			DelayGotoScene("PhotoScene", 3, "Home:007");
			break;
		default:
			break;
		}
	}

    //开启完成回调
    protected void DampBoxOpenFinish()
    {
        SetDampBoxTipEnable(true);
    }

    //提示抖动
    protected void SetDampBoxTipEnable(bool _isEnable)
    {
        // Below three collected hearts, enabling and disabling both do nothing, so any running
        // tweens and fingers are left as they are.
        if (Singleton<GameProgressData>.Instance.GetCollectHeart() < 3)
            return;

        if (_isEnable)
        {
            // Cancelling first keeps a single repeating invoke. One cycle runs now, and then one
            // every 6 seconds.
            CancelInvoke("OnDampBoxRepeat");
            InvokeRepeating("OnDampBoxRepeat", 6f, 6f);
            OnDampBoxRepeat();
        }
        else
        {
            CancelInvoke("OnDampBoxRepeat");

            // Both tween ids of each item are killed and its finger is hidden. DateFingerArray is
            // indexed by the same i.
            for (int i = 0; i < box.itemList.Count; i++)
            {
                DOTween.Kill("boxItemScale" + i);
                DOTween.Kill("boxItemTip" + i);
                DateFingerArray[i].AnimationName = string.Empty;
                DateFingerArray[i].gameObject.SetActive(false);
            }
        }
    }
    
    protected void OnDampBoxRepeat()
    {
        // Items are staggered one second apart: item 0 starts at once, item 1 after 1 s and item 2
        // after 2 s.
        for (int i = 0; i < box.itemList.Count; i++)
        {
            BoxItem item = box.itemList[i];
            DampBoxItemTipAnimation(item, 1f * i);
        }
    }
    
    protected void DampBoxItemTipAnimation(BoxItem boxItem, float delay)
    {
        // Killing by id first means a restarted cycle replaces a running one instead of stacking
        // on it.
        DOTween.Kill("boxItemScale" + boxItem.index);
        // Each loop shows the finger, scales the item to 1.1 in 0.15 s and back in 0.15 s. Three
        // loops take 0.9 s, and then the finger is hidden.
        Sequence pulse = DOTween.Sequence();
        pulse.AppendCallback(() => 
                                  {
                                      DateFingerArray[boxItem.index].AnimationName = "animation";
                                      DateFingerArray[boxItem.index].gameObject.SetActive(true);
                                  });
        pulse.Append(boxItem.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.15f));
        pulse.Append(boxItem.transform.DOScale(new Vector3(1f, 1f, 1f), 0.15f));
        pulse.SetLoops(3).OnComplete(() => 
                                 {
                                     DateFingerArray[boxItem.index].AnimationName = string.Empty;
                                     DateFingerArray[boxItem.index].gameObject.SetActive(false);
                                 }).SetId("boxItemScale" + boxItem.index);
        
        DOTween.Kill("boxItemTip" + boxItem.index);
        Sequence totalItemAnimation = DOTween.Sequence();
        // The outer sequence carries the stagger delay under its own id. SetDampBoxTipEnable kills
        // both ids.
        totalItemAnimation.Append(pulse).SetDelay(delay).SetId("boxItemTip" + boxItem.index);
    }

	private void CurrentEvent(int index)
	{
		Debug.Log("Center");
		// Centering item 3 opens the box. Items 2 and 4 leave it as it is. Any other centered item
		// closes it and stops the hints.
		if(index == 3)
		{
			box.ForceOpen();
		}
		else if(index >=2 && index <= 4)
		{
		}
		else
		{
			box.ForceClose();
            //盒子关闭时并提示动画
            SetDampBoxTipEnable(false);
		}
	}

	private void DelayGotoScene(string sceneName, int index, string soundKey)
	{
        if (click)
            return;
        click = true;

		// Particles spawn on scroll.objs[index], so index must be a valid item.
		Common.ShowParticles("Particles/home/choice", scroll.objs[index].gameObject);
		Common.PlaySoundEffect("Particles:choice");
		// 开启音效
		Common.PlaySoundEffect(soundKey);

        //停掉提示音效
        Common.StopSoundEffect("Home:001");

        // Stops the schedules on this object, among them the 10-second sound timer.
        Schedule.stopAllSchedule(gameObject);

        // After a delay of 3, GotoScene is called with LoadingScene as its second argument.
        Schedule.scheduleOnce(gameObject, (a) =>
                              {
                                  GotoScene(sceneName, "LoadingScene");
                              }, 3);
	}

	private void Scroll()
	{
		// SceneIndex is the page the player returns from. Cases 2 to 6 jump to that scene's item
		// and fly its reward hearts from there. Cases 7 to 9 jump to the box item without hearts.
		int index = GameProgressData.SceneIndex;
		Debug.Log(index);
		if(index != (int)GetPageNum())
		{
			switch(index)
			{
			case 2:	//p001
				// Time 0 makes MoveTo jump, leaving item 0 3 units left of the mid line.
				scroll.MoveTo(0,0,new Vector3(-3f,0f,0f));
				CreateHeart(0);
				break;
			case 3:	//p002
				scroll.MoveTo(1,0,Vector3.zero);
				CreateHeart(1);
				break;
			case 4:	//p003
				scroll.MoveTo(2,0,Vector3.zero);
				CreateHeart(2);
				break;
			case 5:	//p005
				scroll.MoveTo(5,0,Vector3.zero);
				CreateHeart(5);
				break;
			case 6:	//p004
				scroll.MoveTo(6,0,new Vector3(2f,0f,0f));
				CreateHeart(6);
				break;
			case 7:	//p006
			case 8:	//p007
			case 9:	//p008
				scroll.MoveTo(3,0,Vector3.zero);
				break;
			}
		}
		else
		{
            // 现在所有的爱心都是第一个页面发放
			Singleton<GameProgressData>.Instance.ChangeCollectHeart(Singleton<GameProgressData>.Instance.GetRewardHeart());
			Singleton<GameProgressData>.Instance.SaveRewardHeart(0);
			// The slots show the count with the reward just collected.
			InitHeart();

			// 进入的时候的移动，第一个页面的不需要移动，需要move到最后然后回弹到第一个
            scroll.canScroll = false;
			scroll.MoveTo(6,0,new Vector3(1.5f,0f,0f));
            Schedule.scheduleOnce(gameObject, (a) =>
                                  {
                                      scroll.MoveTo(0,2f,new Vector3(-3f,0f,0f), 
                                                    () => {
                                                        // The guide shows only while FirstTime is 1, and
                                                        // setting it to 0 keeps it from showing again.
                                                        if(GameProgressData.FirstTime == 1)
                                                        {
                                                            GameProgressData.FirstTime = 0;
                                                            guide.SetActive(true);
                                                        }
                                                    });
                                  }, 1f);
		}
	}

	private void OnFingerTouchEnd(NGUIEventDelegate sender)
	{
		// Fades the finger's skeleton to alpha 0, then acts like a tap on item 0.
		sender.gameObject.GetComponent<SkeletonAnimation>().skeleton.a = 0;
		DelayGotoScene("P001", 0, "Home:002");
	}

	private void InitHeart()
	{
		// Lights one slot for the count, clamped to 3: a count of 5 lights heartList[2], 1 lights
		// heartList[0] and 0 lights none. Other slots are not switched off here.
		int count = Singleton<GameProgressData>.Instance.GetCollectHeart();
		if(count>0)
		{
			count = Mathf.Clamp(count, 0, 3);
            heartList[count-1].SetActive(true);
		}
	}

	private void CreateHeart(int fromIndex)
	{
		int heartCount = Singleton<GameProgressData>.Instance.GetRewardHeart();
		// The reward is reset right after reading, so it is spent on this visit.
		Singleton<GameProgressData>.Instance.SaveRewardHeart(0);
		if(heartCount>0)
		{
			// 加上收集数量
			Singleton<GameProgressData>.Instance.ChangeCollectHeart(heartCount);
			// 爱心预设
			GameObject[] heartArr = new GameObject[3];
			heartArr[0] = NGUITools.AddChild(gameObject, prefab);
			heartArr[0].transform.position = scroll.GetItemPosition(fromIndex) + new Vector3(0,2f,-1f);
			heartArr[1] = NGUITools.AddChild(gameObject, prefab);
			heartArr[1].transform.position = scroll.GetItemPosition(fromIndex) + new Vector3(-0.3f,1.3f,-1f);
			heartArr[2] = NGUITools.AddChild(gameObject, prefab);
			heartArr[2].transform.position = scroll.GetItemPosition(fromIndex) + new Vector3(-0.45f,2.5f,-1f);
			for(int i=0;i<3;i++)
				heartArr[i].SetActive(false);
			for(int i=0;i<heartCount;i++)
			{
				heartArr[i].SetActive(true);
				ParabolaMove move = heartArr[i].GetComponent<ParabolaMove>();
                move.Shoot(heartList[i].transform.position + new Vector3(0,0.5f,0), 1f);
				move.playSound = false;
			}
			// Only the first heart's landing is watched. Scrolling stays blocked until 0.1 after
			// it lands, when the bounds are reset, the slot lights and the box hints start.
			ParabolaMove firstMove = heartArr[0].GetComponent<ParabolaMove>();
			if(firstMove)
			{
                scroll.canScroll = false;
				firstMove.overCall += () => {
                    Schedule.scheduleOnce(gameObject, (a) =>
                        {
                            scroll.ResetSider();
                            scroll.canScroll = true;
                            // The collected count is at least 1 (ChangeCollectHeart added heartCount, which is
                            // above 0) and is clamped to 3 as in InitHeart, so more hearts light the last slot.
                            heartList[Mathf.Clamp(Singleton<GameProgressData>.Instance.GetCollectHeart(), 0, 3) - 1].SetActive(true);
                        
                            // 动画效果结束之后开启提示动画
                            SetDampBoxTipEnable(true);
                        }, 0.1f);
				};
				// The camera follows the first heart. Items 6 and 0 get x offsets of -2.5 and 1.5,
				// and other items keep the camera's current offset.
				CustomFollow follow = Camera.main.GetComponent<CustomFollow>();
				if(follow)
				{
					follow.player = heartArr[0];
					if(fromIndex == 6)
						follow.offset = new Vector3(-2.5f, 0, 0);
					else if(fromIndex == 0)
						follow.offset = new Vector3(1.5f, 0, 0);
				}
			}
		}
	}
}
