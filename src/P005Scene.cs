/*
 * Runs a ten-step grooming mini game in which each step has its own tray of draggable tools, and
 * the steps follow the order of E_P005State. Initialize finds the scene objects by name, builds
 * one tray per step and hooks four drag callbacks to each tray; OnLoaded then opens the first
 * tray. Every callback indexes the tray list with mCurState, marks the step finished when its goal
 * is met, and when the tool returns it schedules ChangeNextState, which moves the old tray out and
 * the next one in. The beard and face steps paint on two canvases whose result is saved between
 * drags, while the hair steps drive shader floats on the hair material.
 */
using UnityEngine;
using DG.Tweening;

public class P005Scene : PMiniGame
{
	/// <summary>
	/// Step order of the game. ChangeNextState adds one to the current value, and each value from 0
	/// to StateCount minus one is also the index of that step's tray in mTrayContainer. None means
	/// no tray is shown yet, and StateCount is the number of steps (10), not a playable step.
	/// </summary>
	public enum E_P005State
	{
		None = -1,
		HairBubbles,
		HairWater,
		HairDry,
		BeardBubbles,
		BeardClean,
		CleanserPaint,
		CleanserClean,
		FacialmaskPaint,
		Perfume,
		Skin,
		StateCount,
	};

	/// <summary>
	/// Starts as None so that the first ChangeState call moves a tray in without first moving
	/// another one out.
	/// </summary>
	protected E_P005State mCurState = E_P005State.None;

	private P005Role mRole;
	private System.Collections.Generic.List<TrayContainer> mTrayContainer = null;
	private GameObject mSceneCamera = null;
	private GameObject mEventContainer = null;
	private GameObject mBubbleRoot = null;

	/// <summary>
	/// A float because it sums the scale of each spawned bubble rather than counting bubbles; with
	/// scales from 0.6 to 1.0, reaching mHairBubbleMaxNum of 45 takes between 45 and 75 bubbles.
	/// </summary>
	private float mHairBubbleCount = 0;
	private int mHairBubbleMaxNum = 45;

	private SphereCollider mHairWaterCollider = null;

	/// <summary>
	/// The lather and razor steps share this canvas. mBeardSaveTexture holds the painted result
	/// after each drag, and mBeardIsSaved stays false until the first save, so the first drag
	/// starts from the canvas's own main texture.
	/// </summary>
	private XMCanvas mBeardCanvas;
	private Texture2D mBeardSaveTexture;
	private bool mBeardIsSaved;

	/// <summary>
	/// The cleanser, rinse and facial mask steps all share this canvas, using the same
	/// save-and-restore pattern as the beard canvas.
	/// </summary>
	private XMCanvas mFacialmaskCanvas;
	private Texture2D mFacialmaskSaveTexture;
	private bool mFacialmaskIsSaved;

	private BoxCollider mPerfumeCollider;
	private P005Perfume[] mPerfume;

	private Material mHairMaterial;

	private ParticleSystem mColorParticle;
	private ParticleSystem mFinishParticle;
	private RandomIdleController randomIdleController;
	/// <summary>
	/// Aiming targets for the tools. Initialize converts them to screen space once, and FaceToPoint
	/// compares them with the tool's own screen position.
	/// </summary>
	private Vector3 mReferHairWater = Vector3.zero;
	private Vector3 mReferHairDry = Vector3.zero;

	private Vector3 mReferMustache = Vector3.zero;

	private Vector3 mReferFace = Vector3.zero;
	/// <summary>
	/// Initialize runs in Awake, so every lookup and handler hookup exists before OnLoaded opens
	/// the first tray.
	/// </summary>
	protected override void SuperAwake()
	{
		base.SuperAwake();

		Initialize();
	}

	protected override void SuperStart()
	{
		base.SuperStart();

		AutoInitRightTopButton();
		if (WJUtils.IsAdsVisible())
		{
			WJUtils.HideAds();
		}
	}

	protected override void OnLoaded()
	{
		base.OnLoaded();

		// Rebuilds collider data for the hair, mask and mustache parts before the first tray
		// appears, so the raycasts in the first drags have something to hit.
		mRole.UpdatePartColliderMesh("hair");
		mRole.RefreshMeshCollider("mask");
		mRole.RefreshMeshCollider("mustache");

		ChangeState(E_P005State.HairBubbles, 0);

		// The lock check runs one second after loading, once the first tray has started to move
		// in.
		Invoke("delaySceneLockPanel", 1f);
	}

	void delaySceneLockPanel()
	{
		// The lock panel appears only when the spa purchase is absent and P005 has no free unlock.
		bool lockStatus = !Common.IsSpaPurchased() && !GetFreePanel.IsUnlock("P005");
		if (lockStatus)
		{
			SceneLockPanel.Popup("P005");
		}
	}

	protected override void OnExit()
	{
		base.OnExit();
	}

	protected override void SuperDestroy()
	{
		base.SuperDestroy();
	}

	protected override PageNumber GetPageNum()
	{
		return PageNumber.P005;
	}

