using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 所有场景中贯穿使用到的方法都放到这里.
/// <para>包括:皮肤中物品管理</para>
/// </summary>
public class Common
{
	/// <summary>
	/// 支持多平台时包名可能不同.
	/// 暂不实现, 因为关键词在框架中实现.
	/// </summary>
	public const string PACKAGE_NAME = "com.torvilor.lovediary";
	/// <summary>
	/// 整个游戏的描述, 暂时用不着.
	/// 暂不实现
	/// </summary>
	public const string DESCRIPTION_NAME = "公主恋爱日记";

	public const string URL_TWITTER = "http://twitter.com/examplestudio";
	public const string URL_FACEBOOK = "http://studio.example/t+wxhp";
	public const string URL_FOR_PARENTS = "http://studio.example/for_parents.html";
	
	public const string MESSAGE_RESET = "Reset?|Are you sure you want to reset?";
	public const string MESSAGE_GOHOME = "Are you sure you want to start over? All changes will be lost.";

	public const string THIS_APP_ID = "YOUR_APP_ID";
	public const string THIS_APP_STORE_URL = "market://details?id=com.torvilor.lovediary";
	public const string THIS_APP_STORE_URL_LONG = "https://play.google.com/store/apps/details?id=com.torvilor.lovediary";

	// google广告
	public const string GOOGLE_ADS_ID = "YOUR_ADMOB_BANNER_ID";
	public const string GOODLE_ADS_ID_INTERSTITIAL = "YOUR_ADMOB_INTERSTITIAL_ID";

	public const string FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
	public const string FACEBOOK_SHARE = "";

	public const string SAVETO_ALBUM_FOLDER = "LoveDiary";		// Android的相机相册下保存文件的文件夹名称

	public const string EMAIL_FEEDBACK = "contact@studio.example|关于公主恋爱日记!(安卓)的反馈";
	public const string EMAIL_SHARE = "|公主恋爱日记!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: https://play.google.com/store/apps/details?id=com.torvilor.lovediary|";

	// 评分
	public const string RATE_TITLE = "";
	public const string RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
	public const string RATE_URL = "market://details?id=com.torvilor.lovediary.nearme.gamecenter";
	public const bool RATE_NEW_VERSION_RATE_AGAIN = false;

	public const string URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";

	#region 内购状态
	/// <summary>
	/// 是否已全部购买(购买全部, 或每一项都已购买).
	/// </summary>
	public static bool IsInAppPurchased()
	{
		// True when GetAll is owned, or when all five items report purchased. Each item check also
		// accepts GetAll as its second id.
		return WJUtils.IsInAppPurchased(StoreTemplate.Tem(new object[] { "GetAll" }).IapId, null)
			|| IsSpaPurchased() && IsDatePurchased() && IsW_DressPurchased() && IsW_MakeUpPurchased() && IsM_DressPurchased();
	}

	/// <summary>
	/// Spa是否已购买, 通过看视频全部解锁也算已购买.
	/// </summary>
	public static bool IsSpaPurchased()
	{
		bool unlockedByVideo = IsEnableVideoGetFree();
		// The video unlock counts only when video is enabled and both P003 and P005 are unlocked.
		unlockedByVideo &= GetFreePanel.IsUnlock("P003") && GetFreePanel.IsUnlock("P005");
		return WJUtils.IsInAppPurchased(StoreTemplate.Tem(new object[] { "Spa" }).IapId, StoreTemplate.Tem(new object[] { "GetAll" }).IapId) || unlockedByVideo;
	}

	public static bool IsDatePurchased()
	{
		return WJUtils.IsInAppPurchased(StoreTemplate.Tem(new object[] { "Date" }).IapId, StoreTemplate.Tem(new object[] { "GetAll" }).IapId);
	}

	public static bool IsW_DressPurchased()
	{
		return WJUtils.IsInAppPurchased(StoreTemplate.Tem(new object[] { "W_Dress" }).IapId, StoreTemplate.Tem(new object[] { "GetAll" }).IapId);
	}

