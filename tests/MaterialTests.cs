/*
 * Builds small scenes of mesh renderers and checks two material swappers. ShaderEffect puts its
 * rim material on child renderers and animates the rim and inside floats. MaterialReplace and
 * MatirialReplaceTarget toggle renderers between their own materials and listed replacements. The
 * scene lambdas assign captured locals, which give each test its handles after Load.
 */
using UnityEngine;
using Xunit;

public class MaterialTests : EngineTest
{
	static Material Mat(string name)
	{
		return new Material(Shader.Find(name));
	}

	static Renderer Mesh(GameObject parent, string name, params Material[] mats)
	{
		Renderer r = Child(parent, name).AddComponent<MeshRenderer>();
		r.materials = mats;
		return r;
	}

	[Fact]
	public void ShaderEffectGivesChildRenderersTheRimMaterialDrivesItByCurveAndFades()
	{
		ShaderEffect fx = null;
		Material a = Mat("A"), b = Mat("B"), rim = Mat("Rim");
		rim.SetFloat("_Rim", 0f);
		rim.SetFloat("_Inside", 0.7f);
		EngineHost.RegisterScene("Glow", () =>
		{
			GameObject root = new GameObject("Glow");
			Mesh(root, "Body", a, b);
			// Skip is in notReplaceList, so it keeps material a while both of Body's slots become
			// rim.
			GameObject skip = Mesh(root, "Skip", a).gameObject;
			fx = root.AddComponent<ShaderEffect>();
			fx.targetMaterial = rim;
			fx.notReplaceList.List.Add(skip);
			fx.rimCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(100f, 100f));
			fx.insideCurve = new AnimationCurve();
			fx.RimEffect = true;
		});
		Load("Glow");
		Assert.Equal(new[] { rim, rim }, GameObject.Find("Body").GetComponent<Renderer>().materials);
		Assert.Equal(new[] { a }, GameObject.Find("Skip").GetComponent<Renderer>().materials);
		Assert.Equal(Time.fixedTime, rim.GetFloat("_Rim"), 3);
		Assert.Equal(0.7f, rim.GetFloat("_Inside"));

		fx.timeEffect = false;
		// RegulateRim(true) ramps _Rim from 0.5..0.7 at 0.5 s up to a held 1.2 with _Inside at 1,
		// and a repeat call then leaves no Action component; RegulateRim(false) ramps it back to
		// 0.
		fx.RegulateRim(true);
		Run(0.5f);
		Assert.InRange(rim.GetFloat("_Rim"), 0.5f, 0.7f);
		Run(0.6f);
		fx.RegulateRim(true);
		Assert.Empty(fx.GetComponents<Action>());
		Assert.Equal(1.2f, rim.GetFloat("_Rim"));
		Assert.Equal(1f, rim.GetFloat("_Inside"));
		fx.RegulateRim(false);
		Run(1.1f);
		Assert.Equal(0f, rim.GetFloat("_Rim"));
	}

	[Fact]
	public void ReplaceMaterialTogglesOneEntryAndReplaceAllTogglesEveryEntry()
	{
		MaterialReplace mr = null;
		MatirialReplaceTarget target = null;
		Material a = Mat("A"), b = Mat("B"), c = Mat("C"), d = Mat("D"), x = Mat("X"), y = Mat("Y");
		Renderer r0 = null, r1 = null, r2 = null, body = null;
		EngineHost.RegisterScene("Swap", () =>
		{
			mr = new GameObject("Swap").AddComponent<MaterialReplace>();
			r0 = Mesh(mr.gameObject, "R0", a, b);
			r1 = Mesh(mr.gameObject, "R1", c);
			r2 = Mesh(mr.gameObject, "R2", d);
			mr.replacementList.List.Add(new MaterialReplace.Replacement { render = r0, replaceMaterial = new[] { x } });
			mr.replacementList.List.Add(new MaterialReplace.Replacement { render = r1, replaceMaterial = new[] { y, y } });
			target = new GameObject("Target").AddComponent<MatirialReplaceTarget>();
			target.targetMaterial = y;
			body = Mesh(target.gameObject, "Body", a, b);
			target.replacementList.List.Add(new MaterialReplace.Replacement { render = r2, replaceMaterial = new[] { x } });
		});
		Load("Swap");
		// ReplaceMaterial(i) toggles entry i: r0's first slot goes a to x and back while slot b
		// and r1 stay; index 2 is past the two entries and only logs Out of list.
		mr.ReplaceMaterial(0);
		Assert.Equal(new[] { x, b }, r0.materials);
		Assert.Equal(new[] { c }, r1.materials);
		mr.ReplaceMaterial(0);
		Assert.Equal(new[] { a, b }, r0.materials);
		mr.ReplaceMaterial(2);
		Assert.Contains(EngineHost.Log, l => l.Contains("Out of list"));
		// ReplaceAllMaterial toggles every entry; r1 has one slot, so it takes only one y.
		mr.ReplaceAllMaterial();
		Assert.Equal(new[] { x, b }, r0.materials);
		Assert.Equal(new[] { y }, r1.materials);
		mr.ReplaceAllMaterial();
		Assert.Equal(new[] { a, b }, r0.materials);
		Assert.Equal(new[] { c }, r1.materials);

		// The target variant also puts targetMaterial on its own child renderers, so Body becomes
		// y, y while r2 takes x from its list.
		target.ReplaceAllMaterial();
		Assert.Equal(new[] { x }, r2.materials);
		Assert.Equal(new[] { y, y }, body.materials);
	}
}