	protected void Initialize()
	{
		// Every lookup below goes by object name in the scene hierarchy, so renaming an object in
		// the scene needs the same change here.
		GameObject uiRoot = GameObject.Find("UI Root");
		GameObject art = GameObject.Find("Art");
		GameObject particleContainer = WJUtils.FindGameObjectByName(art, "ParticleContainer");

		mRole = WJUtils.FindGameObjectByNameInAllChildren(art, "prince").AddComponent<P005Role>();
		WJUtils.FindGameObjectByNameInAllChildren(mRole.gameObject, "pajamas").SetActive(true);
		WJUtils.FindGameObjectByNameInAllChildren(mRole.gameObject, "coat_01").SetActive(false);

		mSceneCamera = WJUtils.FindGameObjectByNameInAllChildren(art, "Camera");
		NGUIEventDelegate background = WJUtils.FindGameObjectByName(art, "BackGround").GetComponent<NGUIEventDelegate>();

		mEventContainer = WJUtils.FindGameObjectByNameInAllChildren(art, "EventTriggerContainer");

		mTrayContainer = new System.Collections.Generic.List<TrayContainer>();
		// Expects UI objects TrayContainer_0 through TrayContainer_9, one per step. The list index
		// of each tray therefore equals the integer value of its step, which every handler relies
		// on when it indexes with mCurState.
		for (int i = 0; i < (int)E_P005State.StateCount; i++)
		{
			GameObject trayContainer = WJUtils.FindGameObjectByNameInAllChildren(uiRoot, "TrayContainer_" + i);
			TrayContainer tray = trayContainer.GetComponent<TrayContainer>();
			mTrayContainer.Add(tray);
		}

		mBubbleRoot = WJUtils.FindGameObjectByNameInAllChildren(art, "BubbleRoot");

		// Each tray gets the same four callbacks: touch begin, touch end, moving, and go-back when
		// the dragged tool returns. Every handler in this class returns false.
		mTrayContainer[(int)E_P005State.HairBubbles].OnTouchBegin += OnHairBubbleTouchBegin;
		mTrayContainer[(int)E_P005State.HairBubbles].OnTouchEnd += OnHairBubbleTouchEnd;
		mTrayContainer[(int)E_P005State.HairBubbles].OnMoving += OnHairBubbleMoving;
		mTrayContainer[(int)E_P005State.HairBubbles].OnGoBack += OnHairBubbleGoback;

		mTrayContainer[(int)E_P005State.HairWater].OnTouchBegin += OnHairWaterTouchBegin;
		mTrayContainer[(int)E_P005State.HairWater].OnTouchEnd += OnHairWaterTouchEnd;
		mTrayContainer[(int)E_P005State.HairWater].OnMoving += OnHairWaterMoving;
		mTrayContainer[(int)E_P005State.HairWater].OnGoBack += OnHairWaterGoback;

		mTrayContainer[(int)E_P005State.HairDry].OnTouchBegin += OnHairDryTouchBegin;
		mTrayContainer[(int)E_P005State.HairDry].OnTouchEnd += OnHairDryTouchEnd;
		mTrayContainer[(int)E_P005State.HairDry].OnMoving += OnHairDryMoving;
		mTrayContainer[(int)E_P005State.HairDry].OnGoBack += OnHairDryGoback;

		mHairWaterCollider = WJUtils.FindGameObjectByName(mEventContainer, "HairWaterCollider").GetComponent<SphereCollider>();

		// Only the first material of hair_01 is used. Its _Lerp_01 float shows how far the lather
		// has been rinsed, and _Lerp_02 shows how far the hair has dried.
		mHairMaterial = WJUtils.FindGameObjectByNameInAllChildren(mRole.gameObject, "hair_01").renderer.materials[0];

		mRole.EnablePartCollider("hair");

		// Each reference marker's world position is turned into a screen point with Camera.main.
		// That is the same space the tool positions reach after the UICamera conversion in the
		// moving handlers.
		mReferHairWater = WJUtils.FindGameObjectByNameInAllChildren(art, "ReferHairWater").transform.position;
		mReferHairWater = Camera.main.WorldToScreenPoint(mReferHairWater);
		mReferHairDry = WJUtils.FindGameObjectByNameInAllChildren(art, "ReferHairDry").transform.position;
		mReferHairDry = Camera.main.WorldToScreenPoint(mReferHairDry);

		GameObject mustache = WJUtils.FindGameObjectByName(mRole.gameObject, "mustache");
		mustache.SetActive(true);

		mTrayContainer[(int)E_P005State.BeardBubbles].OnTouchBegin += OnBubbleBrushTouchBegin;
		mTrayContainer[(int)E_P005State.BeardBubbles].OnTouchEnd += OnBubbleBrushTouchEnd;
		mTrayContainer[(int)E_P005State.BeardBubbles].OnMoving += OnBubbleBrushMoving;
		mTrayContainer[(int)E_P005State.BeardBubbles].OnGoBack += OnBubbleBrushGoback;

		mTrayContainer[(int)E_P005State.BeardClean].OnTouchBegin += OnRazorTouchBegin;
		mTrayContainer[(int)E_P005State.BeardClean].OnTouchEnd += OnRazorTouchEnd;
		mTrayContainer[(int)E_P005State.BeardClean].OnMoving += OnRazorMoving;
		mTrayContainer[(int)E_P005State.BeardClean].OnGoBack += OnRazorGoback;

		mReferMustache = WJUtils.FindGameObjectByNameInAllChildren(art, "ReferMustache").transform.position;
		mReferMustache = Camera.main.WorldToScreenPoint(mReferMustache);

		// The save texture gets the same size as the canvas main texture, so the saved result can
		// later be put back as _MainTex and read into with a full-size rectangle.
		mBeardCanvas = mustache.AddComponent<XMCanvas>();
		mBeardCanvas.SetDefaultCanvasMaterial();

		Texture beardTexture = mBeardCanvas.CanvasMaterial.GetTexture("_MainTex");
		mBeardSaveTexture = new Texture2D(beardTexture.width, beardTexture.height);

		mTrayContainer[(int)E_P005State.CleanserPaint].OnTouchBegin += OnCleanserTouchBegin;
		mTrayContainer[(int)E_P005State.CleanserPaint].OnTouchEnd += OnCleanserTouchEnd;
		mTrayContainer[(int)E_P005State.CleanserPaint].OnMoving += OnCleanserMoving;
		mTrayContainer[(int)E_P005State.CleanserPaint].OnGoBack += OnCleanserGoback;

		mTrayContainer[(int)E_P005State.CleanserClean].OnTouchBegin += OnCleanserCleanTouchBegin;
		mTrayContainer[(int)E_P005State.CleanserClean].OnTouchEnd += OnCleanserCleanTouchEnd;
		mTrayContainer[(int)E_P005State.CleanserClean].OnMoving += OnCleanserCleanMoving;
		mTrayContainer[(int)E_P005State.CleanserClean].OnGoBack += OnCleanserCleanGoback;

		mReferFace = WJUtils.FindGameObjectByNameInAllChildren(art, "ReferFace").transform.position;
		mReferFace = Camera.main.WorldToScreenPoint(mReferFace);

		GameObject mask = WJUtils.FindGameObjectByName(mRole.gameObject, "mask");
		mask.SetActive(true);

		mFacialmaskCanvas = mask.AddComponent<XMCanvas>();
		mFacialmaskCanvas.SetDefaultCanvasMaterial();
		Texture maskTexture = mFacialmaskCanvas.CanvasMaterial.GetTexture("_MainTex");
		mFacialmaskSaveTexture = new Texture2D(maskTexture.width, maskTexture.height);

		mTrayContainer[(int)E_P005State.FacialmaskPaint].OnTouchBegin += OnMaskTouchBegin;
		mTrayContainer[(int)E_P005State.FacialmaskPaint].OnTouchEnd += OnMaskTouchEnd;
		mTrayContainer[(int)E_P005State.FacialmaskPaint].OnMoving += OnMaskMoving;
		mTrayContainer[(int)E_P005State.FacialmaskPaint].OnGoBack += OnMaskGoback;

		mTrayContainer[(int)E_P005State.Perfume].OnTouchBegin += OnPerfumeTouchBegin;
		mTrayContainer[(int)E_P005State.Perfume].OnTouchEnd += OnPerfumeTouchEnd;
		mTrayContainer[(int)E_P005State.Perfume].OnMoving += OnPerfumeMoving;
		mTrayContainer[(int)E_P005State.Perfume].OnGoBack += OnPerfumeGoback;

		mPerfumeCollider = WJUtils.FindGameObjectByName(mEventContainer, "PerfumeCollider").GetComponent<BoxCollider>();
		// Three bottles, Perfume_1 to Perfume_3, sit inside the Perfume tray, and all of them
		// report to OnPerfumeFinish.
		mPerfume = new P005Perfume[3];
		for (int i = 0; i < 3; i++)
		{
			mPerfume[i] = WJUtils.FindGameObjectByNameInAllChildren(mTrayContainer[(int)E_P005State.Perfume].gameObject, "Perfume_" + (i + 1)).GetComponent<P005Perfume>();
			mPerfume[i].OnPerfumeFinish += OnPerfumeFinish;
		}

		mTrayContainer[(int)E_P005State.Skin].OnTouchBegin += OnSkinTouchBegin;
		mTrayContainer[(int)E_P005State.Skin].OnTouchEnd += OnSkinTouchEnd;
		mTrayContainer[(int)E_P005State.Skin].OnMoving += OnSkinMoving;
		mTrayContainer[(int)E_P005State.Skin].OnGoBack += OnSkinGoback;

		mColorParticle = WJUtils.FindGameObjectByName(particleContainer, "color").GetComponent<ParticleSystem>();
		mFinishParticle = WJUtils.FindGameObjectByName(particleContainer, "finish").GetComponent<ParticleSystem>();



		// Each touch-begin handler below turns the idle controller off and each touch-end handler
		// turns it back on, so idle animations pause during a drag.
		randomIdleController = gameObject.GetComponent<RandomIdleController>();
		randomIdleController.isEnable = true;
	}

