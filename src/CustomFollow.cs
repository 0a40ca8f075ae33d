using UnityEngine;

/// <summary>
/// Camera follow along the scroll axis: keeps its x at player.x + offset.x (its own y and z stay).
/// </summary>
public class CustomFollow : MonoBehaviour
{
	public GameObject player;
	public Vector3 offset;

	void LateUpdate()
	{
		if (!player)
			return;
		Vector3 p = transform.position;
		p.x = player.transform.position.x + offset.x;
		transform.position = p;
	}
}