	public static bool IsW_MakeUpPurchased()
	{
		return WJUtils.IsInAppPurchased(StoreTemplate.Tem(new object[] { "W_MakeUp" }).IapId, StoreTemplate.Tem(new object[] { "GetAll" }).IapId);
	}

	public static bool IsM_DressPurchased()
	{
		return WJUtils.IsInAppPurchased(StoreTemplate.Tem(new object[] { "M_Dress" }).IapId, StoreTemplate.Tem(new object[] { "GetAll" }).IapId);
	}

	/// <summary>
	/// 是否允许看视频免费获取: 由"购买全部"商品描述的最后一个字符决定, '0'为关闭.
	/// </summary>
	public static bool IsEnableVideoGetFree()
	{
		bool result = false;
		string description = GetProductDescription(StoreTemplate.Tem(new object[] { "GetAll" }).IapId);
		// A product without a description comes back empty and is treated as "1", so video stays
		// enabled.
		description = description == string.Empty ? "1" : description;
		// Only the last character matters. For example, "abc0" disables video, while "abc1" and
		// "unknown" (product not listed) enable it.
		if (description[description.Length - 1] == '0')
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}
	#endregion

	#region 动态广告区域
	// 上和下
	public enum AdsPosition {
		Top, Bottom,
	}
	// 注意, 更多游戏按钮放在右上角, 这里的广告不能放上面, 以免遮挡点击区域, 造成误点击.
	private static AdsPosition s_lastAdPos = AdsPosition.Bottom;
	
	public static void ShowAds(AdsPosition adPos)
	{
		if (IsAdsRemoved())
		{
			return ;
		}
		// Stored before showing so that ShowAdsLastPos and SetUIAnchorOffsetByAds use the same
		// side.
		s_lastAdPos = adPos;
		// Only Top turns the bottom placement off; every other value shows the banner at the
		// bottom.
		WJUtils.ShowAdOnBottom bottom = (adPos == AdsPosition.Top ? WJUtils.ShowAdOnBottom.Off : WJUtils.ShowAdOnBottom.On);
		WJUtils.ShowAds (GOOGLE_ADS_ID, WJUtils.Color.Orange, WJUtils.AdTypeGoogle.Banner, bottom);
        
	}
	public static Common.AdsPosition GetAdsLastPos()
	{
		return s_lastAdPos;
	}
	
	public static void ShowAdsLastPos()
	{
		ShowAds(s_lastAdPos);
	}
	
	/// <summary>
	/// 获取广告真实渲染的大小,如果没有显示广告或移除广告 返回Vector2.zero.
	/// </summary>
	/// <returns>The ads real size.</returns>
	public static Vector2 GetAdsRealSize()
	{
		// A zero size makes callers add no offset.
		if (IsAdsRemoved())
		{
			return Vector2.zero;
		}
		return WJUtils.GetAdsRealSize(WJUtils.Color.Orange);
	}
	/// <summary>
	/// 获取NGUI单位下广告真实渲染的大小,如果没有显示广告或移除广告 返回Vector2.zero.
	/// </summary>
	/// <returns>The ads real size.nigui</returns>
	public static Vector2 GetAdsRealSizeNgui()
	{
		return WJUtils.Pixel2Ngui(GetAdsRealSize());
	}
	/// <summary>
	/// 是否已经移除广告, 框架拥有内购状态和时间检测
	/// </summary>
	/// <returns><c>true</c> if this instance is ads removed; otherwise, <c>false</c>.</returns>
	public static bool IsAdsRemoved()
	{
		return WJUtils.IsAdsRemoved();
	}
	/// <summary>
	/// 动态广告: 是否真的展示了广告(如果是false,很可能是因为广告提供商有发来广告,但尺寸不正确导致的)
	/// </summary>
	/// <returns><c>true</c> if this instance is ads really visible; otherwise, <c>false</c>.</returns>
	public static bool IsAdsReallyVisible()
	{
		return WJUtils.IsAdsReallyVisible();
	}

