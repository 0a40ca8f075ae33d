/*
 * Runs the eating scene. After the intro sounds it fades a UI mask in, swaps cameras and role
 * objects, and fades the mask out. It then enables the draggable food, a looping finger hint and a
 * box whose clicks start an exchange between prince and princess. Box clicks and both roles'
 * animation events pass control between the roles and cameras until one hands it back, which
 * enables food, box and hint again. OnLoaded charges three collected hearts unless the purchase is
 * owned.
 */
using DG.Tweening;
using UnityEngine;

public class EatScene:PMiniGame
{
	public Princess princess;
	public Prince prince;
	public DampBox box;

	public Camera normalCamera;
	public Camera watchCamera;
	public Camera originCamera;

	public GameObject mFingerTip;
	public GameObject mFingerTipTarget;
	Vector3 mFingerOriginPos = Vector3.zero;

	GameObject foodRoot;

	UISprite mMask;

	protected override void SuperStart ()
	{
		base.SuperStart ();

		GameObject artRoot = GameObject.Find("Art");
		GameObject uiRoot = GameObject.Find("UI Root");
		foodRoot = WJUtils.FindGameObjectByName(artRoot,"food");
		mMask = WJUtils.FindGameObjectByNameInAllChildren (uiRoot, "mask").GetComponent<UISprite>();

		SetAllFoodEnable(false);
		RegistEvent ();
		Common.PlaySoundEffect ("P008:001");
		Schedule.scheduleOnce (gameObject, (float _dt) => {
			Common.PlaySoundEffect("P008:001_1");
		}, 3.5f);
	}

	protected override PageNumber GetPageNum ()
	{
		return PageNumber.EatScene;
	}

    protected override void OnLoaded()
    {
        base.OnLoaded();

		if(!Common.IsDatePurchased())
		{
			// Without the purchase, entering costs three hearts; with fewer, the heart dialog
			// opens instead.
			if (GameProgressData.Instance.GetCollectHeart () >= 3) {
				GameProgressData.Instance.ChangeCollectHeart (-3);
			} else {
				HeartInfoDialog.ShowDialog(this);
			}
		}
		else
		{
			GameProgressData.Instance.SaveRewardHeart(0);
			GameProgressData.Instance.SaveCollectHeart(0);
		}
    }

	#region Communicate
	void RegistEvent()
	{
		// 3.8 s, just after the second sound at 3.5 s.
		Invoke("ReadySit",3.8f);	
	}

	protected void ReadySit()
	{
		DOTween.To(()=>mMask.alpha,alpha=>mMask.alpha=alpha,0.9f,1f)
			.SetEase(Ease.InBack)
			.OnComplete(SwitchCamera);
	}

	protected void SwitchCamera()
	{
		SwitchGameObject.Instance.Switch ("Camera", "Camera1");
		SwitchGameObject.Instance.Switch ("Role1", "Role2");

		DOTween.To(()=>mMask.alpha,alpha=>mMask.alpha=alpha,0,1.5f)
			.SetDelay(0.1f)
			.SetEase(Ease.OutBack)
			.OnComplete(BeginEat);
	}

	protected void BeginEat()
	{
		// SetFingerTipEnable(false) resets the finger to this position, so it must be recorded
		// before the first hint runs.
		mFingerOriginPos = mFingerTip.transform.position;
		SetFingerTipEnable (true);
		SetAllFoodEnable (true);
		box.Switch ();
		// Princess event 6, or any prince event other than 5, reopens the box and turns eating and
		// the hint back on. Other princess events fly the camera back and then pass the index to
		// the prince; prince event 5 asks the princess for 6.
		princess.aniEvent += (int index)=> {
			if(index==6) {
				box.Switch();
				prince.canEat=true;
				princess.canEat=true;
				SetAllFoodEnable(true);
				SetFingerTipEnable(true);
			}else {
				SwitchCamera (normalCamera, originCamera, () => {
					prince.Communicate (index);
				});
			}
		};
		prince.aniEvent += (int index)=> {
			if(index==5) {
				princess.Communicate(6);
			}else {
				box.Switch ();
				prince.canEat=true;
				princess.canEat=true;
				SetAllFoodEnable(true);
				SetFingerTipEnable(true);
			}
		};

		// A click with index i locks eating, asks the princess for 5 - i and flies the camera to
		// the watch view.
		box.clickCall+= (int index)=> {
			prince.canEat=false;
			princess.canEat=false;
			SetAllFoodEnable(false);
			SetFingerTipEnable(false);

			princess.Communicate(5-index);
			box.ForceClose();
			SwitchCamera (normalCamera, watchCamera);
		};

		prince.interactState += princess.GetAnimatorState;
	}

	void SwitchCamera(Camera origin,Camera dest,TweenCallback call = null)
	{
		// Tweens origin to dest's position, rotation and field of view over one second, and call
		// runs when the move finishes.
		origin.transform.DOMove (dest.transform.position, 1f).OnComplete (call);
		origin.transform.DORotateQuaternion (dest.transform.rotation, 1f);
		origin.DOFieldOfView (dest.fieldOfView, 1f);
	}
	#endregion

	protected void SetAllFoodEnable(bool _isEnable)
	{
		LBDragRigidBody[] lbs = foodRoot.GetComponentsInChildren<LBDragRigidBody> ();
		foreach(LBDragRigidBody lb in lbs) {
			lb.enabled = _isEnable;
		}
	}

    public void SetFingerTipEnable(bool isEnable)
    {
        if (isEnable)
        {
			mFingerTip.SetActive(false);
			Vector3 targetPos = mFingerTipTarget.transform.position;
			// Killing first keeps loops from stacking. Each loop waits 6 s, plays a sound, then
			// makes three 2.5 s sweeps with 0.3 s pauses (14.4 s in all) and repeats until it is
			// killed by its id.
			DOTween.Kill(mFingerTip);
			var sequence = DOTween.Sequence ();
			sequence.AppendInterval (6f);
			sequence.AppendCallback (()=>{
				Common.PlaySoundEffect("P008:008");
				mFingerTip.SetActive(true);
			});
			sequence.Append (mFingerTip.transform.DOMove(targetPos,2.5f).SetEase(Ease.InOutSine));
			sequence.AppendCallback (()=>{
				mFingerTip.SetActive(false);
				mFingerTip.transform.position = mFingerOriginPos;
			});
			sequence.AppendInterval (0.3f);
			sequence.AppendCallback (()=>{
				mFingerTip.SetActive(true);
			});
			sequence.Append (mFingerTip.transform.DOMove(targetPos,2.5f).SetEase(Ease.InOutSine));
			sequence.AppendCallback (()=>{
				mFingerTip.SetActive(false);
				mFingerTip.transform.position = mFingerOriginPos;
			});
			sequence.AppendInterval (0.3f);
			sequence.AppendCallback (()=>{
				mFingerTip.SetActive(true);
			});
			sequence.Append (mFingerTip.transform.DOMove(targetPos,2.5f).SetEase(Ease.InOutSine));
			sequence.AppendCallback (()=>{
				mFingerTip.SetActive(false);
				mFingerTip.transform.position = mFingerOriginPos;
			});
			sequence.AppendInterval (0.3f);
			sequence.SetLoops (-1);
			sequence.SetId (mFingerTip);
        }
        else
        {
			mFingerTip.SetActive(false);
			DOTween.Kill(mFingerTip);
			mFingerTip.transform.position = mFingerOriginPos;
        }
    }
}
