using UnityEngine;

/// <summary>
/// Thumb of a RadioSlider: sits on the circle of the radial fill (value 1 = top) and sparkles while it moves.
/// </summary>
public class ThumbFollow : MonoBehaviour
{
	public float radius = 40f;
	public Vector3 center = Vector3.zero;

	public void ResetPoition()
	{
		ChangeValueRadio(1f, false);
		SetParticleState(false);
	}

	/// <summary>
	/// Clockwise from the top for growing value, mirrored when invert.
	/// </summary>
	public void ChangeValueRadio(float value, bool invert)
	{
		float a = value * 2f * Mathf.PI;
		transform.localPosition = center + new Vector3((invert ? -radius : radius) * Mathf.Sin(a), radius * Mathf.Cos(a), 0f);
		SetParticleState(value > 0f && value < 1f);
	}

	public void SetParticleState(bool state)
	{
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
		{
			if (state)
			{
				p.Play();
			}
			else
			{
				p.Stop();
			}
		}
	}
}
