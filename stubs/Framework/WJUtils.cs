// Stand-in for the maker's framework (not the real one): scene helpers work; the native side answers from host-set state and records Requests.
using System.Collections.Generic;
using UnityEngine;

public static class WJUtils
{
	public enum ChartboostLocation { Default, HomeScreen, LevelComplete }
	public enum ShowAdOnBottom { Off, On }
	public enum Color { Orange }
	public enum AdTypeGoogle { Banner }

	// Host side: every native request ("Name" or "Name:arg") and the state the platform would report.
	public static List<string> Requests = new List<string>();
	public static bool HostNetworkAvailable, HostUseNewAndroidAdRule, HostAdsVisible;
	public static List<object> HostProductInfo = new List<object>();
	static bool AdsRemoved;
	static readonly HashSet<string> purchased = new HashSet<string>(), freeUnlocked = new HashSet<string>();
	static float lastClick = -1f;

	public static event System.Action<string> OnInAppPurchased;
	public static event System.Action<string, int> OnGetFreeVideoClosed;

	public static void HostReset()
	{
		Requests.Clear(); purchased.Clear(); freeUnlocked.Clear(); HostProductInfo.Clear();
		HostNetworkAvailable = HostUseNewAndroidAdRule = HostAdsVisible = AdsRemoved = false;
		lastClick = -1f;
		OnInAppPurchased = null; OnGetFreeVideoClosed = null;
		WJSound2D.HostReset();
	}

	// A reward video closes; rewarded != 0 unlocks its key.
	public static void HostCloseRewardVideo(string key, int rewarded)
	{
		if (rewarded != 0) freeUnlocked.Add(key);
		if (OnGetFreeVideoClosed != null) OnGetFreeVideoClosed(key, rewarded);
	}

	static void Req(string r) { Requests.Add(r); }

	public static void Start(string packageName, string appKey) { Req("Start:" + packageName); }
	public static void SetTorvilorNativeAndroidVersion(int version) { Req("SetTorvilorNativeAndroidVersion:" + version); }
	public static void CallAction_Void(int action, string param) { Req("CallAction_Void:" + action); }
	public static void CheckRatingOnStartup(string title, string message, string url, bool newVersionRateAgain) { Req("CheckRatingOnStartup"); }
	public static void UpdateMoreGameData(string appId) { Req("UpdateMoreGameData:" + appId); }
	public static void ShowChartboost(ChartboostLocation location) { Req("ShowChartboost:" + location); }
	public static void ShowTorvilorCrossInterstitial() { Req("ShowTorvilorCrossInterstitial"); }
	public static void ShowAds(string adId, Color color, AdTypeGoogle adType, ShowAdOnBottom onBottom) { Req("ShowAds"); }
	public static void HideAds() { Req("HideAds"); }
	public static bool IsAdsVisible() { return HostAdsVisible; }
	public static bool IsAdsReallyVisible() { return HostAdsVisible; }
	// A shown ad is a 728x90 banner.
	public static Vector2 GetAdsRealSize(Color color) { return HostAdsVisible ? new Vector2(728f, 90f) : Vector2.zero; }
	public static bool IsAdsRemoved() { return AdsRemoved; }
	public static void SetAdsRemoved(bool removed) { AdsRemoved = removed; }
	public static void SetIapDisabled(bool disabled) { } // no store runs here, so nothing reads the switch
	public static bool IsNetworkAvailable() { return HostNetworkAvailable; }
	public static bool IsUseNewAndroidAdRule() { return HostUseNewAndroidAdRule; }
	public static string GetChannelName() { return ""; } // no store channel
	public static List<object> GetProductInfoList() { return HostProductInfo; }

	public static bool IsInAppPurchased(string iapId, string iapAllId)
	{
		return (iapId != null && purchased.Contains(iapId)) || (iapAllId != null && purchased.Contains(iapAllId));
	}

	public static void SetInAppPurchased(string iapId, bool isPurchased)
	{
		if (!isPurchased) { purchased.Remove(iapId); return; }
		purchased.Add(iapId);
		if (OnInAppPurchased != null) OnInAppPurchased(iapId);
	}

	public static bool IsGetFreeUnlocked(string getFreeKey) { return getFreeKey != null && freeUnlocked.Contains(getFreeKey); }

	// Without network the video closes at once, unrewarded.
	public static void PlayGetFreeRewardVideo(string getFreeLockKey, bool removeThisGetFreeUnlocked)
	{
		Req("PlayGetFreeRewardVideo:" + getFreeLockKey);
		if (!HostNetworkAvailable) HostCloseRewardVideo(getFreeLockKey, 0);
	}

	public static int RandomInt(int max) { return Random.Range(0, max); }

	// False when called again within 0.3 s.
	public static bool CanClick()
	{
		float now = Time.realtimeSinceStartup;
		if (lastClick >= 0f && now >= lastClick && now - lastClick < 0.3f) return false;
		lastClick = now;
		return true;
	}

	// Screen pixels to NGUI units of a UI Root with manual height 768.
	public static Vector2 Pixel2Ngui(Vector2 pixelSize) { return pixelSize * (768f / Screen.height); }

	public static GameObject FindGameObjectByName(GameObject parent, string name)
	{
		if (parent == null) return null;
		Transform t = parent.transform;
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).name == name) return t.GetChild(i).gameObject;
		return null;
	}

	// Depth-first through the whole subtree (inactive included), root excluded.
	public static GameObject FindGameObjectByNameInAllChildren(GameObject parent, string name)
	{
		if (parent == null) return null;
		Transform t = parent.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject c = t.GetChild(i).gameObject;
			if (c.name == name) return c;
			c = FindGameObjectByNameInAllChildren(c, name);
			if (c != null) return c;
		}
		return null;
	}

	public static T FindComponent<T>(GameObject root, string name, string path) where T : Component
	{
		GameObject go = FindGameObjectByNameInAllChildren(root, name);
		return go != null ? go.GetComponent<T>() : null;
	}

	public static GameObject InstantiatePrefab(string path) { return InstantiatePrefab(path, null, true); }

	// Resources prefab cloned (under parent, keeping the prefab's local transform).
	public static GameObject InstantiatePrefab(string path, GameObject parent, bool flag)
	{
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab == null) { Debug.LogError("InstantiatePrefab: no prefab " + path); return null; }
		GameObject go = Object.Instantiate(prefab) as GameObject;
		go.name = prefab.name;
		if (parent != null)
		{
			Transform t = go.transform, p = prefab.transform;
			t.parent = parent.transform;
			t.localPosition = p.localPosition;
			t.localRotation = p.localRotation;
			t.localScale = p.localScale;
		}
		return go;
	}
}
