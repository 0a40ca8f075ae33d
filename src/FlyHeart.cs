using UnityEngine;
using DG.Tweening;

/// <summary>
/// A reward heart that flies from the screen centre into the page's heart bar ("HeartBar" under "UI Root");
/// the bar fills by 1/HeartsPerBar a heart, counted per page, and the callback gets the fill (1 = full).
/// </summary>
public class FlyHeart
{
	public delegate void BarCallback(float barValue);

	public const int HeartsPerBar = 10;
	public const float FlyTime = 0.6f;

	private static PBase sPage;
	private static int sHearts;

	public static void CreateHeart(float delay, BarCallback callback)
	{
		GameObject root = GameObject.Find("UI Root");
		GameObject bar = root ? WJUtils.FindGameObjectByNameInAllChildren(root, "HeartBar") : null;
		GameObject heart = root ? NGUITools.AddChild(root) : new GameObject();
		heart.name = "FlyHeart";
		heart.AddComponent<UISprite>().spriteName = "heart";
		heart.transform.DOMove(bar ? bar.transform.position : heart.transform.position, FlyTime).SetDelay(delay).OnComplete(delegate ()
		{
			Object.Destroy(heart);
			if (!ReferenceEquals(sPage, PBase.Instance))
			{
				sPage = PBase.Instance;
				sHearts = 0;
			}
			sHearts++;
			float barValue = Mathf.Clamp01((float)sHearts / HeartsPerBar);
			UISprite fill = bar ? bar.GetComponent<UISprite>() : null;
			if (fill)
			{
				fill.fillAmount = barValue;
			}
			Common.PlaySoundEffect("Home:heart");
			if (callback != null)
			{
				callback(barValue);
			}
		});
	}
}
