/*
 * Checks the boot scene through the EngineTest helpers and the static host flags and logs: title
 * sound and unpaid purchases at start, the switch to TitleCg at three seconds, purchases granted
 * by the new ad rule only with network, a refresh on return only after ninety seconds away, and
 * the more-games popup sounds.
 */
using System;
using UnityEngine;
using Xunit;

public class AppStartTests : EngineTest
{
	[Fact]
	public void BootPlaysTitleLeavesSpaAndDateUnpaidAndLoadsTitleAfterThreeSeconds()
	{
		Load(Scenes.Boot, 2.9f);
		Assert.Contains("Audio/titlesound", WJSound2D.Played);
		Assert.False(Common.IsSpaPurchased());
		Assert.False(Common.IsDatePurchased());
		Assert.Equal(Scenes.Boot, Application.loadedLevelName);
		Assert.Equal(-1f, GameObject.Find("Libiigame_1").transform.localScale.y, 2);
		// Assert.False on a GameObject relies on Unity's object-to-bool conversion, so it passes
		// when Find returns null.
		Assert.False(GameObject.Find("ReviewVersion"));
		// 2.9 s plus 0.2 s passes the three-second mark, so Boot must still be loaded before this
		// step and TitleCg after it.
		Run(0.2f);
		Assert.Equal("TitleCg", Application.loadedLevelName);
		Assert.Contains("CallAction_Void:14", WJUtils.Requests);
	}

	[Fact]
	public void NewAdRuleGrantsSpaAndDateOnlyWithNetwork()
	{
		WJUtils.HostUseNewAndroidAdRule = true;
		Load(Scenes.Boot);
		Assert.False(Common.IsDatePurchased());

		WJUtils.HostReset();
		WJUtils.HostUseNewAndroidAdRule = WJUtils.HostNetworkAvailable = true;
		Load(Scenes.Boot);
		Assert.True(Common.IsDatePurchased());
		Assert.True(Common.IsSpaPurchased());
	}

	[Fact]
	public void ForegroundRefreshesOnlyAfterNinetySecondsAway()
	{
		Load(Scenes.Boot);
		ApplicationScene app = GameObject.FindObjectOfType<ApplicationScene>();
		EngineHost.SetPaused(true);
		EngineHost.SetPaused(false);
		Assert.DoesNotContain(WJUtils.Requests, r => r.StartsWith("UpdateMoreGameData"));

		EngineHost.SetPaused(true);
		// Backdating the stored background time by 91 s through reflection stands in for a long
		// absence; the earlier pause and resume, with no time between them, must not refresh.
		Field(typeof(ApplicationScene), "mEnterBackgroundTime").SetValue(app, DateTime.Now.AddSeconds(-91));
		EngineHost.SetPaused(false);
		Assert.Contains(WJUtils.Requests, r => r.StartsWith("UpdateMoreGameData"));
		Assert.Contains(WJUtils.Requests, r => r.StartsWith("CheckRatingOnStartup"));
		Assert.Contains("ShowChartboost:HomeScreen", WJUtils.Requests);
	}

	[Fact]
	public void MoreGamesEventsPlayTheirSounds()
	{
		Load(Scenes.Boot);
		WJApplication.HostMoreGameEvent(WJApplication.MoreGameEvent.Show);
		Assert.Contains("Audio/Common_popup", WJSound2D.Played);
		WJApplication.HostMoreGameEvent(WJApplication.MoreGameEvent.Close);
		Assert.Contains("Audio/Common_close", WJSound2D.Played);
	}
}
