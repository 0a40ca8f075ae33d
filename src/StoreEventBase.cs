using UnityEngine;

/// <summary>
/// Relays the framework's purchase and reward-video-closed notifications to a subclass while it lives.
/// </summary>
public abstract class StoreEventBase : MonoBehaviour
{
	protected void Start()
	{
		WJUtils.OnInAppPurchased += OnPurchased;
		WJUtils.OnGetFreeVideoClosed += OnNotifyGetFreeVideoClose;
	}

	protected void OnDestroy()
	{
		WJUtils.OnInAppPurchased -= OnPurchased;
		WJUtils.OnGetFreeVideoClosed -= OnNotifyGetFreeVideoClose;
	}

	private void OnPurchased(string iapId)
	{
		OnNotifyPurchased();
	}

	protected abstract void OnNotifyPurchased();

	protected abstract void OnNotifyGetFreeVideoClose(string getFreeLockKey, int rewarded);
}
