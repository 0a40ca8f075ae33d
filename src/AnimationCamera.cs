using UnityEngine;

/// <summary>
/// Camera rig that smoothly follows Target, keeping the offset it had when the first target was set, and looks at it.
/// </summary>
public class AnimationCamera : MonoBehaviour
{
	public float SmoothFactor = 5f;
	GameObject target;
	Vector3 offset;

	public GameObject Target
	{
		get { return target; }
		set
		{
			if (value && !target)
			{
				offset = transform.position - value.transform.position;
			}
			target = value;
		}
	}

	protected void LateUpdate()
	{
		if (!target)
		{
			return;
		}
		float t = Mathf.Clamp01(SmoothFactor * Time.deltaTime);
		Vector3 p = target.transform.position;
		transform.position = Vector3.Lerp(transform.position, p + offset, t);
		Vector3 look = p - transform.position;
		if (look.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(look), t);
		}
	}
}
