using UnityEngine;

/// <summary>
/// The spa scene's prince: mesh colliders of named parts (the MeshCollider on the child "<part>_Collider" if there
/// is one, else on the child "<part>"; the scene gives it its mesh), animator switches and the skin tone.
/// </summary>
public class P005Role : MonoBehaviour
{
	public int SkinIndex { get; private set; }

	private GameObject FindPart(string part)
	{
		GameObject go = WJUtils.FindGameObjectByNameInAllChildren(gameObject, part + "_Collider");
		return go != null ? go : WJUtils.FindGameObjectByNameInAllChildren(gameObject, part);
	}

	private MeshCollider PartCollider(string part, bool add)
	{
		GameObject go = FindPart(part);
		if (go == null) return null;
		MeshCollider collider = go.GetComponent<MeshCollider>();
		if (collider == null && add)
		{
			collider = go.AddComponent<MeshCollider>();
		}
		return collider;
	}

	public void EnablePartCollider(string part)
	{
		MeshCollider collider = PartCollider(part, true);
		if (collider != null)
		{
			collider.gameObject.SetActive(true);
			collider.enabled = true;
		}
	}

	public void RemovePartCollider(string part)
	{
		MeshCollider collider = PartCollider(part, false);
		if (collider != null)
		{
			collider.enabled = false;
			Destroy(collider);
		}
	}

	// Rebuilds the collider from the part's current mesh (no skinning here: the same mesh is assigned again).
	public void RefreshMeshCollider(string part)
	{
		MeshCollider collider = PartCollider(part, true);
		if (collider != null)
		{
			Mesh mesh = collider.sharedMesh;
			collider.sharedMesh = null;
			collider.sharedMesh = mesh;
		}
	}

	// The same (FindPart already prefers a separate "<part>_Collider" object).
	public void UpdatePartColliderMesh(string part)
	{
		RefreshMeshCollider(part);
	}

	public void SetAnimatorByParam(string param, bool value)
	{
		Animator animator = GetComponentInChildren<Animator>();
		if (animator != null)
		{
			animator.SetBool(param, value);
		}
	}

	// Puts skin tone index on the skin renderer (child "skin", else "body") as its main texture.
	public void ChangeSkin(int index)
	{
		SkinIndex = index;
		GameObject skin = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "skin");
		if (skin == null) skin = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "body");
		Renderer render = skin != null ? skin.GetComponent<Renderer>() : null;
		if (render != null && render.sharedMaterial != null)
		{
			render.sharedMaterial.SetTexture("_MainTex", Resources.Load<Texture>("Entities/Character/Texture/skin_" + index));
		}
	}
}
