using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Auto-dance director: replays the dance saved under videoIndex (moves and timed effects), can pause,
/// and raises "DanceEnd" when done.
/// </summary>
public class DirectorAuto : DirectorManual
{
	public override void startDance(List<int> order, int videoIndex)
	{
		base.startDance(order, videoIndex);
		replay = true;
		if (order == null)
		{
			RoleXML xml = GetComponent<RoleXML>();
			if (!xml)
			{
				xml = gameObject.AddComponent<RoleXML>();
			}
			SavedType saved = xml.LoadXML(SavePath(videoIndex));
			if (saved != null)
			{
				this.order = saved.orderList;
				effects.AddRange(saved.typeList);
			}
		}
	}

	public void pauseDance(bool pause)
	{
		paused = pause;
		if (animator)
		{
			animator.speed = pause ? 0f : 1f;
		}
	}

	protected override void Finish()
	{
		GameUtils.Instance.invokEvent("DanceEnd");
	}
}
