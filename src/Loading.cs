/*
 * Handles scene changes through an additively loaded loading scene. GotoScene stores the target
 * and sets a static busy flag. The loading scene's component then picks a fade in Awake and
 * survives level loads. It fades in, loads a blank scene that frees unused assets, loads the
 * target asynchronously, and fades out, clearing the flag and destroying itself. The two fades
 * share the LoadingFade contract: one tweens a camera image-effect material, the other plays page
 * animations.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Implementations must call the callback when done, because LoadingScene starts loading and
/// finishes its cleanup from these callbacks.
/// </summary>
public abstract class LoadingFade : MonoBehaviour
{
	public abstract void FadeIn(float duration, TweenDelegate.TweenCallback callback);
	public abstract void FadeOut(float duration, TweenDelegate.TweenCallback callback);
}

/// <summary>
/// 空白过渡场景, 释放未使用的资源
/// </summary>
public class LoadingBlankScene : MonoBehaviour
{
	public bool usingGC = false;

	void Awake()
	{
		Resources.UnloadUnusedAssets();
		if (usingGC)
		{
			System.GC.Collect();
		}
	}
}


/// <summary>
/// 加载管理
/// </summary>
public class LoadingScene : MonoBehaviour
{
	public enum FadeType
	{
		Camera_Fade=0,
		Fade_01=1
	}
	/// <summary>
	/// Set in GotoScene and cleared only in the fade-out callback, so calls made during a
	/// transition are ignored.
	/// </summary>
	public static bool IsLoading = false;
	public FadeType LoadingFadeType = FadeType.Fade_01;

	protected LoadingFade mLoadingFade;
	
	/// <summary>
	/// Static because it is set before the loading scene exists and is read later by that scene's
	/// Start.
	/// </summary>
	public static float FadeDuration;
	
	/// <summary>
	/// Starts as "TitleCg", so the first transition counts as leaving the title scene and shows no
	/// cross interstitial.
	/// </summary>
	private static string sCurScene = "TitleCg";
	
	private static string sNextScene = string.Empty;
	public static void GotoScene(string toSceneKey, string loadingSceneName="LoadingScene", float fade_time=0.5f)
	{
		if (IsLoading)
		{
			return ;
		}
		// 解决部分加载的重复问题
		GameObject LBLibraryGO = GameObject.Find("_LBLibraryUnity_");
		if (LBLibraryGO != null) {
			LBLibraryGO.transform.parent = null;
		}
		// 设置fadeTime给进度条同步过去.
		FadeDuration = fade_time;
		sNextScene = toSceneKey;
		IsLoading = true;
		// Additive so the current scene stays on screen under the fade-in.
		Application.LoadLevelAdditive(loadingSceneName);
	}
	
	void Awake()
	{
		if (LoadingFadeType == FadeType.Camera_Fade)
		{
			mLoadingFade = LoadingCameraFade.Create(gameObject);
		}
		else
		{
			mLoadingFade = LoadingFade01.Create(gameObject);
		}

		GameObject.Find("ReviewVersion").SetActive(false);
	}
	
	void Start()
	{
		// Keeps the loading root alive across the non-additive LoadLevelAsync calls in
		// LoadNextScene.
		DontDestroyOnLoad(gameObject);

		mLoadingFade.FadeIn(FadeDuration,
		                    delegate() {
			StartCoroutine(LoadNextScene());
		}
		                    );
	}
	
	IEnumerator LoadNextScene()
	{
		bool isShowChartBoost = false;
		// 强制展示广告.
		if (GameProgressData.GameLevel >= 3 && sNextScene == "Main")
		{
			Common.ShowChartBoost(true, false, WJUtils.ChartboostLocation.Default);
			GameProgressData.GameLevel = 0;
			isShowChartBoost = true;
		}

		if(!isShowChartBoost && sCurScene != "TitleCg" && sNextScene != "TitleCg"){
			WJUtils.ShowTorvilorCrossInterstitial();
		}

		// The blank scene is loaded first so its Awake releases the previous scene's unused assets
		// before the next scene loads.
		AsyncOperation blankAso = Application.LoadLevelAsync("LoadingBlankScene");
		yield return blankAso;
		yield return new WaitForSeconds(0.3f);
		AsyncOperation aso = Application.LoadLevelAsync(sNextScene);
		yield return aso;
		
		// 允许点击
		mLoadingFade.FadeOut(FadeDuration,
                             delegate() {
                             // The flag is cleared only after fade-out, and sCurScene is updated
                             // last so the next transition compares against the scene just loaded.
                             IsLoading = false;
                                 DestroyImmediate(gameObject, true);
				sCurScene = sNextScene;
			}
		);
	}
	
	/// <summary>
	/// 进入或离开TitleCg时不展示广告.
	/// Shoulds the display video ads.
	/// </summary>
	/// <returns><c>true</c>, if display video ads was shoulded, <c>false</c> otherwise.</returns>
	protected bool ShouldDisplayVideoAds() {
		// Uses the same TitleCg test as LoadNextScene: true only when neither scene is the title
		// scene.
		if (sNextScene != "TitleCg" && sCurScene!="TitleCg") {
			return true;
		}
		return false;
	}


}

/// <summary>
/// 加载过度场景，瞎乎摄像机方式
/// </summary>
public class LoadingCameraFade : LoadingFade
{
	protected Material mMat;
	protected bool mLoading = false;

	void Awake()
	{
		// Alpha starts at 0; FadeIn raises it to 1 and FadeOut tweens it back to 0.
		mMat = new Material(Shader.Find("LBShader/Color"));
		mMat.color = new Color(1f,1f,1f,0f);
	}

	
	/// <summary>
	/// While mLoading is false the frame is drawn through the fading material; once fade-in
	/// completes, the frame is copied unchanged.
	/// </summary>
	void OnRenderImage(RenderTexture source,RenderTexture destination)
	{
		if (mLoading)
		{
			Graphics.Blit(source, destination);
		}
		else
		{
			Graphics.Blit(source,destination,mMat);
		}
		
	}

	public static LoadingCameraFade Create(GameObject loadingRoot)
	{
		// The component goes on the child named "Camera", since OnRenderImage is only called on
		// objects that have a camera.
		return WJUtils.FindGameObjectByNameInAllChildren(loadingRoot, "Camera").AddComponent<LoadingCameraFade>();
	}

	public override void FadeIn(float duration, TweenDelegate.TweenCallback callback)
	{
		HOTween.Kill(mMat);
		TweenParms twParms = new TweenParms();
		twParms.Prop("color", new Color(1f,1f,1f,1f));
		twParms.OnComplete(delegate()
		                   {
			mLoading = true;
			if (callback!=null)
			{
				callback();
			}
		}
		);
		// Fade-in takes twice the given time; a 0.5 s duration gives a 1 s tween.
		HOTween.To(mMat, duration * 2f, twParms);
	}

	public override void FadeOut(float duration, TweenDelegate.TweenCallback callback)
	{
		// Cleared first so the material applies again while its alpha tweens back down.
		mLoading = false;
		HOTween.Kill(mMat);
		TweenParms twParms = new TweenParms();
		twParms.Prop("color", new Color(1f,1f,1f,0f));
		twParms.OnComplete(callback);
		HOTween.To(mMat, duration, twParms);
	}
}



public class LoadingFade01 : LoadingFade
{
	protected GameObject mLoadingPage;

	void Awake()
	{
		// Awake runs inside AddComponent in Create, so the page is found before LoadingScene.Start
		// calls FadeIn.
		mLoadingPage = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Loading");
	}
	
	public static LoadingFade01 Create(GameObject loadingRoot)
	{
		return loadingRoot.AddComponent<LoadingFade01>();
	}
		
	public override void FadeIn(float duration, TweenDelegate.TweenCallback callback)
	{
		HOTween.Kill(mLoadingPage.transform);
		TweenParms twParms = new TweenParms();
		twParms.Prop("localScale", Vector3.one);
		twParms.OnComplete(callback);
		// Timing comes from a fixed 1 s scale tween to Vector3.one, whose completion fires the
		// callback, while the "open" animation plays on the page.
		HOTween.To(mLoadingPage.transform, 1.0f, twParms);
		
		mLoadingPage.animation.Play("open");
	}
	
	public override void FadeOut(float duration, TweenDelegate.TweenCallback callback)
	{
		HOTween.Kill(mLoadingPage.transform);
		TweenParms twParms = new TweenParms();
		twParms.Prop("localScale", Vector3.one);
		twParms.OnComplete(callback);
		HOTween.To(mLoadingPage.transform, 1.0f, twParms);
		
		mLoadingPage.animation.Play("close");
	}
}
