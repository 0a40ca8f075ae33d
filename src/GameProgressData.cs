using UnityEngine;

/// <summary>
/// Player progress: hearts, the chosen role and the first-visit flag kept in PlayerPrefs, plus the
/// values handed from page to page for this run.
/// </summary>
public class GameProgressData : Singleton<GameProgressData>
{
	// Page last left (PMiniGame.GotoScene); Main when no page was left yet.
	static int sSceneIndex = (int)PageNumber.Main;
	public static int SceneIndex { get { return sSceneIndex; } set { sSceneIndex = value; } }
	// Mini-game pages left since the last forced interstitial (LoadingScene resets it).
	public static int GameLevel { get; set; }
	// Recorded dance to replay, -1 = none.
	static int sCurrentVideoIndex = -1;
	public static int CurrentVideoIndex { get { return sCurrentVideoIndex; } set { sCurrentVideoIndex = value; } }

	// 1 until the home page has shown its guide once.
	public static int FirstTime
	{
		get { return PlayerPrefs.GetInt("FirstTime", 1); }
		set { PlayerPrefs.SetInt("FirstTime", value); }
	}

	public string SelectRoleKey
	{
		get { return PlayerPrefs.GetString("SelectRoleKey", "Role1"); }
	}

	public int GetCollectHeart()
	{
		return PlayerPrefs.GetInt("CollectHeart", 0);
	}

	public void SaveCollectHeart(int value)
	{
		PlayerPrefs.SetInt("CollectHeart", System.Math.Max(0, value));
	}

	public void ChangeCollectHeart(int delta)
	{
		SaveCollectHeart(GetCollectHeart() + delta);
	}

	// Hearts earned on a page, handed to the collected ones when the player is back home.
	public int GetRewardHeart()
	{
		return PlayerPrefs.GetInt("RewardHeart", 0);
	}

	public void SaveRewardHeart(int value)
	{
		PlayerPrefs.SetInt("RewardHeart", System.Math.Max(0, value));
	}

	public void ChangeRewardHeart(int delta)
	{
		SaveRewardHeart(GetRewardHeart() + delta);
	}
}