	/// <summary>
	/// 设置UIAnchor对象 根据当前广告显示的范围进行偏移
	/// 使用路径访问,目录深入到左后自己
	/// - UI Root
	/// -- C
	/// - D
	/// -- Btn_NextStep
	/// 那么路径 C/Btn_NextStep
	/// </summary>
	/// <param name="anchorGoPaths">Anchor go paths.</param>
	public static void SetUIAnchorOffsetByAds(string[] anchorGoPaths)
	{
		bool is_ads_visible = IsAdsReallyVisible();
		
		GameObject ui_root = GameObject.Find("UI Root");
        Transform ui_root_trans = ui_root.transform;
		GameObject ads_mask_go = null;
		// Only a direct child of UI Root named AdsMask is reused.
		Transform tran_ads_mask = ui_root_trans.Find("AdsMask");
		if (tran_ads_mask) {
			ads_mask_go = tran_ads_mask.gameObject;
		}
		
		float move_up_pixcel = 0;
		if (is_ads_visible)
		{
			// 是否在底部展示广告
			Common.AdsPosition ads_pos = Common.GetAdsLastPos();
			
			// 如果场景里还没有AdsMask, 会在UI Root下面加上一个
			Vector2 ads_ngui_size = Common.GetAdsRealSizeNgui();
			if (ads_mask_go == null)
			{
				ads_mask_go = NGUITools.AddChild(ui_root,
					(Resources.Load("UI/Base/Prefabs/AdsMask") as GameObject)
				               );
				// 把Mask层挪一个较大的Z轴,以保证不遮挡正常的UI.
				ads_mask_go.transform.localPosition -= new Vector3(0, 0, 400.0f);
				
				// The name lets the lookup above find this instance on later calls instead of
				// adding a second mask.
				ads_mask_go.name = "AdsMask";
				// Fully transparent, so the mask takes up space without being seen.
				ads_mask_go.GetComponent<UISprite>().color = new Color(0, 0, 0, 0);
			}
			
			UIAnchor mask_anchor = ads_mask_go.GetComponent<UIAnchor>();
			// 设置显示广告时的尺寸
			UISprite sprite_mask = ads_mask_go.GetComponent<UISprite>();
			// 这里由于黑条区域会进行调整, 所以这里需要向旧的UI进行对齐.(适配1.5倍的大小)
			sprite_mask.SetDimensions(1536, (int)(sprite_mask.height * 0.6f + ads_ngui_size.y * 0.4f));
			if (ads_pos == Common.AdsPosition.Bottom)
			{
				mask_anchor.side = UIAnchor.Side.Bottom;
				sprite_mask.pivot = UIWidget.Pivot.Bottom;
			}
			else
			{
				mask_anchor.side = UIAnchor.Side.Top;
				sprite_mask.pivot = UIWidget.Pivot.Top;
			}
			
			// 显示掩码.
			ads_mask_go.SetActive(true);
			mask_anchor.enabled = true;
			
			
			Vector2 realSize = Common.GetAdsRealSize();
			// The size is in pixels and is applied as UIAnchor.pixelOffset. A top ad gives
			// -height, and the sign is flipped below for a bottom ad.
			move_up_pixcel = -realSize.y;
			
			if (ads_pos == Common.AdsPosition.Bottom)
			{
				move_up_pixcel = -move_up_pixcel;
			}
		}
		else if (ads_mask_go) {
			// 设置不显示广告时的宽度
			UISprite sprite_mask = ads_mask_go.GetComponent<UISprite>();
			UIAnchor mask_anchor = ads_mask_go.GetComponent<UIAnchor>();
			
			// With no ad, the mask height shrinks by 40% on each call, e.g. 100 → 60 → 36 after
			// int truncation.
			sprite_mask.SetDimensions(1536, (int)(sprite_mask.height * 0.6f));
			
			mask_anchor.enabled = true;
		}
		
		// 根据广告需要,移动部分按钮的位置
		foreach (string anchorGoPath in anchorGoPaths) {
			// Paths not found under UI Root are skipped without error.
			if (ui_root_trans.Find(anchorGoPath) == null) {
				continue;
			}
			
			UIAnchor anchor = ui_root_trans.Find(anchorGoPath).GetComponent<UIAnchor>();
			// 只有在需要的情况下才开启UIAnchor,让它实时刷新.
			if (anchor.pixelOffset.y != move_up_pixcel) {
				// Moves 40% of the way toward the target on each call. For example, offset 0 with
				// target 50 gives 20, then 32. The anchor is re-enabled so it applies the new
				// offset.
				anchor.pixelOffset.y = anchor.pixelOffset.y * 0.6f + 0.4f * move_up_pixcel;
				
				anchor.enabled = true;
			}
		}
	}
	#endregion

	
	#region ChartBoost
	/// <summary>
	/// Adds the chart boost. 手动加计数器
	/// </summary>
	public static void ShowChartBoost(bool forceCount = false, bool forceShow = false, WJUtils.ChartboostLocation location = WJUtils.ChartboostLocation.LevelComplete)
	{
		// The counter is bumped before the check, so calls without force show on every third call.
		ChartBoostAddCounter();
		ChartBoostCheckCounterAndShow(forceCount, forceShow, location);
	}
	private static int s_chartBoostCount = 0;
	public static void ChartBoostAddCounter()
	{
		s_chartBoostCount ++;
	}
	/// <summary>
	/// Checks the chart boost counter and show.
	/// </summary>
	public static void ChartBoostCheckCounterAndShow(bool forceCount = false, bool forceShow = false, WJUtils.ChartboostLocation location = WJUtils.ChartboostLocation.LevelComplete)
	{
		// Only forceShow gets past removed ads; forceCount alone does not.
		if (WJUtils.IsAdsRemoved() && !forceShow)
		{
			return ;
		}
		// At least 3, since the counter goes on rising while ads are removed.
		if (s_chartBoostCount >= 3 || forceCount || forceShow)
		{
			Debug.Log("have show Chartboost by JD!");
			WJUtils.ShowChartboost(location);
			// The counter resets only when an ad is actually requested.
			s_chartBoostCount = 0;
		}
	}
	#endregion

