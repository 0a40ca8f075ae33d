using UnityEngine;

/// <summary>
/// Relays the framework's purchase and reward-video-closed notifications to a subclass while it lives.
/// </summary>
public abstract class StoreEventBase : MonoBehaviour
{
	private bool mListening = false;

	protected void Start()
	{
		if (mListening)
		{
			return;
		}
		mListening = true;
		WJUtils.OnInAppPurchased += OnPurchased;
		WJUtils.OnGetFreeVideoClosed += OnNotifyGetFreeVideoClose;
	}

	protected void OnDestroy()
	{
		if (mListening)
		{
			mListening = false;
			WJUtils.OnInAppPurchased -= OnPurchased;
			WJUtils.OnGetFreeVideoClosed -= OnNotifyGetFreeVideoClose;
		}
	}

	private void OnPurchased(string iapId)
	{
		OnNotifyPurchased();
	}

	protected abstract void OnNotifyPurchased();

	protected abstract void OnNotifyGetFreeVideoClose(string getFreeLockKey, int rewarded);
}