	/// <summary>
	/// From None, it plays two sounds, moves the new tray in after delay and sets mCurState at
	/// once. Otherwise it moves the current tray out after delay and only in the move-out callback
	/// moves the new tray in and updates mCurState. Until that callback runs, mCurState still names
	/// the old step, so handlers fired during the move-out still index the old tray.
	/// </summary>
	protected void ChangeState(E_P005State state, float delay = 0)
	{
		if (mCurState != E_P005State.None)
		{
			FlyHeart.CreateHeart(0.1f, null);
			mTrayContainer[(int)mCurState].MoveOut(delegate ()
			{
				Common.PlaySoundEffect("P005:006");
				// OnStateEnter is the completion callback of MoveIn, and it reads mCurState to
				// find the tray to set up.
				mTrayContainer[(int)state].MoveIn(OnStateEnter, 0f);
				mCurState = state;
				
			}, delay);
		}
		else
		{
			Common.PlaySoundEffect("Common:001");
			Common.PlaySoundEffect("P005:006");
			mTrayContainer[(int)state].MoveIn(OnStateEnter, delay);
			mCurState = state;
		}
	}

	/// <summary>
	/// Called by name through Invoke from the go-back handlers. After Skin (value 9) the next value
	/// is 10, which equals StateCount, so the last tray only moves out and the state stays Skin.
	/// </summary>
	protected void ChangeNextState()
	{
		E_P005State nextState = (E_P005State)((int)mCurState + 1);
		if ((int)nextState < (int)E_P005State.StateCount)
		{
			ChangeState(nextState);
			// The mask collider is rebuilt as the cleanser step begins; by then the razor's
			// go-back has already hidden the mustache.
			if (nextState == E_P005State.CleanserPaint) mRole.RefreshMeshCollider("mask");
		}
		else
		{
			mTrayContainer[(int)mCurState].MoveOut(delegate ()
			{
				
			}, 0f);
		}
	}

	protected void OnStateEnter()
	{
		// Entering the cleanser step turns off Show and closes the prince's eyes;
		// OnCleanserCleanGoback reopens them.
		if (mCurState == E_P005State.CleanserPaint)
		{
			mRole.SetAnimatorByParam("Show", false);
			mRole.SetAnimatorByParam("CloseEyes", true);
		}
		mTrayContainer[(int)mCurState].SetFingerTipEnable(true);
	}

	/// <summary>
	/// Turns the screen offset between a tool and its target into Euler angles. Each offset is
	/// clamped to its zone, scaled to 0..1 using the zone's lower bound (the zones every caller
	/// passes are symmetric), then spread over the rotation range. For example, with refer
	/// (500,300), object (550,320) and the callers' zones, the horizontal offset -50 gives 0.25, so
	/// -22.5 degrees around Y; the vertical offset 20 gives 0.833, so 12.5 degrees around X.
	/// </summary>
	protected Vector3 FaceToPoint(Vector3 vReferPos, Vector3 vObjectPos, Vector2 xPosZone, Vector2 yPosZone, Vector2 xRotateZone, Vector2 yRotateZone)
	{

		Vector3 result = Vector3.zero;
		result.x = vObjectPos.y - vReferPos.y;
		result.y = vReferPos.x - vObjectPos.x;

		float xPosUse = Mathf.Abs(xPosZone.x);
		float yPosUse = Mathf.Abs(yPosZone.x);
		// x 控制Y 轴旋轉，y控制 X 軸旋轉
		result.y = (Mathf.Clamp(result.y, xPosZone.x, xPosZone.y) + xPosUse) / (xPosUse * 2.0f);
		result.x = (Mathf.Clamp(result.x, yPosZone.x, yPosZone.y) + yPosUse) / (yPosUse * 2.0f);

		// Widths of the two rotation ranges. With the callers' arguments these are 90 degrees for
		// Y (-45 to 45) and 15 degrees for X (0 to 15).
		float yAngleDiff = -yRotateZone.x + yRotateZone.y;
		float xAngleDiff = -xRotateZone.x + xRotateZone.y;

		result.y = (result.y * yAngleDiff) + yRotateZone.x;
		result.x = (result.x * xAngleDiff) + xRotateZone.x;

		return result;
	}

