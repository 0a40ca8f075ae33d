using UnityEngine;

/// <summary>
/// Paint-on-mesh canvas: strokes hit this object's MeshCollider and mark a draw mask at the hit's texture
/// coordinate; the canvas shader shows _TargetTex where _DrawTex is painted and _MainTex elsewhere.
/// </summary>
public class XMCanvas : MonoBehaviour
{
	// Draw mask resolution, and brush radius (UV units) for a brush size of 1.
	const int kMaskSize = 64;
	const float kBrushRadius = 0.08f;

	public Material CanvasMaterial { get; private set; }

	private Texture2D mDrawTex;
	// Cells painted since the last Clear (kept across ClearDrawRender, so strokes of several touches add up),
	// and the cells the mesh's UVs cover (the share is counted over these).
	private bool[] mCovered = new bool[kMaskSize * kMaskSize];
	private bool[] mArea;
	private Mesh mAreaMesh;
	private int mCoveredCount;
	private int mAreaCount;

	public void SetDefaultCanvasMaterial()
	{
		Renderer render = GetComponent<Renderer>();
		Material source = render != null ? render.sharedMaterial : null;
		Texture main = source != null ? source.GetTexture("_MainTex") : null;
		if (main == null)
		{
			main = new Texture2D(kMaskSize, kMaskSize);
		}
		CanvasMaterial = new Material(Shader.Find("Custom/CanvasCleanEffect"));
		if (source != null)
		{
			CanvasMaterial.CopyPropertiesFromMaterial(source);
		}
		mDrawTex = new Texture2D(kMaskSize, kMaskSize);
		CanvasMaterial.SetTexture("_MainTex", main);
		CanvasMaterial.SetTexture("_TargetTex", main);
		CanvasMaterial.SetTexture("_DrawTex", mDrawTex);
		Clear();
		if (render != null)
		{
			render.material = CanvasMaterial;
		}
	}

	public void SetTargetTexture(string path)
	{
		CanvasMaterial.SetTexture("_TargetTex", Resources.Load<Texture>(path));
	}

	// Paints an ellipse of size * kBrushRadius (UV) where the ray meets this object's mesh; true if it did.
	public bool DrawPoint(Ray ray, Color color, Vector2 size)
	{
		MeshCollider collider = GetComponent<MeshCollider>();
		RaycastHit hit;
		if (collider == null || !collider.enabled || !gameObject.activeInHierarchy || !collider.Raycast(ray, out hit, float.PositiveInfinity))
		{
			return false;
		}
		ComputeArea();
		Vector2 uv = hit.textureCoord;
		float rx = Mathf.Max(size.x * kBrushRadius, 0.5f / kMaskSize);
		float ry = Mathf.Max(size.y * kBrushRadius, 0.5f / kMaskSize);
		for (int y = 0; y < kMaskSize; y++)
		{
			float dy = ((y + 0.5f) / kMaskSize - uv.y) / ry;
			if (dy * dy > 1f) continue;
			for (int x = 0; x < kMaskSize; x++)
			{
				float dx = ((x + 0.5f) / kMaskSize - uv.x) / rx;
				if (dx * dx + dy * dy > 1f) continue;
				mDrawTex.SetPixel(x, y, color);
				int i = y * kMaskSize + x;
				if (!mCovered[i])
				{
					mCovered[i] = true;
					if (mArea[i]) mCoveredCount++;
				}
			}
		}
		mDrawTex.Apply();
		return true;
	}

	// True once the painted share of the mesh's UV area reaches ratio.
	public bool IsFinishDraw(float ratio)
	{
		ComputeArea();
		return mAreaCount > 0 && mCoveredCount >= ratio * mAreaCount;
	}

	// Bakes what is shown (target where painted, main elsewhere) into texture.
	public void SaveResultToTexture(ref Texture2D texture)
	{
		Texture2D main = CanvasMaterial.GetTexture("_MainTex") as Texture2D;
		Texture2D target = CanvasMaterial.GetTexture("_TargetTex") as Texture2D;
		if (texture == null)
		{
			texture = new Texture2D(main != null ? main.width : kMaskSize, main != null ? main.height : kMaskSize);
		}
		int w = texture.width, h = texture.height;
		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; x++)
			{
				float u = (x + 0.5f) / w, v = (y + 0.5f) / h;
				Texture2D from = mDrawTex.GetPixel((int)(u * kMaskSize), (int)(v * kMaskSize)).a > 0f ? target : main;
				if (from != null)
				{
					texture.SetPixel(x, y, from.GetPixelBilinear(u, v));
				}
			}
		}
		texture.Apply();
	}

	// Clears the strokes on show; the painted share is kept.
	public void ClearDrawRender()
	{
		for (int y = 0; y < kMaskSize; y++)
		{
			for (int x = 0; x < kMaskSize; x++)
			{
				mDrawTex.SetPixel(x, y, Color.clear);
			}
		}
		mDrawTex.Apply();
	}

	// Clears the strokes and the painted share; the mesh area is measured again.
	public void Clear()
	{
		ClearDrawRender();
		mCovered = new bool[kMaskSize * kMaskSize];
		mCoveredCount = 0;
		mArea = null;
	}

	// Marks the mask cells inside the mesh's UV triangles (all cells if the mesh has no UVs); again when the mesh changes.
	private void ComputeArea()
	{
		MeshCollider collider = GetComponent<MeshCollider>();
		Mesh mesh = collider != null ? collider.sharedMesh : null;
		if (mArea != null && mesh == mAreaMesh) return;
		mAreaMesh = mesh;
		mArea = new bool[kMaskSize * kMaskSize];
		bool hasUV = mesh != null && mesh.uv.Length == mesh.vertices.Length && mesh.triangles.Length >= 3;
		mAreaCount = mCoveredCount = 0;
		for (int y = 0; y < kMaskSize; y++)
		{
			for (int x = 0; x < kMaskSize; x++)
			{
				Vector2 p = new Vector2((x + 0.5f) / kMaskSize, (y + 0.5f) / kMaskSize);
				bool inside = !hasUV;
				for (int t = 0; hasUV && !inside && t + 2 < mesh.triangles.Length; t += 3)
				{
					inside = InTriangle(p, mesh.uv[mesh.triangles[t]], mesh.uv[mesh.triangles[t + 1]], mesh.uv[mesh.triangles[t + 2]]);
				}
				int i = y * kMaskSize + x;
				mArea[i] = inside;
				if (inside)
				{
					mAreaCount++;
					if (mCovered[i]) mCoveredCount++;
				}
			}
		}
	}

	private static bool InTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
	{
		float d1 = (p.x - b.x) * (a.y - b.y) - (a.x - b.x) * (p.y - b.y);
		float d2 = (p.x - c.x) * (b.y - c.y) - (b.x - c.x) * (p.y - c.y);
		float d3 = (p.x - a.x) * (c.y - a.y) - (c.x - a.x) * (p.y - a.y);
		bool neg = d1 < 0 || d2 < 0 || d3 < 0, pos = d1 > 0 || d2 > 0 || d3 > 0;
		return !(neg && pos);
	}
}