	#region 广告条
	// 是否可以读取到看广告的视频
	public static bool IsGetFreeRewardVideoReady(bool removeGetFreeByAdsRemoved=true) {
		bool result = false;
		return result;
	}
	#endregion
	
	#region iap
	/// <summary>
	/// 加速游戏这边对Dictionary的访问速度(由于第一个字典接口传来的是List，所以先需要转换，这里再这个过程中会影响游戏效率!)
	/// </summary>
	/// <returns>The product price by iap identifier.</returns>
	/// <param name="productInfoList">Product info list.已经转换成coco实际需求格式.</param>
	/// <param name="iapId">Iap identifier.</param>
	public static string GetProductPriceByIapId(List<object> productInfoList, string iapId)
	{
		Dictionary<string, object> productInfo;
		foreach (object element in productInfoList)
		{
			// Every element must be a Dictionary<string, object> with a string "productID", or the
			// cast throws. The first match wins, and "productPrice" must exist on it.
			productInfo = (Dictionary<string, object>)element;
			if ((string)productInfo["productID"] == iapId)
			{
				return (string)productInfo["productPrice"];
			}
		}
		// Returned when no product matches, including for an empty list.
		return "unknown";
	}
	/// <summary>
	/// Gets the product price by iap identifier.由Coco层接口获得信息.
	/// </summary>
	/// <returns>The product price by iap identifier.</returns>
	/// <param name="iapId">Iap identifier.</param>
	public static string GetProductPriceByIapId(string iapId)
	{
		return GetProductPriceByIapId(WJUtils.GetProductInfoList(), iapId);
	}


