using UnityEngine;

/// <summary>
/// Flies its object to a target on a parabola (straight line plus a height arc); overCall on landing.
/// </summary>
public class ParabolaMove : MonoBehaviour
{
	public float height = 2f;
	public bool playSound = true;
	public event ED_Void overCall;

	Vector3 from;
	Vector3 to;
	float duration;
	float elapsed;
	bool flying;

	public void Shoot(Vector3 target, float time)
	{
		from = transform.position;
		to = target;
		duration = time;
		elapsed = 0f;
		flying = true;
	}

	void Update()
	{
		if (!flying)
			return;
		elapsed += Time.deltaTime;
		float t = duration > 0f && elapsed < duration ? elapsed / duration : 1f;
		Vector3 p = from + (to - from) * t;
		p.y += height * 4f * t * (1f - t);
		transform.position = p;
		if (t < 1f)
			return;
		flying = false;
		if (playSound)
			Common.PlaySoundEffect("Home:heart");
		if (overCall != null)
			overCall();
	}
}
