using UnityEngine;
using DG.Tweening;

/// <summary>
/// A shampoo bubble on the hair: once the water's sphere collider ("HairWaterCollider") reaches it, it leaves its
/// root at once (the scene counts the bubbles left there), stops being hit, and shrinks away.
/// </summary>
public class P005Bubble : MonoBehaviour
{
	public float washRadius = 0.05f;

	private bool mWashed = false;
	private SphereCollider mWater;

	void Update()
	{
		if (mWashed)
		{
			return;
		}
		if (mWater == null)
		{
			GameObject water = GameObject.Find("HairWaterCollider");
			mWater = water ? water.GetComponent<SphereCollider>() : null;
			if (mWater == null) return;
		}
		Vector3 s = mWater.transform.lossyScale;
		float reach = washRadius + mWater.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		if (mWater.enabled && Vector3.Distance(transform.position, mWater.transform.TransformPoint(mWater.center)) <= reach)
		{
			Wash();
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