	protected bool OnHairBubbleTouchBegin(DragObject sender)
	{
		mTrayContainer[(int)mCurState].SetFingerTipEnable(false);
		randomIdleController.isEnable = false;
		return false;
	}

	/// <summary>
	/// Casts a ray from the screen point of the tool's ColliderPos child into the 3D scene, so the
	/// bubble lands under the bottle's nozzle and not under the finger.
	/// </summary>
	protected bool OnHairBubbleMoving(DragObject sender, Vector2 delta)
	{
		Ray ray = Camera.main.ScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(WJUtils.FindGameObjectByName(sender.gameObject, "ColliderPos").transform.position));

		bool isHit = false;
		Vector3 hitPoint = Vector3.zero;
		RaycastHit[] hitInfos = Physics.RaycastAll(ray);
		// A hit on the hair records the point, but a hit on any existing bubble clears the flag
		// and ends the loop. Whatever order RaycastAll returns its hits in, one bubble on the ray
		// is enough to stop a new bubble from spawning there.
		for (int i = 0; i < hitInfos.Length; i++)
		{
			if (hitInfos[i].collider.name == "hair_Collider")
			{
				isHit = true;
				hitPoint = hitInfos[i].point;
			}
			else if (hitInfos[i].collider.name == "bubble")
			{
				isHit = false;
				break;
			}
		}

		SkeletonAnimation anim = sender.gameObject.GetComponent<SkeletonAnimation>();
		if(isHit)
		{
			anim.AnimationName = "aniOpen01";
			// Each move frame that hits the hair queues another OnShampoo call, which resets the
			// bottle animation half a second later.
			Invoke("OnShampoo", 0.5f);
			Debug.Log("HairBubbleCount = " + mHairBubbleCount);
			Common.PlaySoundEffect("P005:003");
			GameObject bubble = WJUtils.InstantiatePrefab("Entities/Items/Prefab/cream_0" + Random.Range(2, 3), mBubbleRoot, true);
			// The name "bubble" is what the raycasts here and in OnHairWaterMoving match against.
			// The bubble grows from zero to a random scale, and P005Bubble is attached only when
			// that grow tween completes.
			bubble.name = "bubble";
			bubble.transform.position = hitPoint;
			bubble.transform.localScale = Vector3.zero;
			Vector3 scale = Vector3.one * Random.Range(0.6f, 1.0f);
			Tween tween = bubble.transform.DOScale(scale, 0.2f);
			tween.OnComplete(delegate ()
			{
				bubble.AddComponent<P005Bubble>();
			});
			// Adds the vertical scale, from 0.6 to 1.0, toward the threshold of 45.
			mHairBubbleCount += scale.y;
		}

		// The mIsFinish check makes the finish particle and sound play only once per step; the
		// same guard recurs in the other steps.
		if (mHairBubbleCount >= mHairBubbleMaxNum && !mTrayContainer[(int)mCurState].mIsFinish)
		{
			mTrayContainer[(int)mCurState].mIsFinish = true;
			mFinishParticle.Play();
			Common.PlaySoundEffect("Particles:finish");
		}

