/*
 * Covers the shared services through the host hooks on WJUtils: store gating on the item bar and
 * list locks, purchase and price lookups on Common, ads and the interstitial counter, 2D and 3D
 * sounds and particles, the ActiveObject registry and RoleXML's dance record. Host calls such as
 * HostCloseRewardVideo and SetInAppPurchased change state the services read at once, and outgoing
 * requests collect in WJUtils.Requests. PageHookTests follows a PMiniGame through load and exit to
 * check when its hooks run.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

// Jobs 9 (store gating), 10 (common services), 12 (object registry) and 13 (dance record).
public class ServiceTests : EngineTest
{
	static string Iap(string key) => StoreTemplate.Tem(key).IapId;

	[Fact]
	public void StoreEventNormalSetsSlotsFromPurchasesAndVideos()
	{
		GameObject barHost = new GameObject("bar");
		barHost.SetActive(false);
		DisplayBar bar = barHost.AddComponent<DisplayBar>();
		StoreEventNormal store = new GameObject("store").AddComponent<StoreEventNormal>();
		store.bar = bar;
		Run(0.1f);
		// The bar starts with 3 slots, the ItemGetfree video makes 4, W_Dress then sets 3 and Date
		// 9, each applied at once without another frame.
		Assert.Equal(3, bar.currentItemNum);
		WJUtils.HostCloseRewardVideo("ItemGetfree", 1);
		Assert.Equal(4, bar.currentItemNum);
		WJUtils.SetInAppPurchased(Iap("W_Dress"), true);
		Assert.Equal(3, bar.currentItemNum);
		WJUtils.SetInAppPurchased(Iap("Date"), true);
		Assert.Equal(9, bar.currentItemNum);

		// After HostReset the video is closed before the store exists, and the new store still
		// reads it on start to give 4.
		WJUtils.HostReset();
		WJUtils.HostCloseRewardVideo("ItemGetfree", 1);
		StoreEventNormal second = new GameObject("store2").AddComponent<StoreEventNormal>();
		second.bar = bar;
		Run(0.1f);
		Assert.Equal(4, bar.currentItemNum);
	}

	[Fact]
	public void StoreEventScrollMarksItsLayersLocksFreeUnlockable()
	{
		CustomScroll layer = new GameObject("layer").AddComponent<CustomScroll>();
		// Lock i takes key prefix+(i+1) and NeedGetFree from getFreeList[i], so lock 2 gets
		// Carpet_3.
		layer.prefix = "Carpet_";
		LockObject[] locks = new LockObject[3];
		for (int i = 0; i < 3; i++)
			locks[i] = Child(layer.gameObject, "LockObject" + i).AddComponent<LockObject>();
		StoreEventScroll store = new GameObject("store").AddComponent<StoreEventScroll>();
		store.layer = layer;
		store.getFreeList = new List<bool> { false, true, true };
		Run(0.1f);
		Assert.False(locks[0].NeedGetFree);
		Assert.True(locks[1].NeedGetFree);
		Assert.Equal("Carpet_3", locks[2].GetFreeKey);
	}

	[Fact]
	public void PurchaseStateVideoRuleAndProductLookups()
	{
		Assert.False(Common.IsInAppPurchased());
		Assert.True(Common.IsEnableVideoGetFree());
		// P003 and P005 videos count as Spa bought, but once GetAll product info exists both video
		// get-free and this Spa rule read false.
		WJUtils.HostCloseRewardVideo("P003", 1);
		WJUtils.HostCloseRewardVideo("P005", 1);
		Assert.True(Common.IsSpaPurchased());
		WJUtils.HostProductInfo.Add(new Dictionary<string, object> { { "productID", Iap("GetAll") }, { "productPrice", "$4.99" }, { "productDescription", "All items 0" } });
		Assert.False(Common.IsEnableVideoGetFree());
		Assert.False(Common.IsSpaPurchased());
		// Prices and descriptions come from the product info list: no entry gives unknown, an
		// entry without productDescription gives an empty string.
		Assert.Equal("$4.99", Common.GetProductPriceByIapId(Iap("GetAll")));
		Assert.Equal("unknown", Common.GetProductPriceByIapId(Iap("Spa")));
		Assert.Equal("unknown", Common.GetProductDescription(Iap("Spa")));
		WJUtils.HostProductInfo.Add(new Dictionary<string, object> { { "productID", Iap("Date") }, { "productPrice", "$1" } });
		Assert.Equal("", Common.GetProductDescription(Iap("Date")));
		// Buying GetAll counts as a purchase and as M_Dress bought.
		WJUtils.SetInAppPurchased(Iap("GetAll"), true);
		Assert.True(Common.IsInAppPurchased());
		Assert.True(Common.IsM_DressPurchased());
	}

	[Fact]
	public void AdsAnchorsAndTheInterstitialCounter()
	{
		GameObject uiRoot = new GameObject("UI Root");
		UIAnchor anchor = Child(uiRoot, "C").AddComponent<UIAnchor>();
		EngineHost.RegisterPrefab("UI/Base/Prefabs/AdsMask", go => { go.AddComponent<UISprite>().SetDimensions(1536, 100); go.AddComponent<UIAnchor>(); });
		Common.ShowAds(Common.AdsPosition.Bottom);
		Assert.Contains("ShowAds", WJUtils.Requests);
		WJUtils.HostAdsVisible = true;
		// With ads visible, named anchors move up by 0.4 * 90 = 36, missing names are passed over,
		// and a bottom-anchored AdsMask is added under UI Root.
		Common.SetUIAnchorOffsetByAds(new[] { "C", "Missing" });
		Assert.Equal(0.4f * 90f, anchor.pixelOffset.y, 3);
		Assert.Equal(UIAnchor.Side.Bottom, uiRoot.transform.Find("AdsMask").GetComponent<UIAnchor>().side);

		// Only the third call sends the LevelComplete request; once ads are removed, neither
		// ShowAds nor a forced ShowChartBoost sends anything.
		Common.ShowChartBoost();
		Common.ShowChartBoost();
		Assert.DoesNotContain("ShowChartboost:LevelComplete", WJUtils.Requests);
		Common.ShowChartBoost();
		Assert.Single(WJUtils.Requests, "ShowChartboost:LevelComplete");
		WJUtils.SetAdsRemoved(true);
		Common.ShowAds(Common.AdsPosition.Top);
		Common.ShowChartBoost(true);
		Assert.Single(WJUtils.Requests, "ShowAds");
		Assert.Single(WJUtils.Requests, "ShowChartboost:LevelComplete");
	}

	[Fact]
	public void SoundsMutexStopIntervalPauseAndResume()
	{
		// mSoundLastPlayTime is private static; resetting it clears interval records left by
		// earlier tests.
		Field(typeof(Common), "mSoundLastPlayTime").SetValue(null, new Dictionary<string, float>());
		// PlaySoundEffect returns -1 when nothing plays: Home:002 stops Home:001, a repeat of a
		// playing P005:002 is refused and an unknown key fails.
		Assert.NotEqual(-1, Common.PlaySoundEffect("Home:001"));
		Assert.True(Common.IsPlaySoundEffect("Home:001"));
		Common.PlaySoundEffect("Home:002");
		Assert.False(Common.IsPlaySoundEffect("Home:001"));
		Assert.NotEqual(-1, Common.PlaySoundEffect("P005:002"));
		Assert.Equal(-1, Common.PlaySoundEffect("P005:002"));
		Common.PauseEffect("P005:002");
		Assert.False(Common.IsPlaySoundEffect("P005:002"));
		Common.ResumeEffect("P005:002");
		Assert.True(Common.IsPlaySoundEffect("P005:002"));
		Common.StopSoundEffect("P005:002");
		Assert.False(Common.IsPlaySoundEffect("P005:002"));
		Assert.Equal(-1, Common.PlaySoundEffect("No:such"));

		// A repeat within the 1 s interval is refused; after 1.1 s it plays.
		Assert.NotEqual(-1, Common.PlaySoundEffectByInterval("Common:001", 1f));
		Assert.Equal(-1, Common.PlaySoundEffectByInterval("Common:001", 1f));
		Run(1.1f);
		Assert.NotEqual(-1, Common.PlaySoundEffectByInterval("Common:001", 1f));
	}

	[Fact]
	public void ThreeDSoundsAndParticles()
	{
		GameObject go = new GameObject("speaker");
		// Both 3D sounds share one AudioSource on the object, the later call giving it the
		// Common_006 clip with linear rolloff.
		Common.PlaySoundEffect3D(go, "Common:001", 1);
		Common.PlaySoundEffect3D(go, "Common:006");
		AudioSource[] sources = go.GetComponents<AudioSource>();
		Assert.Single(sources);
		Assert.True(sources[0].isPlaying);
		Assert.Equal(AudioRolloffMode.Linear, sources[0].rolloffMode);
		Assert.EndsWith("Common_006", sources[0].clip.name);
		Common.StopSoundEffect3D(go, 0);
		Assert.False(sources[0].isPlaying);

		// The system is parented under go, plays Particles_choice, and is destroyed by 1.2 s.
		ParticleSystem ps = Common.ShowParticles("Particles/home/choice", go, 1f, true);
		Assert.Same(go.transform, ps.transform.parent);
		Assert.Contains("Audio/Particles_choice", WJSound2D.Played);
		Run(1.2f);
		Assert.True(ps == null);
	}

	[Fact]
	public void ActiveObjectFindsActivatesAndLists()
	{
		GameObject a = new GameObject("A"), b = new GameObject("B");
		Camera cam = new GameObject("Cam").AddComponent<Camera>();
		ActiveObject registry = new GameObject("Registry").AddComponent<ActiveObject>();
		// Options group objects under a list name: activation finds by object name across lists,
		// FindGameObject(list, i) gives null past the end, FindObject also returns non-GameObjects
		// such as the Camera, and unknown lists give null and log an error.
		registry.activeList.List.Add(new ActiveObject.ActiveOption { listName = "first", objList = new List<Object> { a, cam } });
		registry.activeList.List.Add(new ActiveObject.ActiveOption { listName = "second", objList = new List<Object> { b } });
		registry.DisActiveGameObject("B");
		Assert.False(b.activeSelf);
		registry.ActiveGameObject("B");
		Assert.True(b.activeSelf);
		Assert.Same(b, registry.FindGameObject("second", 0));
		Assert.Same(cam, registry.FindObject("first", 1));
		Assert.Null(registry.FindGameObject("first", 2));
		Assert.Same(cam, registry.FindObject("Cam"));
		Assert.Null(registry.FindGameObject<Camera>("A"));
		Assert.Null(registry.GetList("none"));
		Assert.Null(registry.FindObject("none", 0));
		Assert.Null(registry.FindGameObject("none", 0));
		Assert.Contains("Error: No Objectnone", EngineHost.Log);
	}

	[Fact]
	public void RoleXmlRoundTripsAndReadsNodes()
	{
		RoleXML xml = new GameObject("xml").AddComponent<RoleXML>();
		// Order and typed entries survive a save and load of one file; a missing file loads as
		// null.
		xml.savedType.orderList.AddRange(new[] { 2, 0, 3 });
		xml.savedType.typeList.Add(new SavedType.InnerType(1.5f, "Effect_01"));
		string path = Path.Combine(EngineHost.PersistentDataPath, "dance.xml");
		xml.SaveXML(path);
		SavedType loaded = xml.LoadXML(path);
		Assert.Equal(new[] { 2, 0, 3 }, loaded.orderList);
		Assert.Equal("Effect_01", loaded.typeList[0].location);
		Assert.Equal(1.5f, loaded.typeList[0].time);
		Assert.Null(xml.LoadXML(path + ".missing"));

		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<r><types><e><time>2.5</time><location>Back_02</location><x>1</x></e></types><order><i>4</i><i>1</i></order></r>");
		xml.savedType.Clear();
		// LoadType runs under a comma-decimal culture and must still read 2.5, so times parse
		// independent of culture; the extra x node is skipped.
		CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			xml.LoadType((XmlElement)doc.DocumentElement.FirstChild);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		xml.LoadOrder((XmlElement)doc.DocumentElement.LastChild);
		Assert.Equal(2.5f, xml.savedType.typeList[0].time);
		Assert.Equal("Back_02", xml.savedType.typeList[0].location);
		Assert.Equal(new[] { 4, 1 }, xml.savedType.orderList);
	}
}

public class PageHookTests : EngineTest
{
	/// <summary>
	/// Each override records its name in a shared static list, so the test sees the order in which
	/// PMiniGame calls its hooks.
	/// </summary>
	class HookPage : PMiniGame
	{
		public static List<string> calls = new List<string>();
		protected override void SuperAwake() { calls.Add("awake"); }
		protected override void SuperStart() { calls.Add("start"); }
		protected override void AutoInitLeftTopButton() { calls.Add("buttons"); }
		protected override void OnLoaded() { calls.Add("loaded"); }
		protected override void OnExit() { calls.Add("exit"); }
		protected override void SuperDestroy() { calls.Add("destroy"); }
		protected override PageNumber GetPageNum() { return PageNumber.P002; }
	}

	[Fact]
	public void PageHooksRunAtTheirMomentsAndLeavingRecordsThePage()
	{
		HookPage.calls.Clear();
		EngineHost.RegisterScene("P002", () => new GameObject("PBase").AddComponent<HookPage>());
		Load("TitleCg");
		LoadingScene.GotoScene("P002");
		// Awake, start and button setup have run by 2 s; OnLoaded follows by 4 s, after the
		// transition.
		Run(2f);
		Assert.Equal(new[] { "awake", "start", "buttons" }, HookPage.calls);
		Run(2f);
		Assert.Equal("loaded", HookPage.calls[3]);
		HookPage page = GameObject.FindObjectOfType<HookPage>();
		page.GotoScene("Main", "LoadingScene");
		// After two GotoScene calls SceneIndex is 3 and GameLevel is 1, and the hooks list ends
		// with one exit and one destroy.
		page.GotoScene("Main", "LoadingScene");
		Assert.Equal(3, GameProgressData.SceneIndex);
		Assert.Equal(1, GameProgressData.GameLevel);
		Run(4f);
		Assert.Equal(new[] { "awake", "start", "buttons", "loaded", "exit", "destroy" }, HookPage.calls);
	}
}
