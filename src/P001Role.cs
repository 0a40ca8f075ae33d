/*
 * Princess role that the player can turn around its vertical axis by dragging. Awake adds an
 * AnimatorEntity, exposed as OldAnimatorEntity, and Start adds a trigger collider and a DragObject
 * whose move events rotate the role. ResetLookAt turns it back to the angle it had when touch was
 * set up.
 */
using UnityEngine;
using Holoville.HOTween;

public class P001Role : PrincessRole
{
	#region override

	protected override void SuperAwake()
	{
		base.SuperAwake();
		mAnimatorEntity = this.gameObject.AddComponent<AnimatorEntity>();
	}


	protected override void SuperStart()
	{
		base.SuperStart();
        InitTouchEvent();
	}
	
	protected override void SuperDestroy()
	{
		base.SuperDestroy();
	}
	
	#endregion 

	protected bool mIsMoved = false;
	protected float mRoleAngle;
	protected float mOrginAngle;
	protected AnimatorEntity mAnimatorEntity;
	public AnimatorEntity OldAnimatorEntity { get { return mAnimatorEntity; } }

	#region method

	public static P001Role Replace(GameObject go)
	{
		return Replace<P001Role>("1001", go);
	}

	#endregion

	protected void InitTouchEvent()
	{
		BoxCollider box = gameObject.AddComponent<BoxCollider>();
		// The trigger box is 0.4 wide and deep and 2.5 high, centered 1.5 up. DragObject is set
		// not to move the role, so drags only rotate it.
		box.size = new Vector3(0.4f, 2.5f, 0.4f);
        box.center = new Vector3(0, 1.5f, 0);
		box.isTrigger = true;
		DragObject drag = gameObject.AddComponent<DragObject>();
		drag.NoTouchEffect = true;
        drag.CanDragMove = false;
		drag.OnTouchBegin += new DragObject.EventTouchBegin(OnTouchSelfBegin);
		drag.OnTouchEnd += new DragObject.EventTouchEnd(OnTouchSelfEnd);
		drag.OnMoving += new DragObject.EventMoving(OnMoveSelf);
		// The starting y angle is kept in mOrginAngle for ResetLookAt.
		mRoleAngle = transform.localRotation.eulerAngles.y;
		mOrginAngle = mRoleAngle;
	}

	protected bool OnTouchSelfBegin(DragObject sender)
	{
		mIsMoved = false;
		return false;
	}

	protected bool OnMoveSelf(DragObject sender, Vector2 delta)
	{
		mIsMoved = true;
		// Each move turns the role by at most 15 degrees: delta.x is clamped to ±60 and divided by
		// 4, so a drag of 40 subtracts 10. The running tween is killed so the newest target wins.
		delta.x = Mathf.Clamp(delta.x, -60, 60);
		mRoleAngle -= delta.x / 4;
		HOTween.Kill(transform);
		HOTween.To(transform, 0.15f, "localRotation", Quaternion.Euler(0, mRoleAngle, 0));
		return false;
	}

	protected bool OnTouchSelfEnd(DragObject sender)
	{
		return true;
	}

	public void ResetLookAt()
	{
		mRoleAngle = mOrginAngle;
		HOTween.Kill(transform);
		HOTween.To(transform, 0.6f, "localRotation", Quaternion.Euler(0, mRoleAngle, 0));
	}

	public Material GetEyelashMaterial()
    {
        return mLocationMaterialsObject[PrincessRole.E_DressUpType.Eyelash].renderer.materials[4];
    }
}
