/*
 * Follows the loading transition started by GotoScene: the loading overlay is added over the
 * current scene, the level passes through LoadingBlankScene, the target loads and the overlay goes
 * away, with IsLoading true until the end. It also checks which interstitial GameLevel selects and
 * the camera-fade variant.
 */
using UnityEngine;
using Xunit;

public class LoadingTests : EngineTest
{
	[Fact]
	public void GotoSceneFadesThroughTheBlankSceneIntoTheNextOne()
	{
		Load("TitleCg");
		LoadingScene.GotoScene("Main");
		Assert.True(LoadingScene.IsLoading);
		Run(0.1f);
		Assert.True(GameObject.Find("LoadingScene"));
		Assert.True(GameObject.Find("TitleCg"));
		Assert.True(GameObject.Find("Loading").GetComponent<Animation>().IsPlaying("open"));
		// A second GotoScene while loading is ignored; the run still ends in Main.
		LoadingScene.GotoScene("TitleCg");
		Run(1.2f);
		Assert.Equal("LoadingBlankScene", Application.loadedLevelName);
		Run(1.5f);
		Assert.Equal("Main", Application.loadedLevelName);
		Run(1f);
		Assert.False(LoadingScene.IsLoading);
		Assert.False(GameObject.Find("LoadingScene"));
		Assert.DoesNotContain("ShowTorvilorCrossInterstitial", WJUtils.Requests);
	}

	[Fact]
	public void ThirdLevelIntoMainForcesTheInterstitial()
	{
		Load("TitleCg");
		LoadingScene.GotoScene("Main");
		Run(4f);
		// At level 3 the next entry into Main sends the default interstitial request and resets
		// GameLevel to 0; only a later entry sends the other one.
		GameProgressData.GameLevel = 3;
		LoadingScene.GotoScene("Main");
		Run(4f);
		Assert.Contains("ShowChartboost:Default", WJUtils.Requests);
		Assert.DoesNotContain("ShowTorvilorCrossInterstitial", WJUtils.Requests);
		Assert.Equal(0, GameProgressData.GameLevel);
		LoadingScene.GotoScene("Main");
		Run(4f);
		Assert.Contains("ShowTorvilorCrossInterstitial", WJUtils.Requests);
	}

	[Fact]
	public void CameraFadeFadesItsMaterial()
	{
		EngineHost.RegisterScene("LoadingScene", () => Scenes.BuildLoading(LoadingScene.FadeType.Camera_Fade));
		Load("TitleCg");
		LoadingScene.GotoScene("Main");
		Run(0.1f);
		LoadingCameraFade fade = GameObject.Find("Camera").GetComponent<LoadingCameraFade>();
		// mMat is private, so reflection reads it to check alpha mid-fade and back at 0 after the
		// load.
		Material mat = (Material)Field(typeof(LoadingCameraFade), "mMat").GetValue(fade);
		Run(0.4f);
		Assert.InRange(mat.color.a, 0.2f, 0.8f);
		Run(3f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.False(LoadingScene.IsLoading);
		Assert.Equal(0f, mat.color.a, 2);
	}
}
