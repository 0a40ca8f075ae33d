using UnityEngine;

public class DelayEnable:MonoBehaviour
{
	public float time;

	LBDragRigidBody target;
	/// <summary>
	/// Turns LBDragRigidBody on after time seconds; it stays as set in the scene until then.
	/// </summary>
	void Start () {
		target = GetComponent<LBDragRigidBody>();
		Schedule.scheduleOnce (gameObject, (float _dt) => {
			if(target) {
				target.enabled = true;
			}
		}, time);
	}
}
