using UnityEngine;

/// <summary>
/// Lock overlay on a scroll item: a tap plays the reward video (NeedGetFree) or opens the store of
/// its type; it hides itself once that product or its reward key is owned.
/// </summary>
public class LockObject : StoreEventBase
{
	public Store.StoreType type = Store.StoreType.Date;

	public bool NeedGetFree { get; set; }
	public string GetFreeKey { get; set; }

	private new void Start()
	{
		base.Start();
		Refresh();
	}

	public void Trigger()
	{
		if (NeedGetFree)
		{
			WJUtils.PlayGetFreeRewardVideo(GetFreeKey, true);
		}
		else
		{
			Store.ShowMiniStore(type);
		}
	}

	protected override void OnNotifyPurchased()
	{
		Refresh();
	}

	protected override void OnNotifyGetFreeVideoClose(string getFreeLockKey, int rewarded)
	{
		Refresh();
	}

	private void Refresh()
	{
		bool bought = WJUtils.IsInAppPurchased(StoreTemplate.Tem(type.ToString()).IapId, StoreTemplate.Tem("GetAll").IapId);
		if (this && (bought || NeedGetFree && WJUtils.IsGetFreeUnlocked(GetFreeKey)))
		{
			gameObject.SetActive(false);
		}
	}
}
