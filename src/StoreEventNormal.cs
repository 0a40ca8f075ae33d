/*
 * Sets the DisplayBar's currentItemNum from unlock state: unLockNum if the type's or GetAll
 * purchase is owned, otherwise getFreeNum after a free-video unlock, otherwise lockNum. Values
 * count slots minus one, so lockNum 3 means four slots.
 */
using DG.Tweening;
using UnityEngine;


public class StoreEventNormal:StoreEventBase
{
    public DisplayBar bar;

    public Store.StoreType type = Store.StoreType.Date;
    public int lockNum = 3;
    public int getFreeNum = 4;
    public int unLockNum = 9;

    public string getFreeKey = "ItemGetfree";



    void Start()
    {
        base.Start ();
        if (!bar)
        {
            Debug.LogError("NO Bar");
        }
        bool isDateActive = WJUtils.IsInAppPurchased(StoreTemplate.Tem(type.ToString()).IapId, StoreTemplate.Tem("GetAll").IapId);
        if (isDateActive)
        {
            bar.currentItemNum = unLockNum;
        }
        else
        {
            bar.currentItemNum = lockNum;
        }
        // When nothing is purchased, this overrides the lockNum set above if the free unlock is
        // held.
        if (!isDateActive)
        {
            bool b = WJUtils.IsGetFreeUnlocked(getFreeKey);
            if (b)
            {
                bar.currentItemNum = getFreeNum;
            }
            else
            {
                bar.currentItemNum = lockNum;
            }
        }
    }

    protected override void OnNotifyPurchased()
    {
        // A purchase notice checks only the purchases and sets unLockNum or lockNum.
        bool isDateActive = WJUtils.IsInAppPurchased(StoreTemplate.Tem(type.ToString()).IapId, StoreTemplate.Tem("GetAll").IapId);
        if(isDateActive)
        {
            bar.currentItemNum = unLockNum;
        }
        else
        {
            bar.currentItemNum = lockNum;
        }

    }

    protected override void OnNotifyGetFreeVideoClose(string getFreeLockKey, int rewarded)
    {
        // Raises the bar to getFreeNum once getFreeKey is unlocked; DisplayBar.Update rebuilds the
        // slots.
        bool b = WJUtils.IsGetFreeUnlocked(getFreeKey);
        if (b)
        {
            bar.currentItemNum = getFreeNum;
        }
    }

}
