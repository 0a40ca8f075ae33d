/*
 * Hooks store events to one scroll layer and, at Start, marks chosen locks under that layer as
 * free to unlock.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreEventScroll : StoreEventBase {
	public ScrollBase layer;
	public Store.StoreType type = Store.StoreType.Date;
	public List<bool> getFreeList = new List<bool> ();

	private LockObject[] lockObj = new LockObject[0];

	private void Start () {
		base.Start ();
		if (!layer) {
			Debug.LogError ("No Layer");
		}
		lockObj = layer.GetComponentsInChildren<LockObject> ();
		// Entry i matches the i-th LockObject under layer, keyed prefix + (i + 1), e.g. "carpet01"
		// for i 0.
		for (int i = 0; i < getFreeList.Count; i++) {
			if (getFreeList [i]) {
				lockObj [i].NeedGetFree = getFreeList [i];
				lockObj [i].GetFreeKey = layer.prefix + (i + 1);
			}
		}
	}

	protected override void OnNotifyPurchased () {
	}

	protected override void OnNotifyGetFreeVideoClose (string getFreeLockKey, int rewarded) {
	}



}