	/// <summary>
	/// 加速游戏这边对Dictionary的访问速度(由于第一个字典接口传来的是List，所以先需要转换，这里再这个过程中会影响游戏效率!)
	/// </summary>
	/// <returns>The product description by iap identifier.</returns>
	/// <param name="productInfoList">Product info list.已经转换成coco实际需求格式.</param>
	/// <param name="iapId">Iap identifier.</param>
	public static string GetProductDescription(List<object> productInfoList, string iapId)
	{
		Dictionary<string, object> productInfo;
		foreach (object element in productInfoList)
		{
			productInfo = (Dictionary<string, object>)element;
			if ((string)productInfo["productID"] == iapId)
			{
				// A matched product without a description gives string.Empty; a missing product
				// gives "unknown".
				if (productInfo.ContainsKey("productDescription"))
				{
					return (string)productInfo["productDescription"];
				}
				return string.Empty;
			}
		}
		return "unknown";
	}
	/// <summary>
	/// Gets the product description by iap identifier. 简易接口, 由Coco层接口获得信息.
	/// </summary>
	/// <returns>The product description by iap identifier.</returns>
	/// <param name="iapId">Iap identifier.</param>
	public static string GetProductDescription(string iapId)
	{
		return GetProductDescription(WJUtils.GetProductInfoList(), iapId);
	}
	#endregion
	
	
	#region SoundEffect
	/// <summary>
	/// Plaies the sound effect 3d 播放3d音效接口.
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="soundKey">Sound key.</param>
	/// <param name="isloop">If set to <c>true</c> isloop.</param>
	/// <param name="minDis">Minimum dis.</param>
	/// <param name="maxDis">Max dis.</param>
	/// <param name="volume">Volume.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="audioSourceIndex">Audio source index.</param>
	public static void PlaySoundEffect3D(GameObject go, string soundKey, bool isloop, float minDis, float maxDis, float volume, float delay, int audioSourceIndex = 0) {
		// find audio source
		AudioSource[] audioSourceArray = go.GetComponents<AudioSource>();
		AudioSource audioSource;
		// When there are fewer sources than index + 1, one new source is appended at index Length.
		// That index equals audioSourceIndex only when exactly one source is short.
		if (audioSourceArray.Length <= audioSourceIndex) {
			// The source is added before the key lookup, so an unknown key still leaves the new
			// AudioSource on go.
			audioSource = go.AddComponent<AudioSource>();
			audioSource.playOnAwake = false;
		} else {
			audioSource = audioSourceArray[audioSourceIndex];
		}

		// play sound
		SoundTemplate st;
		if (!SoundTemplate.Dic().TryGetValue (soundKey, out st)) {
			Debug.Log("not found SoundEffect key:" + soundKey);
			return;
		}
		
		// Name may list several clips separated by ':'. One is picked at random from under Audio/.
		string[] soundNames = st.Name.Split(':');
		audioSource.clip = Resources.Load<AudioClip>("Audio/" + soundNames[WJUtils.RandomInt(soundNames.Length)]);
		audioSource.loop = isloop;
		audioSource.volume = volume;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.minDistance = minDis;
		audioSource.maxDistance = maxDis;
		audioSource.PlayDelayed(delay);
	}

	/// <summary>
	/// Plaies the sound effect 3d 简易接口, 播放3d声音.
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="soundKey">Sound key.</param>
	/// <param name="audioSourceIndex">Audio source index.</param>
	public static void PlaySoundEffect3D(GameObject go, string soundKey, int audioSourceIndex = 0) {
		SoundTemplate st;
		if (!SoundTemplate.Dic().TryGetValue (soundKey, out st)) {
			Debug.Log("not found SoundEffect key:" + soundKey);
			return;
		}

		// The simple overload always uses a linear rolloff from 1 to 500.
		PlaySoundEffect3D(go,
		                  soundKey,
		                  st.IsLoop,
		                  1f,
		                  500f,
		                  st.Volume,
		                  st.Delay,
		                  audioSourceIndex
		                  );
	}

