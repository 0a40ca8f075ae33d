/*
 * Checks role behaviours on hand-built scenes: a dressed role turned by touch (P001Role), picked
 * and followed by the camera (TargetChange), walked by UserControlAI, which also saves and loads
 * outfits, plus KeepCoordinate pins and ChangeSpring ratios. Role builds the child layout the
 * components look up by name, and Walker registers and loads a scene, returning the walker through
 * a captured local.
 */
using System.IO;
using UnityEngine;
using Xunit;
using TORVILOR;

public class RoleTests : EngineTest
{
	// A dressed role as a scene holds it: its watch point, a 5-slot face renderer, an outfit part, its animator.
	static GameObject Role(GameObject parent, string name, float x = 0f)
	{
		GameObject role = Child(parent, name, x);
		Child(role, "CameraWatch", 0f, 1.5f);
		// Only slots 0 and 4 get materials; GetEyelashMaterial is expected to return slot 4.
		Child(role, "Eyelash").AddComponent<MeshRenderer>().materials = new Material[5] { new Material((Shader)null), null, null, null, new Material((Shader)null) };
		GameObject dress = Child(role, "Dress");
		Child(dress, "Red");
		Child(dress, "Blue").SetActive(false);
		role.AddComponent<Animator>();
		role.AddComponent<CustomAnimator>();
		P001Role.Replace(role);
		return role;
	}

	static UserControlAI Walker(Vector3? target)
	{
		UserControlAI ai = null;
		EngineHost.RegisterScene("Walk", () =>
		{
			ai = Child(null, "Walker", 5f).AddComponent<UserControlAI>();
			ai.agent = ai.GetComponent<NavMeshAgent>();
			ai.rolePairs = new[] { Role(ai.gameObject, "Role1") };
			if (target.HasValue)
				ai.target = Child(null, "Target", target.Value.x, target.Value.y, target.Value.z).transform;
		});
		Load("Walk");
		return ai;
	}

	[Fact]
	public void RoleTurnsByClampedDragStepsAndResetLooksBack()
	{
		GameObject role = null;
		EngineHost.RegisterScene("Role", () =>
		{
			GameObject cam = Child(null, "Main Camera", 0f, 1.5f, -5f);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<UICamera>();
			role = Role(null, "Role1");
		});
		Load("Role");
		Vector2 p = Camera.main.WorldToScreenPoint(new Vector3(0f, 1.5f, 0f));
		// After a drag of 200 then 220 px to the right the role has turned to 340 degrees, that is
		// -20, without moving.
		UICamera.HostTouchDown(p);
		UICamera.HostTouchMove(p + new Vector2(200f, 0f));
		UICamera.HostTouchMove(p + new Vector2(220f, 0f));
		UICamera.HostTouchUp(p + new Vector2(220f, 0f));
		Run(0.3f);
		Assert.Equal(340f, role.transform.localRotation.eulerAngles.y, 1);
		Assert.Equal(Vector3.zero, role.transform.position);
		P001Role ctrl = role.GetComponent<P001Role>();
		// The dot check accepts q or -q, both of which are the identity rotation.
		ctrl.ResetLookAt();
		Run(0.7f);
		Assert.True(Mathf.Abs(Quaternion.Dot(role.transform.localRotation, Quaternion.identity)) > 0.9999f);
		Assert.Same(GameObject.Find("Eyelash").GetComponent<Renderer>().materials[4], ctrl.GetEyelashMaterial());
	}

	[Fact]
	public void SelectedRoleIsActivatedAndCameraFollowsItsWatchOrTheMidpointWithThePrince()
	{
		// Role2 is the stored choice, so Role1 is deactivated and Role2 becomes tc.role in both
		// camera modes.
		PlayerPrefs.SetString("SelectRoleKey", "Role2");
		foreach (bool mid in new[] { false, true })
		{
			TargetChange tc = null;
			EngineHost.RegisterScene("Stage", () =>
			{
				tc = new GameObject("Stage").AddComponent<TargetChange>();
				tc.midMode = mid;
				tc.rolePairs = new[] { Role(tc.gameObject, "Role1", -2f), Role(tc.gameObject, "Role2", 2f) };
				tc.rolePairs[1].transform.rotation = Quaternion.Euler(0f, 30f, 0f);
				tc.prince = Child(null, "Prince", 0f, 0f, 4f);
				Child(tc.prince, "PrinceWatch", 0f, 2f);
				Child(tc.gameObject, "Camera", 0f, 2f, -6f).AddComponent<AnimationCamera>();
			});
			Load("Stage");
			Assert.False(tc.rolePairs[0].activeSelf);
			Assert.Same(tc.rolePairs[1], tc.role);
			GameObject watch = tc.role.transform.Find("CameraWatch").gameObject;
			if (!mid)
			{
				Assert.Same(watch, tc.followCamera.Target);
				continue;
			}
			// Role2's watch is at (2, 1.5, 0) and the prince's at (0, 2, 6), so the midpoint
			// target is (1, 1.75, 3).
			tc.prince.transform.position = new Vector3(0f, 0f, 6f);
			Run(0.05f);
			Transform m = tc.followCamera.Target.transform;
			Assert.True(Vector3.Distance(new Vector3(1f, 1.75f, 3f), m.position) < 0.01f);
			Assert.Equal(120f, m.eulerAngles.y, 1);
		}
	}

