/*
 * Runs per-frame timed actions: runAction attaches and starts one, and each frame Update passes
 * step a progress value clamped to 0..1. When that value reaches 1, Update clears Run, calls
 * overCall and destroys the component. stopAllAction cancels every Action on a GameObject without
 * calling overCall.
 */
using UnityEngine;

/// <summary>
/// Timed action on a GameObject: step(t) with t going 0..1 over duration, then overCall, then it removes itself.
/// </summary>
public class Action : MonoBehaviour
{
	public delegate void ActionStep(float time);

	public bool Run;
	public float duration;
	public event ActionStep step;
	public event ED_Void overCall;

	float mElapsed;

	public static Action runAction(GameObject target, ActionStep step, float duration)
	{
		Action action = target.AddComponent<Action>();
		if (step != null)
		{
			action.step += step;
		}
		action.duration = duration;
		action.Run = true;
		return action;
	}

	public static void stopAllAction(GameObject target)
	{
		foreach (Action action in target.GetComponents<Action>())
		{
			action.Run = false;
			Destroy(action);
		}
	}

	void Update()
	{
		if (!Run)
		{
			return;
		}
		mElapsed += Time.deltaTime;
		// A duration of zero or less finishes in the first frame with t = 1; for example, duration
		// 2 after 0.5 s of frames gives t = 0.25.
		float t = duration > 0f ? Mathf.Clamp(mElapsed / duration, 0f, 1f) : 1f;
		if (step != null)
		{
			step(t);
		}
		// Run is checked again because step may have called stopAllAction; overCall then stays
		// uncalled.
		if (t >= 1f && Run)
		{
			Run = false;
			if (overCall != null)
			{
				overCall();
			}
			Destroy(this);
		}
	}
}