	/// <summary>
	/// 停止3d声音.
	/// </summary>
	/// <param name="go">Go.</param>
	/// <param name="audioSourceIndex">Audio source index.</param>
	public static void StopSoundEffect3D(GameObject go, int audioSourceIndex = -1)
	{
		AudioSource[] audioSourceArray = go.GetComponents<AudioSource>();
		// -1 stops every source. An index past the end does nothing.
		if (audioSourceIndex == -1)
		{
			foreach (AudioSource audioSource in audioSourceArray)
			{
				audioSource.Stop();
			}
		}
		else if (audioSourceIndex < audioSourceArray.Length)
		{
			audioSourceArray[audioSourceIndex].Stop();
		}
	}




	/// <summary>
	/// Plaies the sound effect 简单接口, 播放2d音效.
	/// </summary>
	/// <returns>The sound effect.</returns>
	/// <param name="soundKey">Sound key.</param>
	public static int PlaySoundEffect(string soundKey) {
		SoundTemplate st;
		if (!SoundTemplate.Dic().TryGetValue (soundKey, out st)) {
			Debug.LogWarning("not found SoundEffect key:" + soundKey);
			return -1;
		}
		
		// Passing st avoids a second dictionary lookup.
		return PlaySoundEffect (
			soundKey,
			st.Delay,
			st.IsLoop,
			st.Volume,
			false,
			st
			);
	}

	/// <summary>
	/// 简单接口, 播放2d音效, 只播放一次.
	/// </summary>
	/// <param name="soundKey">Sound key.</param>
	public static void PlaySoundEffectOneShot(string soundKey) {
		SoundTemplate st;
		if (!SoundTemplate.Dic().TryGetValue (soundKey, out st)) {
			Debug.LogWarning("not found SoundEffect key:" + soundKey);
			return;
		}
		
		PlaySoundEffect (
			soundKey,
			st.Delay,
			st.IsLoop,
			st.Volume,
			true,
			st
			);
	}

