/*
 * Runs the splash screen and app lifecycle hooks. On start it initializes the framework, plays the
 * title sound, animates two logo icons, hides one version root and shows another, and may set
 * purchase flags based on network state. It then loads the first scene after three seconds. Losing
 * focus records a timestamp, and the foreground handler compares against it to decide whether to
 * refresh promotion, rating and interstitial data.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

/// <summary>
/// 应用入口: 启动画面, 前后台切换, 更多游戏事件.
/// </summary>
public class ApplicationScene : WJApplication
{
	private const string FIRST_SCENE_NAME = "TitleCg";
	private const float SPLASH_WAIT_TIME = 3f;

	/// <summary>
	/// Starts at construction time, so a foreground event before any focus loss measures from when
	/// the component was created.
	/// </summary>
	protected DateTime mEnterBackgroundTime = DateTime.Now;

	public override void OnApplicationStart()
	{
		WJUtils.Start(Common.PACKAGE_NAME, "YOUR_APP_KEY");
		WJUtils.SetTorvilorNativeAndroidVersion(2);

		GameObject fpsCounter = GameObject.Find("FPS Counter");
		if (fpsCounter)
		{
			DestroyImmediate(fpsCounter);
		}

		WJSound2D.PlayEffect("Audio/titlesound", false, 1f, 0f);
		ShowLibiigame("Libiigame", 1f);
		// A Y scale of -1 makes the second icon end up mirrored vertically. Both tweens run 0.6 s
		// after a 0.6 s delay.
		ShowLibiigame("Libiigame_1", -1f);

		GameObject.Find("ReviewVersion").SetActive(false);
		GameObject.Find("ChinaVersion").SetActive(true);

		// With a network, the Spa and Date items are flagged as purchased; offline they are
		// flagged as not purchased.
		if (WJUtils.IsUseNewAndroidAdRule() && WJUtils.GetChannelName() != "HUAWEI")
		{
			if (WJUtils.IsNetworkAvailable())
			{
				WJUtils.SetIapDisabled(false);
				WJUtils.SetAdsRemoved(false);
				WJUtils.SetInAppPurchased(StoreTemplate.Tem(new object[] { "Spa" }).IapId, true);
				WJUtils.SetInAppPurchased(StoreTemplate.Tem(new object[] { "Date" }).IapId, true);
			}
			else
			{
				WJUtils.SetIapDisabled(false);
				WJUtils.SetAdsRemoved(false);
				WJUtils.SetInAppPurchased(StoreTemplate.Tem(new object[] { "Spa" }).IapId, false);
				WJUtils.SetInAppPurchased(StoreTemplate.Tem(new object[] { "Date" }).IapId, false);
			}
		}

		// Invoke looks the method up by its string name, so renaming LoadFirstScene would stop the
		// scene load without a compile error.
		Invoke("LoadFirstScene", SPLASH_WAIT_TIME);
	}

	public override void OnApplicationWillEnterForeground()
	{
		// 后台停留超过90秒才刷新
		if ((DateTime.Now - mEnterBackgroundTime).TotalSeconds > 90d)
		{
			WJUtils.UpdateMoreGameData(Common.THIS_APP_ID);
			WJUtils.CheckRatingOnStartup(Common.RATE_TITLE, Common.RATE_MESSAGE, Common.RATE_URL, Common.RATE_NEW_VERSION_RATE_AGAIN);
			Common.ShowChartBoost(true, false, WJUtils.ChartboostLocation.HomeScreen);
		}
		Debug.Log("OnApplicationWillEnterForeground Done!");
	}

	public override void OnApplicationDidEnterBackground()
	{
		Debug.Log("OnApplicationDidEnterBackground Done!");
	}

	/// <summary>
	/// Any focus loss, not only backgrounding, resets the timer. For example, losing focus at 0 s
	/// and returning at 100 s triggers the refresh; returning at 90 s does not, because the test is
	/// strictly greater than 90.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if (!focus)
		{
			mEnterBackgroundTime = DateTime.Now;
		}
	}

	public override void OnMoreGameEvent(WJApplication.MoreGameEvent e)
	{
		switch (e)
		{
		case WJApplication.MoreGameEvent.Show:
		// Show and Selected fall through to the same popup sound; any other event value plays
		// nothing.
		case WJApplication.MoreGameEvent.Selected:
			Common.PlaySoundEffectOneShot("Common:popup");
			break;
		case WJApplication.MoreGameEvent.Close:
			Common.PlaySoundEffectOneShot("Common:close");
			break;
		}
	}

	private void ShowLibiigame(string icon, float scaleY)
	{
		// The named object must exist in the loaded scene, otherwise reading its transform throws.
		GameObject iconGo = GameObject.Find(icon);
		HOTween.To(iconGo.transform, 0.6f, "localScale", new Vector3(1f, scaleY, 1f), false, EaseType.EaseOutBack, 0.6f);
	}

	private void LoadFirstScene()
	{
		Init();
		Debug.Log("JD LoadFirstScene");
		Application.LoadLevel(FIRST_SCENE_NAME);
	}

	private void Init()
	{
		WJUtils.CallAction_Void(14, string.Empty);
	}
}
