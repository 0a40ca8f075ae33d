using UnityEngine;

/// <summary>
/// Character animation component: exposes the role's Animator (float parameter "Speed" while walking).
/// </summary>
public class CustomAnimator : MonoBehaviour
{
	public Animator animator;

	protected void Awake()
	{
		if (!animator)
		{
			animator = GetComponentInChildren<Animator>();
		}
	}
}
