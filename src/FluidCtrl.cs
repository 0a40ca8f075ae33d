using UnityEngine;

/// <summary>
/// Liquid in a cup: Drink lowers its level (local scale y) to empty over time, then calls back.
/// </summary>
public class FluidCtrl : MonoBehaviour
{
	ED_Void done;
	float total;
	float left;
	float full;
	bool drinking;

	public void Drink(float time, ED_Void callback)
	{
		done = callback;
		total = time;
		left = time;
		full = transform.localScale.y;
		drinking = true;
	}

	void Update()
	{
		if (!drinking)
			return;
		left -= Time.deltaTime;
		Vector3 s = transform.localScale;
		s.y = left > 0f ? full * left / total : 0f;
		transform.localScale = s;
		if (left > 0f)
			return;
		drinking = false;
		if (done != null)
			done();
	}
}