	/// <summary>
	/// Plaies the sound effect 最复杂接口, 播放2d音效.最复杂指互斥声音, 单次播放指令.
	/// </summary>
	/// <returns>The sound effect.</returns>
	/// <param name="soundKey">Sound key.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="isLoop">If set to <c>true</c> is loop.</param>
	/// <param name="volume">Volume.</param>
	/// <param name="bOneShot">If set to <c>true</c> b one shot.</param>
	/// <param name="st">St.</param>
	public static int PlaySoundEffect(string soundKey, float delay, bool isLoop, float volume
	                                  , bool bOneShot = false
	                                  , SoundTemplate st = null) {
		int soundId = -1;
		// The lookup happens only when the caller did not supply st.
		if (st == null && !SoundTemplate.Dic().TryGetValue (soundKey, out st)) {
			Debug.LogWarning("not found SoundEffect key:" + soundKey);
			return -1;
		}
		
		string[] soundNames = st.Name.Split(':');
		if (soundNames.Length == 0)
		{
			Debug.LogWarning("播放声音失败: " + soundKey);
			return -1;
		}
		string soundName = soundNames[Random.Range(0, soundNames.Length)];
		// An empty entry, e.g. from "a::b" or a trailing ':', fails instead of loading "Audio/"
		// alone.
		if (soundName == string.Empty)
		{
			Debug.LogWarning("播放声音失败: " + soundKey);
			return -1;
		}
		
		// If any comma-separated key here is still playing, nothing plays and -1 is returned.
		if (st.MutexSoundID != string.Empty) {//mutex:exclusion
			soundNames = st.MutexSoundID.Split(',');
			for (int i = 0; i < soundNames.Length; i ++)
			{
				if (IsPlaySoundEffect(soundNames[i]))
				{
					Debug.Log("播放声音失败[被互斥掉了!]: " + soundKey);
					return soundId;
				}
			}
		}

		// Keys listed here are stopped before playing. This comes after the mutex check, so a
		// blocked sound stops nothing.
		if (st.MutexAndStopSoundID != string.Empty) {
			soundNames = st.MutexAndStopSoundID.Split(',');
			for (int i = 0; i < soundNames.Length; i ++)
			{
				StopSoundEffect(soundNames[i]);
			}
		}
		
		// One-shot plays return -1 and are not recorded. They cannot be stopped, paused or found
		// by key.
		if (bOneShot) {
			WJSound2D.PlayEffectOneShot("Audio/" + soundName, volume);
		} else {
			soundId = WJSound2D.PlayEffect("Audio/" + soundName, isLoop, volume, delay);
			if (soundId != -1) {
				// Only the latest id per key is kept, so earlier instances of the same key are no
				// longer reachable by key.
				if (s_soundIds.ContainsKey(soundKey)) {
					s_soundIds[soundKey] = soundId;
				} else {
					s_soundIds.Add(soundKey, soundId);
				}
			}
		}
		
		return soundId;
	}
	/// <summary>
	/// 简单接口, 播放2d音效, 在一定时间执行间隔后才能播放.
	/// </summary>
	/// <returns>The sound effect by interval.</returns>
	/// <param name="soundKey">Sound key.</param>
	/// <param name="interval">Interval.</param>
	public static int PlaySoundEffectByInterval(string soundKey, float interval)
	{
		SoundTemplate st;
		if (!SoundTemplate.Dic().TryGetValue (soundKey, out st)) {
			Debug.Log("not found SoundEffect key:" + soundKey);
			return -1;
		}
		
		return PlaySoundEffectByInterval(
			soundKey,
			interval,
			st.Delay,
			st.IsLoop,
			st.Volume
			);
	}
	/// <summary>
	/// Holds the realtimeSinceStartup of each key's last accepted play, which is independent of
	/// Time.timeScale.
	/// </summary>
	protected static Dictionary<string, float> mSoundLastPlayTime = new Dictionary<string, float>();
	/// <summary>
	/// Plaies the sound effect by interval 在一定时间执行间隔后才能播放.
	/// </summary>
	/// <returns>The sound effect by interval.</returns>
	/// <param name="soundKey">Sound key.</param>
	/// <param name="interval">Interval.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="isLoop">If set to <c>true</c> is loop.</param>
	/// <param name="volume">Volume.</param>
	public static int PlaySoundEffectByInterval(string soundKey, float interval, float delay, bool isLoop, float volume)
	{
		if (mSoundLastPlayTime.ContainsKey(soundKey))
		{
			// Strictly more than interval must pass. For example, with interval 2 and a last play
			// at 10, it plays only after 12. The time is stamped even if the play then fails.
			if (mSoundLastPlayTime[soundKey] + interval < Time.realtimeSinceStartup)
			{
				mSoundLastPlayTime[soundKey] = Time.realtimeSinceStartup;
				return PlaySoundEffect(soundKey, delay, isLoop, volume);
			}
		}
		else
		{
			// The first call for a key always plays.
			mSoundLastPlayTime.Add(soundKey, Time.realtimeSinceStartup);
			return PlaySoundEffect(soundKey, delay, isLoop, volume);
		}
		return -1;
	}


	/// <summary>
	/// Maps each sound key to the id of its most recent non-one-shot play.
	/// </summary>
	private static Dictionary<string, int> s_soundIds = new Dictionary<string, int>();

	/// <summary>
	/// Stops the sound effect.
	/// </summary>
	/// <param name="soundKey">Sound key.</param>
	public static void StopSoundEffect(string soundKey) {
		if (s_soundIds.ContainsKey(soundKey)) {
			StopSoundEffect(s_soundIds[soundKey]);
		}
	}

