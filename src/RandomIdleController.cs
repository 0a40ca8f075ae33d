using UnityEngine;

/// <summary>
/// While isEnable, asks the role's Animator for a random idle ("IdleIndex" 1..idleCount, then "Idle") every interval seconds.
/// </summary>
public class RandomIdleController : MonoBehaviour
{
	public bool isEnable = false;
	public Animator animator;
	public int idleCount = 3;
	public float interval = 5f;

	private float mTime = 0f;

	void Update()
	{
		if (!isEnable)
		{
			mTime = 0f;
			return;
		}
		mTime += Time.deltaTime;
		if (mTime < interval)
		{
			return;
		}
		mTime = 0f;
		if (animator == null)
		{
			animator = FindObjectOfType<Animator>();
		}
		if (animator != null)
		{
			animator.SetInteger("IdleIndex", Random.Range(1, idleCount + 1));
			animator.SetTrigger("Idle");
		}
	}
}
