/*
 * Builds the P005 spa scene from plain GameObjects and drives it with simulated touches. The scene
 * has UI trays holding draggable tools and a 3D prince whose hair, beard and face parts carry mesh
 * colliders. The constructor registers the scene builder and two prefabs, so Load("P005") builds
 * this world. Use presses a tray tool through the UI camera, then moves the finger over world
 * points seen through Camera.main, stepping the engine one 30 fps frame at a time; Grid yields
 * those point paths. The tests check the step order, heart reward, lock panel, face-turning math,
 * paint coverage and perfume timing, reading private state through Field.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using S = P005Scene.E_P005State;

public class SpaTests : EngineTest
{
	// A quad in the xy plane whose UVs run from 0 to uv.
	static Mesh Quad(float x0, float y0, float x1, float y1, float uv = 1f)
	{
		Mesh m = new Mesh();
		m.vertices = new[] { new Vector3(x0, y0, 0), new Vector3(x1, y0, 0), new Vector3(x1, y1, 0), new Vector3(x0, y1, 0) };
		// UV corners follow the vertex corners, so a hit a fraction f across the quad lands at UV
		// f times uv on each axis.
		m.uv = new[] { new Vector2(0, 0), new Vector2(uv, 0), new Vector2(uv, uv), new Vector2(0, uv) };
		m.triangles = new[] { 0, 2, 1, 0, 3, 2 };
		return m;
	}

	static GameObject Tool(GameObject tray, string name, float y, string particle = null)
	{
		GameObject t = Child(tray, name, 0, y);
		Pad(t, 60);
		t.AddComponent<DragObject>();
		Child(t, "ColliderPos");
		// The particle child is a ParticleSystem named by the part after the slash, such as
		// "water" for the shower.
		if (particle != null) Child(t, particle).AddComponent<ParticleSystem>();
		return t;
	}

	static void Part(GameObject prince, string name, float z, Mesh mesh)
	{
		GameObject g = Child(prince, name, 0, 0, z);
		g.SetActive(false);
		g.AddComponent<MeshRenderer>().material = new Material(Shader.Find("skin"));
		g.AddComponent<MeshCollider>().sharedMesh = mesh;
	}

	// The P005 scene as the engine loads it: UI trays with their tools, the 3D prince with his part colliders.
	static void BuildP005()
	{
		GameObject ui = Child(null, "UI Root", 10000);
		UiCamera(ui, "UICam", -100);
		Pad(Child(ui, "Btn_Next", 400, 300), 80);
		Child(ui, "SceneLockPanel").SetActive(false);
		Child(ui, "HeartBar", -400, 300).AddComponent<UISprite>();
		// Trays 0 to 7 get one tool each, split on '/' into tool name and optional particle name;
		// the shampoo in tray 0 also gets a SkeletonAnimation.
		string[] tools = { "shampoo", "shower/water", "dryer/blower", "lather", "razor", "cleanser", "sponge/water", "mask_01" };
		for (int i = 0; i < 10; i++)
		{
			GameObject tray = Child(ui, "TrayContainer_" + i, -400);
			tray.AddComponent<TrayContainer>();
			Child(tray, "FingerTip");
			if (i < 8)
			{
				string[] t = tools[i].Split('/');
				GameObject tool = Tool(tray, t[0], 0, t.Length > 1 ? t[1] : null);
				if (i == 0) tool.AddComponent<SkeletonAnimation>();
			}
			// The i >= 8 test means this loop runs only for trays 8 and 9, which get three tools
			// each at y -100, 0 and 100: perfumes Perfume_1 to Perfume_3 in tray 8, and tools
			// named "0", "1" and "2" in tray 9.
			for (int k = 0; k < 3 && i >= 8; k++)
			{
				if (i == 8) Tool(tray, "Perfume_" + (k + 1), (k - 1) * 100, "perfume").AddComponent<P005Perfume>();
				else Tool(tray, "" + k, (k - 1) * 100);
			}
		}
		GameObject art = Child(null, "Art");
		GameObject c3 = Child(art, "Camera", 0, 0, -10);
		c3.tag = "MainCamera";
		c3.AddComponent<Camera>();
		GameObject pc = Child(art, "ParticleContainer");
		Child(pc, "color").AddComponent<ParticleSystem>();
		Child(pc, "finish").AddComponent<ParticleSystem>();
		Child(art, "BackGround").AddComponent<NGUIEventDelegate>();
		GameObject ev = Child(art, "EventTriggerContainer");
		Child(ev, "HairWaterCollider", 50, 50, 50).AddComponent<SphereCollider>().radius = 0.3f;
		Child(ev, "PerfumeCollider", 3).AddComponent<BoxCollider>().size = Vector3.one;
		Child(art, "BubbleRoot");
		foreach (string n in new[] { "ReferHairWater", "ReferHairDry", "ReferMustache", "ReferFace" }) Child(art, n);
		GameObject prince = Child(art, "prince");
		prince.AddComponent<Animator>();
		Child(prince, "pajamas").SetActive(false);
		Child(prince, "coat_01");
		Child(prince, "hair_01").AddComponent<MeshRenderer>().material = new Material(Shader.Find("hair"));
		// The hair collider spans x -2..2 and y 1..3, so the hair grid in the first test
		// (-1.9..1.9, 1.1..2.9) stays inside it.
		Child(prince, "hair_Collider").AddComponent<MeshCollider>().sharedMesh = Quad(-2, 1, 2, 3);
		// The mustache quad sits 0.1 nearer the camera than the mask quad it overlaps, so rays
		// from the camera reach it first; both parts start inactive.
		Part(prince, "mustache", -0.1f, Quad(-1, -1, 1, -0.5f));
		Part(prince, "mask", 0, Quad(-2, -2, 2, 1));
		Child(prince, "skin").AddComponent<MeshRenderer>().material = new Material(Shader.Find("skin"));
		GameObject pb = Child(null, "PBase");
		pb.AddComponent<P005Scene>();
		pb.AddComponent<RandomIdleController>();
	}

	public SpaTests()
	{
		EngineHost.RegisterPrefab("Entities/Items/Prefab/cream_02", g => g.AddComponent<SphereCollider>().radius = 0.1f);
		EngineHost.RegisterPrefab("Particles/home/fangshe", g => g.AddComponent<ParticleSystem>());
		EngineHost.RegisterScene("P005", BuildP005);
	}

	static GameObject UI(string name) => WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), name);

	/// <summary>
	/// Reads the private mCurState of the loaded scene as the aliased state enum.
	/// </summary>
	static S State() => (S)Field(typeof(P005Scene), "mCurState").GetValue(Object.FindObjectOfType<P005Scene>());

	// Presses a tray tool on the UI camera, moves the finger over the given points of the 3D scene, holds, releases.
	static void Use(string tool, IEnumerable<Vector3> world, float hold = 0)
	{
		// The press uses the UI camera, but the moves use Camera.main, so the finger carries the
		// tool out of its tray into the 3D scene.
		UICamera.HostTouchDown(UICamera.mainCamera.WorldToScreenPoint(UI(tool).transform.position));
		EngineHost.Step(1 / 30f);
		foreach (Vector3 w in world)
		{
			UICamera.HostTouchMove(Camera.main.WorldToScreenPoint(w));
			EngineHost.Step(1 / 30f);
		}
		// After holding, the touch is released where the last move left it.
		Run(hold);
		UICamera.HostTouchUp(UICamera.currentTouch.pos);
		EngineHost.Step(1 / 30f);
	}

	static IEnumerable<Vector3> Grid(float x0, float y0, float x1, float y1, float step, float z = -0.5f)
	{
		// The 1e-4 slack keeps the last row and column despite float drift. For example, Grid(-1,
		// -1, 1, -0.5, 0.1) yields 21 x values by 6 rows, 126 points, all at z -0.5, in front of
		// the parts.
		for (float y = y0; y <= y1 + 1e-4f; y += step)
			for (float x = x0; x <= x1 + 1e-4f; x += step) yield return new Vector3(x, y, z);
	}

	[Fact]
	public void SpaPlaysTheTenStepsInOrderThenShowsNextAndRewardsOneHeartOnce()
	{
		Load("P005", 2f);
		Assert.True(UI("TrayContainer_0").transform.Find("FingerTip").gameObject.activeSelf);
		IEnumerable<Vector3> hair = Grid(-1.9f, 1.1f, 1.9f, 2.9f, 0.3f), beard = Grid(-1, -1, 1, -0.5f, 0.1f), face = Grid(-2, -2, 2, 1, 0.3f);
		Vector3[] perfume = { new Vector3(3, 0, -0.6f), new Vector3(3.1f, 0, -0.6f) };
		// Entry i must match state (S)i. The dryer is held 5.5 s at one hair point, the perfume
		// 2.5 s, past the two seconds the perfume test requires, and tray 9's tool "1" is only
		// tapped.
		var steps = new (string tool, IEnumerable<Vector3> path, float hold)[] {
			("shampoo", hair, 0), ("shower", hair, 0), ("dryer", new[] { new Vector3(0, 2, -0.5f) }, 5.5f), ("lather", beard, 0), ("razor", beard, 0),
			("cleanser", face, 0), ("sponge", face, 0), ("mask_01", face, 0), ("Perfume_2", perfume, 2.5f), ("1", new Vector3[0], 0) };
		for (int i = 0; i < steps.Length; i++)
		{
			Assert.Equal((S)i, State());
			Use(steps[i].tool, steps[i].path, steps[i].hold);
			if (i == 0) Assert.True(GameObject.Find("BubbleRoot").transform.childCount >= 45);
			// The mask step gets 5 s to settle instead of 2.
			Run(i == 7 ? 5f : 2f);
			// One step fills a tenth of the heart bar, so all ten reach 1.0 below.
			if (i == 0) Assert.Equal(0.1f, UI("HeartBar").GetComponent<UISprite>().fillAmount, 3);
		}
		Assert.Equal(S.Skin, State());
		Assert.Equal(0f, GameObject.Find("mask").GetComponent<Renderer>().material.color.a, 3);
		Assert.Equal(1, GameObject.Find("prince").GetComponent<P005Role>().SkinIndex);
		Assert.Equal(1f, UI("HeartBar").GetComponent<UISprite>().fillAmount, 3);
		Assert.True(UI("Btn_Next").activeSelf);
		Assert.True(UI("HeartTipDialog").activeSelf);
		Assert.Equal(1, GameProgressData.Instance.GetRewardHeart());
		// A second tray-9 tap changes the skin again, but the reward count stays at 1.
		Use("2", new Vector3[0]);
		Run(2f);
		Assert.Equal(2, GameObject.Find("prince").GetComponent<P005Role>().SkinIndex);
		Assert.Equal(1, GameProgressData.Instance.GetRewardHeart());
	}

	[Fact]
	public void LockPanelPopsOneSecondAfterLoadingOnlyWhenSpaIsNeitherBoughtNorVideoUnlocked()
	{
		Load("P005", 0.5f);
		Assert.False(UI("SceneLockPanel").activeSelf);
		// Loading ran 0.5 s, so the panel appears between 0.5 s and 1.2 s.
		Run(0.7f);
		Assert.True(UI("SceneLockPanel").activeSelf);

		WJUtils.SetInAppPurchased(StoreTemplate.Tem(new object[] { "Spa" }).IapId, true);
		Load("P005", 2f);
		Assert.False(UI("SceneLockPanel").activeSelf);

		// HostReset drops the purchase, so only the closed reward video for P005 keeps the panel
		// hidden.
		WJUtils.HostReset();
		WJUtils.HostCloseRewardVideo("P005", 1);
		Load("P005", 2f);
		Assert.False(UI("SceneLockPanel").activeSelf);
	}

	[Fact]
	public void FaceToPointSpreadsTheClampedScreenOffsetOverTheRotationZones()
	{
		// Made without a constructor or engine lifecycle, so FaceToPoint is called as a plain
		// function on its arguments.
		P005Scene scene = (P005Scene)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(P005Scene));
		System.Reflection.MethodInfo face = typeof(P005Scene).GetMethod("FaceToPoint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		// The second point is the first plus (dx, dy); the four Vector2 ranges follow.
		Vector3 F(float dx, float dy) => (Vector3)face.Invoke(scene, new object[] { new Vector3(500, 400, 0), new Vector3(500 + dx, 400 + dy, 0),
			new Vector2(-100, 100), new Vector2(-30, 30), new Vector2(0, 15), new Vector2(-45, 45) });
		Assert.Equal(new Vector3(11.25f, 22.5f, 0), F(-50, 15));
		Assert.Equal(new Vector3(0, -45, 0), F(500, -100));
		Assert.Equal(new Vector3(15, 45, 0), F(-500, 100));
	}

	[Fact]
	public void CanvasPaintsAtTheHitTextureCoordinateAndMeasuresTheShareOfTheMeshUVArea()
	{
		// The quad's UVs cover only the lower left quarter of the texture; the share is counted over that quarter.
		GameObject part = new GameObject("mask");
		part.AddComponent<MeshRenderer>().material = new Material(Shader.Find("skin"));
		part.AddComponent<MeshCollider>().sharedMesh = Quad(0, 0, 4, 4, 0.5f);
		XMCanvas canvas = part.AddComponent<XMCanvas>();
		canvas.SetDefaultCanvasMaterial();
		Ray At(float x, float y) => new Ray(new Vector3(x, y, -5), Vector3.forward);
		// The ray at (6, 6) passes outside the 4 by 4 quad, so nothing is painted.
		Assert.False(canvas.DrawPoint(At(6, 6), Color.red, Vector2.one));
		// The hit at (1, 1) is a quarter of the way across, at UV (0.125, 0.125).
		Assert.True(canvas.DrawPoint(At(1, 1), Color.red, Vector2.one));
		Texture2D draw = (Texture2D)canvas.CanvasMaterial.GetTexture("_DrawTex");
		// Only the pixel near the hit is painted; pixels further along either axis stay clear.
		Assert.True(draw.GetPixel(8, 8).a > 0 && draw.GetPixel(24, 8).a == 0 && draw.GetPixel(8, 24).a == 0);
		// A single dab covers more than 5% of the quarter but not 10%.
		Assert.True(canvas.IsFinishDraw(0.05f));
		Assert.False(canvas.IsFinishDraw(0.1f));
		// A 10 by 10 grid of dabs spread over the quad covers all of it.
		foreach (Vector3 p in Grid(0.2f, 0.2f, 3.8f, 3.8f, 0.4f)) canvas.DrawPoint(At(p.x, p.y), Color.red, Vector2.one);
		Assert.True(canvas.IsFinishDraw(1f));
		canvas.ClearDrawRender();
		// Clearing the drawn texture leaves the measured share at full; only Clear resets it.
		Assert.True(draw.GetPixel(8, 8).a == 0 && canvas.IsFinishDraw(1f));
		canvas.Clear();
		Assert.False(canvas.IsFinishDraw(0.05f));
	}

	[Fact]
	public void PerfumeFinishesOnceAfterTwoSecondsOfSprayingAddedUpOverTouches()
	{
		P005Perfume perfume = new GameObject("Perfume_1").AddComponent<P005Perfume>();
		int finished = 0;
		perfume.OnPerfumeFinish += p => finished++;
		perfume.SetPerfumeEnable(true);
		// The 1.2 s of spraying is kept through the pause, and 1 s more brings the total to 2.2 s,
		// past two seconds.
		Run(1.2f);
		perfume.SetPerfumeEnable(false);
		Run(3f);
		Assert.Equal(0, finished);
		perfume.SetPerfumeEnable(true);
		Run(1f);
		Assert.Equal(1, finished);
		// Further spraying raises no second finish event.
		Run(3f);
		Assert.Equal(1, finished);
	}
}