	[Fact]
	public void AgentWalksToTargetStopsWithinStoppingDistanceAndCallsBackOnce()
	{
		Vector3 target = new Vector3(0.4f, 0f, 0.3f);
		UserControlAI ai = Walker(target);
		int calls = 0;
		ai.walkCall = () => calls++;
		Animator anim = ai.GetComponentInChildren<Animator>();
		// Speed is 1 once a target is set and 0 after stopping 1.3..1.5 units short; walkCall
		// fires once per arrival and again only for a new target.
		Assert.Equal(1f, anim.GetFloat("Speed"));
		Run(3f);
		Vector3 stop = ai.transform.position;
		Assert.InRange(Vector3.Distance(target, stop), 1.3f, 1.5f);
		Assert.Equal(0f, anim.GetFloat("Speed"));
		Run(1f);
		Assert.Equal(1, calls);
		Assert.Equal(stop, ai.transform.position);
		ai.target = Child(null, "Next", 5f).transform;
		Run(3f);
		Assert.Equal(2, calls);
	}

	[Fact]
	public void OutfitFileUnderPersistentPathRoundTripsAndWriteErrorsAreRethrown()
	{
		UserControlAI ai = Walker(null);
		GameObject red = GameObject.Find("Red"), blue = red.transform.parent.Find("Blue").gameObject;
		// Paths are relative to PersistentDataPath; the file records the active outfit part as
		// Dress=Red.
		ai.SaveDress("dress/one");
		Assert.Contains("Dress=Red", File.ReadAllText(EngineHost.PersistentDataPath + "/dress/one"));
		red.SetActive(false);
		blue.SetActive(true);
		ai.LoadDress("dress/one");
		Assert.True(red.activeSelf && !blue.activeSelf);
		// An unknown file leaves the current outfit unchanged.
		ai.LoadDress("none");
		Assert.True(red.activeSelf);
		// After the first save, dress is a directory, so writing to it fails; the error is logged
		// as Save Error and rethrown.
		Assert.ThrowsAny<System.Exception>(() => ai.SaveDress("dress"));
		Assert.Contains(EngineHost.Log, l => l.Contains("Save Error"));
	}

	[Fact]
	public void KeepCoordinatePinsOneAxisAndChangeSpringSetsEveryRatio()
	{
		GameObject self = null, other = null;
		EngineHost.RegisterScene("Pins", () =>
		{
			self = Child(null, "Self", 1f, 2f, 3f);
			self.AddComponent<KeepCoordinate>();
			other = Child(null, "Other", 1f, 2f, 3f);
			KeepCoordinate k = Child(null, "Keeper").AddComponent<KeepCoordinate>();
			k.target = other;
			k.axis = KeepCoordinate.Axis.ZAXIS;
			self.AddComponent<ChangeSpring>().destDynamic = 0.5f;
			Child(self, "Bone").AddComponent<SpringSkeleton>();
		});
		Load("Pins");
		// Both objects move to (5, 7, 9); a step later Self, with a default KeepCoordinate, keeps
		// its y of 2, and Other, pinned by Keeper on ZAXIS, keeps its z of 3.
		self.transform.position = other.transform.position = new Vector3(5f, 7f, 9f);
		// Late is added after load, yet its DynamicRatio must also be 0.5.
		Child(self, "Late").AddComponent<SpringSkeleton>();
		Run(0.05f);
		Assert.Equal(new Vector3(5f, 2f, 9f), self.transform.position);
		Assert.Equal(new Vector3(5f, 7f, 3f), other.transform.position);
		Assert.All(self.GetComponentsInChildren<SpringSkeleton>(), s => Assert.Equal(0.5f, s.DynamicRatio));
	}
}