	/// <summary>
	/// 根据id查询停止.
	/// </summary>
	/// <param name="soundId">Sound identifier.</param>
	public static void StopSoundEffect(int soundId) {
		WJSound2D.StopEffect(soundId);
	}
	/// <summary>
	/// Finds the sound.
	/// 根据指令字符串查询.
	/// </summary>
	/// <returns>The sound.</returns>
	/// <param name="soundKey">Sound key.</param>
	public static WJSound2D.PlayingEffectInfo FindSound(string soundKey) {
		WJSound2D.PlayingEffectInfo info = null;
		if (s_soundIds.ContainsKey(soundKey)) {
			info = FindSound(s_soundIds[soundKey]);
		}
		return info;
	}
	/// <summary>
	/// Finds the sound.
	/// 根据id查询.
	/// </summary>
	/// <returns>The sound.</returns>
	/// <param name="soundId">Sound identifier.</param>
	public static WJSound2D.PlayingEffectInfo FindSound(int soundId) {
		return WJSound2D.FindEffect(soundId);
	}
	/// <summary>
	/// 根据指令字符串查询是否正在播放.
	/// </summary>
	/// <returns><c>true</c> if this instance is play sound effect the specified soundKey; otherwise, <c>false</c>.</returns>
	/// <param name="soundKey">Sound key.</param>
	public static bool IsPlaySoundEffect(string soundKey) {
		bool result = false;
		if (s_soundIds.ContainsKey(soundKey)) {
			result = IsPlaySoundEffect(s_soundIds[soundKey]);
		}
		return result;
	}
	/// <summary>
	/// 根据id查询是否正在播放.
	/// </summary>
	/// <returns><c>true</c> if this instance is play sound effect the specified soundKey; otherwise, <c>false</c>.</returns>
	/// <param name="soundId">Sound identifier.</param>
	public static bool IsPlaySoundEffect(int soundId) {
		return WJSound2D.IsPlaying(soundId);
	}

	/// <summary>
	/// 根据id暂停播放.
	/// </summary>
	/// <param name="soundId">Sound identifier.</param>
	public static void PauseEffect(int soundId) {
		WJSound2D.PauseEffect(soundId);
	}
	/// <summary>
	/// 根据指令字符串暂停播放.
	/// </summary>
	/// <param name="soundKey">Sound key.</param>
	public static void PauseEffect(string soundKey) {
		if (s_soundIds.ContainsKey(soundKey)) {
			PauseEffect(s_soundIds[soundKey]);
		}
	}
	/// <summary>
	/// 根据id恢复播放.
	/// </summary>
	/// <param name="soundId">Sound identifier.</param>
	public static void ResumeEffect(int soundId) {
		WJSound2D.ResumeEffect(soundId);
	}
	/// <summary>
	/// 根据指令字符串恢复播放.
	/// </summary>
	/// <param name="soundKey">Sound key.</param>
	public static void ResumeEffect(string soundKey) {
		if (s_soundIds.ContainsKey(soundKey)) {
			ResumeEffect(s_soundIds[soundKey]);
		}
	}
	#endregion
	
	#region 粒子系统
	/// <summary>
	/// Shows the particles.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="destroyDelay">Destroy delay.</param>
	/// <param name="isSoundEffect">If set to <c>true</c> is sound effect.</param>
	public static ParticleSystem ShowParticles(string name, GameObject parent
	                                           , float destroyDelay = -1
	                                           , bool isSoundEffect = false) {
		ParticleSystem ps;
		if (parent != null) {
			ps = WJUtils.InstantiatePrefab(name, parent, true).GetComponent<ParticleSystem>();
		} else {
			ps = WJUtils.InstantiatePrefab(name).GetComponent<ParticleSystem>();
		}
		
		// A zero or negative delay (the default is -1) keeps the particle object alive.
		if (destroyDelay > 0) {
			ps.gameObject.AddComponent<WJAutoDestroy>().Delay = destroyDelay;
		}
		
		if (isSoundEffect) {
			// Uses the last path segment, e.g. "FX/Star" plays "Particles:Star". A name without
			// '/' is used whole.
			string soundKey = name.Substring(name.LastIndexOf('/')+1);
			PlaySoundEffect("Particles:" + soundKey);
		}

		return ps;
	}
	#endregion
	
	#region 输入控制(场景级别,不是应用级别)
	public static void SetSceneTouchEnable(bool enable) {
		// Ignored when there is no PBase instance.
		if (PBase.Instance)
		{
			PBase.Instance.SetSceneTouchEnable(enable);
		}
	}
	#endregion
}
