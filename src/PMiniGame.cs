using UnityEngine;

/// <summary>
/// Scene controller of a page: runs the page hooks at their moments and leaves through the loading screen.
/// </summary>
public class PMiniGame : PBase
{
	public GameObject nextButton;
	// Pages without a controller subclass of their own (dance, photo) set their id here.
	public PageNumber pageNumber = PageNumber.Main;

	private bool mLoaded = false;

	protected override void Awake()
	{
		base.Awake();
		SuperAwake();
	}

	protected void Start()
	{
		SuperStart();
		AutoInitLeftTopButton();
	}

	protected void Update()
	{
		// The page is ready once the loading screen has faded out (at once when no loading ran).
		if (!mLoaded && !LoadingScene.IsLoading)
		{
			mLoaded = true;
			OnLoaded();
		}
	}

	protected override void OnDestroy()
	{
		SuperDestroy();
		base.OnDestroy();
	}

	protected virtual void SuperAwake() {}
	protected virtual void SuperStart() {}
	protected virtual void OnLoaded() {}
	protected virtual void OnExit() {}
	protected virtual void SuperDestroy() {}

	protected virtual PageNumber GetPageNum()
	{
		return pageNumber;
	}

	/// <summary>
	/// Leaves the page: a call while a load is running is ignored. Main later reads the page left in
	/// SceneIndex, and every mini-game page left counts a level for the interstitial rule.
	/// </summary>
	public void GotoScene(string sceneName, string loadingSceneName)
	{
		if (LoadingScene.IsLoading)
		{
			return;
		}
		OnExit();
		PageNumber page = GetPageNum();
		GameProgressData.SceneIndex = (int)page;
		if (page != PageNumber.Main)
		{
			GameProgressData.GameLevel++;
		}
		LoadingScene.GotoScene(sceneName, loadingSceneName);
	}

	/// <summary>
	/// Top left: the back button home.
	/// </summary>
	protected virtual void AutoInitLeftTopButton()
	{
		GameObject back = FindUI("Btn_Back");
		if (back)
		{
			Tap(back).OnTouchEnd += delegate { GotoScene("Main", "LoadingScene"); };
		}
	}

	/// <summary>
	/// Top right: the next button, hidden until the page shows it, leads home.
	/// </summary>
	protected void AutoInitRightTopButton()
	{
		if (!nextButton)
		{
			nextButton = FindUI("Btn_Next");
		}
		if (nextButton)
		{
			nextButton.SetActive(false);
			Tap(nextButton).OnTouchEnd += delegate { GotoScene("Main", "LoadingScene"); };
		}
	}

	/// <summary>
	/// Home page's top left: the menu button opens and closes the popup menu.
	/// </summary>
	protected void CreatePopupMenu()
	{
		GameObject button = FindUI("Btn_Menu");
		GameObject menu = FindUI("PopupMenu");
		if (button && menu)
		{
			menu.SetActive(false);
			Tap(button).OnTouchEnd += delegate {
				menu.SetActive(!menu.activeSelf);
				Common.PlaySoundEffect(menu.activeSelf ? "Common:popup" : "Common:close");
			};
		}
	}

	private static GameObject FindUI(string name)
	{
		return WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), name);
	}

	private static NGUIEventDelegate Tap(GameObject button)
	{
		NGUIEventDelegate relay = button.GetComponent<NGUIEventDelegate>();
		return relay ? relay : button.AddComponent<NGUIEventDelegate>();
	}
}