		return false;
	}

	/// <summary>
	/// Looks the bottle up inside the HairBubbles tray, because Invoke cannot pass the sender.
	/// </summary>
	protected void OnShampoo()
	{
		SkeletonAnimation anim = WJUtils.FindGameObjectByNameInAllChildren(mTrayContainer[(int)E_P005State.HairBubbles].gameObject, "shampoo").GetComponent<SkeletonAnimation>();
		anim.AnimationName = string.Empty;
	}

	protected bool OnHairBubbleTouchEnd(DragObject sender)
	{
		randomIdleController.isEnable = true;
		SkeletonAnimation anim = sender.gameObject.GetComponent<SkeletonAnimation>();
		anim.AnimationName = "aniOpen03";
		return false;
	}

	/// <summary>
	/// On a finished step it removes the hair part collider, takes event focus from the tool and
	/// disables its collider so it cannot be dragged again, then advances after 0.5 s. Otherwise it
	/// shows the fingertip hint again. Most of the go-back handlers below follow this pattern.
	/// </summary>
	protected bool OnHairBubbleGoback(DragObject sender)
	{
		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			mRole.RemovePartCollider("hair");
			sender.RemoveEventFocus();
			sender.GetComponent<Collider>().enabled = false;
			Invoke("ChangeNextState", 0.5f);
		}
		else
		{
			mTrayContainer[(int)mCurState].SetFingerTipEnable(true);
		}

		return false;
	}

	protected bool OnHairWaterTouchBegin(DragObject sender)
	{
		mTrayContainer[(int)mCurState].SetFingerTipEnable(false);
		randomIdleController.isEnable = false;
		ParticleSystem particle = WJUtils.FindGameObjectByName(sender.gameObject, "water").GetComponent<ParticleSystem>();
		particle.Play();
		Common.PlaySoundEffect("Particles:water");
		return false;
	}

	protected bool OnHairWaterMoving(DragObject sender, Vector2 delta)
	{
		Vector3 screenPos = sender.transform.position;
		screenPos = UICamera.mainCamera.WorldToScreenPoint(screenPos);
		// Tilts the shower toward the hair reference point while it is dragged.
		Vector3 result = FaceToPoint(mReferHairWater, screenPos, new Vector2(-100, 100), new Vector2(-30, 30), new Vector2(0, 15), new Vector2(-45, 45));
		sender.transform.eulerAngles = result;
		Vector3 colliderPos = WJUtils.FindGameObjectByName(sender.gameObject, "ColliderPos").transform.position;
		Ray ray = Camera.main.ScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(colliderPos));
		Vector3 hitPoint = Vector3.zero;
		RaycastHit[] hitInfos = Physics.RaycastAll(ray);
		// Moves the water sphere collider onto the first bubble found on the ray; hits on anything
		// else are ignored.
		for (int i = 0; i < hitInfos.Length; i++)
		{
			if (hitInfos[i].collider.name == "bubble")
			{
				mHairWaterCollider.transform.position = hitInfos[i].point;
				break;
			}
		}

		// The fraction of lather rinsed away, for example 15 / 45 ≈ 0.33 with a count of 45 and 30
		// bubbles left. The divisor is not zero because this step is only reached after
		// HairBubbles pushed the count to at least 45.
		float lerp_01Value = (mHairBubbleCount - mBubbleRoot.transform.childCount) / mHairBubbleCount;
		mHairMaterial.SetFloat("_Lerp_01", lerp_01Value);

		// The step finishes once BubbleRoot has no children left.
		if (mBubbleRoot.transform.childCount == 0 && !mTrayContainer[(int)mCurState].mIsFinish)
		{
			mTrayContainer[(int)mCurState].mIsFinish = true;
			mFinishParticle.Play();
			Common.PlaySoundEffect("Particles:finish");
		}
		return false;
	}

	protected bool OnHairWaterTouchEnd(DragObject sender)
	{
		randomIdleController.isEnable = true;
		ParticleSystem particle = WJUtils.FindGameObjectByName(sender.gameObject, "water").GetComponent<ParticleSystem>();
		particle.Stop();
		Common.StopSoundEffect("Particles:water");

		return false;
	}

	protected bool OnHairWaterGoback(DragObject sender)
	{
		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			sender.RemoveEventFocus();
			sender.GetComponent<Collider>().enabled = false;
			Invoke("ChangeNextState", 0.5f);
		}
		else
		{
			mTrayContainer[(int)mCurState].SetFingerTipEnable(true);
		}
		return false;
	}

	protected bool OnHairDryTouchBegin(DragObject sender)
	{
		mTrayContainer[(int)mCurState].SetFingerTipEnable(false);
		randomIdleController.isEnable = false;
		// The drying tween's length scales with what is left, so full drying always takes five
		// seconds of blowing in total. For example, _Lerp_02 at 0.4 leaves 0.6, which gives a
		// 3-second tween.
		float remainingDry = 1 - mHairMaterial.GetFloat("_Lerp_02");
		if (remainingDry > 0.001f && !mTrayContainer[(int)mCurState].mIsFinish)
		{
			mRole.SetAnimatorByParam("Drier", true);
			// Kills any earlier tween with this id first, so only one tween drives _Lerp_02 at a
			// time. The 0.001 bound keeps a near-zero-length tween from starting.
			DOTween.Kill(mHairMaterial);
			DOTween.To(delegate ()
			{
				return mHairMaterial.GetFloat("_Lerp_02");
			}, delegate (float value)
			{
				mHairMaterial.SetFloat("_Lerp_02", value);
			}, 1.0f, (remainingDry * 5.0f)).SetEase(Ease.Linear).OnComplete(delegate ()
			{
				mTrayContainer[(int)mCurState].mIsFinish = true;
				mFinishParticle.Play();
				Common.PlaySoundEffect("Particles:finish");
			}).SetId(mHairMaterial);
		}

		ParticleSystem particle = WJUtils.FindGameObjectByName(sender.gameObject, "blower").GetComponent<ParticleSystem>();
		particle.Play();
		Common.PlaySoundEffect("Particles:blower");

		return false;
	}

	/// <summary>
	/// Only aims the dryer. Drying progress comes from the tween started at touch begin, not from
	/// where the tool is held.
	/// </summary>
	protected bool OnHairDryMoving(DragObject sender, Vector2 delta)
	{
		Vector3 screenPos = sender.transform.position;
		screenPos = UICamera.mainCamera.WorldToScreenPoint(screenPos);
		Vector3 result = FaceToPoint(mReferHairDry, screenPos, new Vector2(-100, 100), new Vector2(-30, 30), new Vector2(0, 15), new Vector2(-45, 45));
		sender.transform.eulerAngles = result;
		Vector3 colliderPos = WJUtils.FindGameObjectByName(sender.gameObject, "ColliderPos").transform.position;
		Ray ray = Camera.main.ScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(colliderPos));

		return false;
	}

	protected bool OnHairDryTouchEnd(DragObject sender)
	{
		randomIdleController.isEnable = true;
		mRole.SetAnimatorByParam("Drier", false);
		// Lifting the finger pauses drying. _Lerp_02 keeps its value, so the next touch resumes
		// with a shorter tween.
		DOTween.Kill(mHairMaterial);
		ParticleSystem particle = WJUtils.FindGameObjectByName(sender.gameObject, "blower").GetComponent<ParticleSystem>();
		particle.Stop();
		Common.StopSoundEffect("Particles:blower");
		return false;
	}

	protected bool OnHairDryGoback(DragObject sender)
	{
		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			sender.RemoveEventFocus();
			sender.GetComponent<Collider>().enabled = false;
			Invoke("ChangeNextState", 0.5f);
		}
		else
		{
			mTrayContainer[(int)mCurState].SetFingerTipEnable(true);
		}
		return false;
	}

	protected bool OnBubbleBrushTouchBegin(DragObject sender)
	{
		mTrayContainer[(int)mCurState].SetFingerTipEnable(false);
		randomIdleController.isEnable = false;
		// Puts the previous drag's saved result back as the base texture before a new stroke, so
		// strokes build up across drags. The target texture is chosen by the tool's object name.
		if (mBeardIsSaved)
		{
			mBeardCanvas.CanvasMaterial.SetTexture("_MainTex", mBeardSaveTexture);
		}
		mBeardCanvas.SetTargetTexture("Entities/Character/Texture/" + sender.name);
		mBeardCanvas.ClearDrawRender();
		return false;
	}

	protected bool OnBubbleBrushMoving(DragObject sender, Vector2 delta)
	{
		Vector3 pos = WJUtils.FindGameObjectByName(sender.gameObject, "ColliderPos").transform.position;
		Ray ray = Camera.main.ScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(pos));

		// Each DrawPoint call that returns true plays the lather sound.
		if (mBeardCanvas.DrawPoint(ray, Color.red, Vector2.one * 1.0f))
		{
			Common.PlaySoundEffect("P005:002");
		}

		// The finish threshold is given as a fraction; 0.6 here means 60 percent coverage.
		if (mBeardCanvas.IsFinishDraw(0.6f) && !mTrayContainer[(int)mCurState].mIsFinish)
		{
			mTrayContainer[(int)mCurState].mIsFinish = true;
			mFinishParticle.Play();
			Common.PlaySoundEffect("Particles:finish");
		}

		return false;
	}

	protected bool OnBubbleBrushTouchEnd(DragObject sender)
	{
		randomIdleController.isEnable = true;
		// Saves the canvas result so the next touch begin can restore it. When the step is
		// finished, the tray's colliders are disabled; otherwise the fingertip hint returns.
		mBeardCanvas.SaveResultToTexture(ref mBeardSaveTexture);
		mBeardIsSaved = true;
		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			mTrayContainer[(int)mCurState].SetColliderEnable(false);
		}
		else
		{
			mTrayContainer[(int)mCurState].SetFingerTipEnable(true);
		}
		return false;
	}

	protected bool OnBubbleBrushGoback(DragObject sender)
	{
		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			sender.RemoveEventFocus();
			sender.GetComponent<Collider>().enabled = false;
			Invoke("ChangeNextState", 0.5f);

			// Makes the lathered result the base and switches the target to the clean texture
			// before clearing, so the razor paints from the lathered look back to a clean face.
			if (mBeardIsSaved)
			{
				mBeardCanvas.CanvasMaterial.SetTexture("_MainTex", mBeardSaveTexture);
			}
			mBeardCanvas.SetTargetTexture("Entities/Character/Texture/clean");
			mBeardCanvas.Clear();
		}
		return false;
	}

	protected bool OnRazorTouchBegin(DragObject sender)
	{
		mTrayContainer[(int)mCurState].SetFingerTipEnable(false);
		randomIdleController.isEnable = false;
		return false;
	}

	protected bool OnRazorMoving(DragObject sender, Vector2 delta)
	{
		Vector3 screenPos = sender.transform.position;
		screenPos = UICamera.mainCamera.WorldToScreenPoint(screenPos);
		// Tilts the razor toward the mustache reference point.
		Vector3 result = FaceToPoint(mReferMustache, screenPos, new Vector2(-100, 100), new Vector2(-30, 30), new Vector2(0, 15), new Vector2(-45, 45));
		sender.transform.eulerAngles = result;
		Vector3 colliderPos = WJUtils.FindGameObjectByName(sender.gameObject, "ColliderPos").transform.position;
		Ray ray = Camera.main.ScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(colliderPos));

		// The razor paints a taller-than-wide stroke, and it finishes at 59 percent coverage.
		if (mBeardCanvas.DrawPoint(ray, Color.red, new Vector2(1.2f, 2.0f)))
		{
			Common.PlaySoundEffect("P005:004");
		}

		if (mBeardCanvas.IsFinishDraw(0.59f) && !mTrayContainer[(int)mCurState].mIsFinish)
		{
			mTrayContainer[(int)mCurState].mIsFinish = true;
			mFinishParticle.Play();
			Common.PlaySoundEffect("Particles:finish");
		}

		return false;
	}

	protected bool OnRazorTouchEnd(DragObject sender)
	{
		randomIdleController.isEnable = true;

		return false;
	}

	protected bool OnRazorGoback(DragObject sender)
	{
		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			sender.RemoveEventFocus();
			sender.GetComponent<Collider>().enabled = false;
			// Plays Show and waits 0.9 s instead of 0.5 s before advancing, and hides the mustache
			// object.
			mRole.SetAnimatorByParam("Show", true);
			Invoke("ChangeNextState", 0.9f);
			WJUtils.FindGameObjectByName(mRole.gameObject, "mustache").SetActive(false);
		}
		else
		{
			mTrayContainer[(int)mCurState].SetFingerTipEnable(true);
		}
		return false;
	}

	protected bool OnCleanserTouchBegin(DragObject sender)
	{
		mTrayContainer[(int)mCurState].SetFingerTipEnable(false);
		randomIdleController.isEnable = false;
		Transform parent = sender.transform.parent;
		// Snaps the cleanser to the finger: the touch point becomes a UI world point with z set to
		// 0, then a local position in the tool's parent.
		Vector3 pos = UICamera.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
		pos.z = 0f;
		pos = parent.worldToLocalMatrix.MultiplyPoint(pos);
		sender.transform.localPosition = pos;
		if (mFacialmaskIsSaved)
		{
			mFacialmaskCanvas.CanvasMaterial.SetTexture("_MainTex", mFacialmaskSaveTexture);
		}
		mFacialmaskCanvas.SetTargetTexture("Entities/Character/Texture/" + sender.name);
		mFacialmaskCanvas.ClearDrawRender();
		return false;
	}

	protected bool OnCleanserMoving(DragObject sender, Vector2 delta)
	{
		Vector3 pos = WJUtils.FindGameObjectByName(sender.gameObject, "ColliderPos").transform.position;
		Ray ray = Camera.main.ScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(pos));

		if (mFacialmaskCanvas.DrawPoint(ray, Color.red, Vector2.one * 1.0f))
		{
			Common.PlaySoundEffect("P005:005");
		}

		// The cleanser needs 68 percent coverage, the highest threshold of the face steps.
		if (mFacialmaskCanvas.IsFinishDraw(0.68f) && !mTrayContainer[(int)mCurState].mIsFinish)
		{
			mTrayContainer[(int)mCurState].mIsFinish = true;
			mFinishParticle.Play();
			Common.PlaySoundEffect("Particles:finish");
		}
		return false;
	}

	protected bool OnCleanserTouchEnd(DragObject sender)
	{
		randomIdleController.isEnable = true;
		mFacialmaskCanvas.SaveResultToTexture(ref mFacialmaskSaveTexture);
		mFacialmaskIsSaved = true;
		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			mTrayContainer[(int)mCurState].SetColliderEnable(false);
		}
		else
		{
			mTrayContainer[(int)mCurState].SetFingerTipEnable(true);
		}
		return false;
	}

	protected bool OnCleanserGoback(DragObject sender)
	{
		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			sender.RemoveEventFocus();
			sender.GetComponent<Collider>().enabled = false;
			Invoke("ChangeNextState", 0.5f);

			// Same hand-off as the beard: the cleanser result becomes the base and the clean
			// texture becomes the target for the rinse step.
			if (mFacialmaskIsSaved)
			{
				mFacialmaskCanvas.CanvasMaterial.SetTexture("_MainTex", mFacialmaskSaveTexture);
			}
			mFacialmaskCanvas.SetTargetTexture("Entities/Character/Texture/clean");
			mFacialmaskCanvas.Clear();
		}
		return false;
	}

	protected bool OnCleanserCleanTouchBegin(DragObject sender)
	{
		mTrayContainer[(int)mCurState].SetFingerTipEnable(false);
		randomIdleController.isEnable = false;
		ParticleSystem particle = WJUtils.FindGameObjectByName(sender.gameObject, "water").GetComponent<ParticleSystem>();
		particle.Play();
		Common.PlaySoundEffect("Particles:water");
		return false;
	}

	/// <summary>
	/// The rinse has no touch-begin texture setup; it draws toward the clean target set in
	/// OnCleanserGoback, with a 2.2 brush and a 50 percent threshold, and plays no sound per
	/// stroke.
	/// </summary>
	protected bool OnCleanserCleanMoving(DragObject sender, Vector2 delta)
	{
		Vector3 screenPos = sender.transform.position;
		screenPos = UICamera.mainCamera.WorldToScreenPoint(screenPos);
		Vector3 result = FaceToPoint(mReferFace, screenPos, new Vector2(-100, 100), new Vector2(-30, 30), new Vector2(0, 15), new Vector2(-45, 45));
		sender.transform.eulerAngles = result;
		Vector3 colliderPos = WJUtils.FindGameObjectByName(sender.gameObject, "ColliderPos").transform.position;
		Ray ray = Camera.main.ScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(colliderPos));
		mFacialmaskCanvas.DrawPoint(ray, Color.red, Vector2.one * 2.2f);

		if (mFacialmaskCanvas.IsFinishDraw(0.5f) && !mTrayContainer[(int)mCurState].mIsFinish)
		{
			mTrayContainer[(int)mCurState].mIsFinish = true;
			mFinishParticle.Play();
			Common.PlaySoundEffect("Particles:finish");
		}
		return false;
	}

	protected bool OnCleanserCleanTouchEnd(DragObject sender)
	{
		randomIdleController.isEnable = true;
		ParticleSystem particle = WJUtils.FindGameObjectByName(sender.gameObject, "water").GetComponent<ParticleSystem>();
		particle.Stop();
		Common.StopSoundEffect("Particles:water");
		return false;
	}

	protected bool OnCleanserCleanGoback(DragObject sender)
	{
		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			sender.RemoveEventFocus();
			sender.GetComponent<Collider>().enabled = false;
			mRole.SetAnimatorByParam("CloseEyes", false);
			Invoke("ChangeNextState", 0.5f);

			// Resets the face canvas to the clean resource texture and clears the saved flag, so
			// the mask step's first touch does not bring back the cleanser layer.
			mFacialmaskCanvas.CanvasMaterial.SetTexture("_MainTex", Resources.Load<Texture>("Entities/Character/Texture/clean"));
			mFacialmaskCanvas.SetTargetTexture("Entities/Character/Texture/clean");
			mFacialmaskCanvas.Clear();
			mFacialmaskIsSaved = false;
		}
		else
		{
			mTrayContainer[(int)mCurState].SetFingerTipEnable(true);
		}
		return false;
	}

	protected bool OnMaskTouchBegin(DragObject sender)
	{
		mTrayContainer[(int)mCurState].SetFingerTipEnable(false);
		randomIdleController.isEnable = false;
		if (mFacialmaskIsSaved)
		{
			mFacialmaskCanvas.CanvasMaterial.SetTexture("_MainTex", mFacialmaskSaveTexture);
		}
		mFacialmaskCanvas.SetTargetTexture("Entities/Character/Texture/" + sender.name);
		mFacialmaskCanvas.ClearDrawRender();
		return false;
	}

	protected bool OnMaskMoving(DragObject sender, Vector2 delta)
	{
		Vector3 pos = WJUtils.FindGameObjectByName(sender.gameObject, "ColliderPos").transform.position;
		Ray ray = Camera.main.ScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(pos));
		// The mask uses the largest brush, 3.0, and finishes at 40 percent.
		if (mFacialmaskCanvas.DrawPoint(ray, Color.red, Vector2.one * 3.0f))
		{
			Common.PlaySoundEffect("P005:005");
		}

		if (mFacialmaskCanvas.IsFinishDraw(0.4f) && !mTrayContainer[(int)mCurState].mIsFinish)
		{
			mTrayContainer[(int)mCurState].mIsFinish = true;
			mFinishParticle.Play();
			Common.PlaySoundEffect("Particles:finish");
		}
		return false;
	}

	protected bool OnMaskTouchEnd(DragObject sender)
	{
		randomIdleController.isEnable = true;
		// Instead of SaveResultToTexture, it bakes the canvas through the CanvasCleanEffectSave
		// shader, combining the main, target and draw textures into the save texture.
		Material material = new Material(Shader.Find("Custom/CanvasCleanEffectSave"));
		material.SetTexture("_MainTex", mFacialmaskCanvas.CanvasMaterial.GetTexture("_MainTex"));
		material.SetTexture("_TargetTex", mFacialmaskCanvas.CanvasMaterial.GetTexture("_TargetTex"));
		material.SetTexture("_DrawTex", mFacialmaskCanvas.CanvasMaterial.GetTexture("_DrawTex"));
		material.SetFloat("_BeginDraw", 1.0f);

		Texture tex = mFacialmaskCanvas.CanvasMaterial.GetTexture("_MainTex");
		// Keeps the active render target so it can be restored after the bake.
		RenderTexture saveRenderTex = RenderTexture.active;
		RenderTexture tempRenderTex = new RenderTexture(tex.width, tex.height, 0, RenderTextureFormat.Default);
		tempRenderTex.Create();
		RenderTexture.active = tempRenderTex;
		GL.PushMatrix();
		// Sets a pixel-space projection with the origin at the top left, so the full-size
		// rectangle covers the whole temporary texture.
		GL.LoadPixelMatrix(0, tempRenderTex.width, tempRenderTex.height, 0);
		Graphics.DrawTexture(new Rect(0, 0, tex.width, tex.height), tex, material);
		GL.PopMatrix();

		Texture2D saveTex = mFacialmaskSaveTexture;
		// ReadPixels reads from the active render texture, so it must run before
		// RenderTexture.active is restored. The rectangle fits because the save texture was sized
		// from the canvas main texture.
		saveTex.ReadPixels(new Rect(0, 0, tempRenderTex.width, tempRenderTex.height), 0, 0);
		saveTex.Apply();

		RenderTexture.active = saveRenderTex;
		// Releases and destroys the temporary render texture and the material made for this drag,
		// so nothing accumulates between drags.
		tempRenderTex.Release();
		Destroy(tempRenderTex);
		mFacialmaskIsSaved = true;
		Destroy(material);

		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			mTrayContainer[(int)mCurState].SetColliderEnable(false);
		}
		else
		{
			mTrayContainer[(int)mCurState].SetFingerTipEnable(true);
		}
		return false;
	}

	protected bool OnMaskGoback(DragObject sender)
	{
		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			sender.RemoveEventFocus();
			sender.GetComponent<Collider>().enabled = false;
			// Fades the mask material to transparent over 3 s and advances at 3.2 s, so the fade
			// ends before the trays swap.
			mFacialmaskCanvas.CanvasMaterial.DOFade(0f, 3.0f).SetEase(Ease.InCubic);
			Invoke("ChangeNextState", 3.2f);
		}
		return false;
	}

	protected bool OnPerfumeTouchBegin(DragObject sender)
	{
		mTrayContainer[(int)mCurState].SetFingerTipEnable(false);
		randomIdleController.isEnable = false;
		return false;
	}

	protected bool OnPerfumeMoving(DragObject sender, Vector2 delta)
	{
		Vector3 pos = WJUtils.FindGameObjectByName(sender.gameObject, "ColliderPos").transform.position;
		Ray ray = Camera.main.ScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(pos));
		bool isHit = false;
		// Raycasts only while the step is unfinished; after that every move counts as a miss and
		// stops the spray.
		if (!mTrayContainer[(int)mCurState].mIsFinish)
		{
			RaycastHit[] hitInfos = Physics.RaycastAll(ray);
			for (int i = 0; i < hitInfos.Length; i++)
			{
				if (hitInfos[i].collider.name == "PerfumeCollider")
				{
					isHit = true;
					WJUtils.FindGameObjectByName(sender.gameObject, "perfume").GetComponent<ParticleSystem>().Play();
					// Starts the spray sound only if it is not already playing, since this runs
					// every move frame.
					if (!Common.IsPlaySoundEffect("Particles:perfume"))
					{
						Common.PlaySoundEffect("Particles:perfume");
					}
					break;
				}
			}
		}
		if (!isHit)
		{
			WJUtils.FindGameObjectByName(sender.gameObject, "perfume").GetComponent<ParticleSystem>().Stop();
			Common.StopSoundEffect("Particles:perfume");
		}
		// The bottle is told it is spraying only while its ray hits PerfumeCollider on an
		// unfinished step.
		sender.GetComponent<P005Perfume>().SetPerfumeEnable(isHit);
		return false;
	}

	protected bool OnPerfumeTouchEnd(DragObject sender)
	{
		randomIdleController.isEnable = true;
		sender.GetComponent<P005Perfume>().SetPerfumeEnable(false);
		WJUtils.FindGameObjectByName(sender.gameObject, "perfume").GetComponent<ParticleSystem>().Stop();
		Common.StopSoundEffect("Particles:perfume");

		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			mTrayContainer[(int)mCurState].SetColliderEnable(false);
		}
		else
		{
			mTrayContainer[(int)mCurState].SetFingerTipEnable(true);
		}
		return false;
	}

	protected bool OnPerfumeGoback(DragObject sender)
	{
		if (mTrayContainer[(int)mCurState].mIsFinish)
		{
			sender.RemoveEventFocus();
			sender.GetComponent<Collider>().enabled = false;
			Invoke("ChangeNextState", 0.5f);
		}
		return false;
	}

	/// <summary>
	/// Raised by any of the three bottles. It marks whichever step is current when the bottle
	/// reports.
	/// </summary>
	protected void OnPerfumeFinish(P005Perfume perfume)
	{
		mTrayContainer[(int)mCurState].mIsFinish = true;
		mFinishParticle.Play();
		Common.PlaySoundEffect("Particles:finish");
	}

	protected bool OnSkinTouchBegin(DragObject sender)
	{
		mTrayContainer[(int)mCurState].SetFingerTipEnable(false);
		randomIdleController.isEnable = false;
		// Touching any skin item is enough to finish this step.
		mTrayContainer[(int)mCurState].mIsFinish = true;
		return false;
	}

	protected bool OnSkinMoving(DragObject sender, Vector2 delta)
	{
		return false;
	}

	protected bool OnSkinTouchEnd(DragObject sender)
	{
		randomIdleController.isEnable = true;
		// The item's object name must be an integer string, or int.Parse throws a FormatException.
		mRole.ChangeSkin(int.Parse(sender.gameObject.name));
		mColorParticle.Play();
		Common.PlaySoundEffect("Particles:color");

		// The heart flies only while the next button is still hidden.
		if (mTrayContainer[(int)mCurState].mIsFinish && !nextButton.activeSelf)
		{
			FlyHeart.CreateHeart(0.1f, delegate (float barValue)
			{
				// Checked again inside the callback because several touch ends can queue hearts
				// before the button appears. Only the first callback that sees a full bar shows
				// the button, grants one reward heart and opens the tip dialog.
				if (barValue >= 1f && !nextButton.activeSelf)
				{
					nextButton.SetActive(true);
					Common.ShowParticles("Particles/home/fangshe", nextButton, -1f, false).transform.localPosition = new Vector3(0f, 0f, 60f);
					Singleton<GameProgressData>.Instance.ChangeRewardHeart(1);
					HeartTipDialog.ShowDialog(this);
				}
			});
		}

		return false;
	}

	/// <summary>
	/// Only brings back the hint. The last step never calls ChangeNextState; it ends with the next
	/// button shown in OnSkinTouchEnd.
	/// </summary>
	protected bool OnSkinGoback(DragObject sender)
	{
		mTrayContainer[(int)mCurState].SetFingerTipEnable(true);

		return false;
	}
}
