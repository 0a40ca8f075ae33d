using UnityEngine;

/// <summary>
/// Draggable food (moved by its LBDragRigidBody). Released over a role that may eat (a collider of
/// the role within eatRadius), it is eaten; released anywhere else away from its place, it is
/// dropped and a fresh one takes its place (Gen(true)).
/// </summary>
public class Food : MonoBehaviour
{
	public float time = 2f;
	public float eatRadius = 0.3f;

	protected Vector3 originPos;
	protected Quaternion originRot;

	bool eaten;

	protected virtual void Start()
	{
		originPos = transform.position;
		originRot = transform.rotation;
	}

	// NGUI press message from the UICamera, also received by the LBDragRigidBody.
	void OnPress(bool pressed)
	{
		if (pressed || eaten || (transform.position - originPos).magnitude < 0.01f)
			return;
		foreach (Collider c in Physics.OverlapSphere(transform.position, eatRadius))
		{
			RoleBase role = c.GetComponentInParent<RoleBase>();
			if (role && role.canEat && !role.IsBusy)
			{
				Eat(role);
				return;
			}
		}
		Gen(true);
	}

	public virtual void Eat(RoleBase b)
	{
		eaten = true;
		SetDrag(false);
		b.eatEvent = () => Gen(false);
		b.Eat(time);
	}

	// A fresh item at the origin: this one goes back there.
	protected virtual void Gen(bool drop)
	{
		transform.position = originPos;
		transform.rotation = originRot;
		if (eaten)
			SetDrag(true);
		eaten = false;
	}

	void SetDrag(bool on)
	{
		LBDragRigidBody drag = GetComponent<LBDragRigidBody>();
		if (drag)
			drag.enabled = on;
	}
}
