using UnityEngine;
using DG.Tweening;

// A shampoo bubble on the hair: once the water collider ("HairWaterCollider") touches it, it leaves its
// root at once (the scene counts the bubbles left there), stops being hit, and shrinks away.
public class P005Bubble : MonoBehaviour
{
	public float washRadius = 0.05f;

	private bool mWashed = false;

	void Update()
	{
		if (mWashed)
		{
			return;
		}
		foreach (Collider collider in Physics.OverlapSphere(transform.position, washRadius))
		{
			if (collider.name == "HairWaterCollider")
			{
				Wash();
				return;
			}
		}
	}

	private void Wash()
	{
		mWashed = true;
		transform.parent = null;
		Collider own = GetComponent<Collider>();
		if (own != null)
		{
			own.enabled = false;
		}
		transform.DOScale(Vector3.zero, 0.3f).OnComplete(delegate ()
		{
			Destroy(gameObject);
		});
	}
}
