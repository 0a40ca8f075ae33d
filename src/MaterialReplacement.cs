/*
 * Swaps the materials on chosen renderers between two sets and back. Start records each renderer's
 * current materials and pads the replacement set to the same slot count. Each ReplaceMaterial or
 * ReplaceAllMaterial call then applies the stored replacement set and swaps the two arrays, so
 * repeated calls alternate between replacement and original. MatirialReplaceTarget fills the list
 * from its child renderers before the base setup runs.
 */
using uFrame;
using UnityEngine;

public class MaterialReplace : MonoBehaviour
{

    [System.Serializable]
    public class Replacement
    {
        public Renderer render;
        public Material[] replaceMaterial = new Material[0];
        public Material[] originMaterial = new Material[0];
    }

    [System.Serializable]
    public class RReplacementList : ReorderableList<Replacement> { }

    public RReplacementList replacementList = new RReplacementList();

    /// <summary>
    /// Must run before any replace call, since the swap loops index originMaterial by
    /// replaceMaterial's length and rely on the two arrays being the same size.
    /// </summary>
    protected virtual void Start()
    {
        foreach (var element in replacementList.List)
        {
            GameUtils.ASSERT(element.render != null, "Render null");

            element.originMaterial = element.render.materials;
            // One replacement a slot: slots without one keep their material, extra ones are unused.
            var replace = (Material[])element.originMaterial.Clone();
            System.Array.Copy(element.replaceMaterial, replace, System.Math.Min(replace.Length, element.replaceMaterial.Length));
            element.replaceMaterial = replace;
        }
    }

    public void ReplaceMaterial(int i)
    {
        if (!GameUtils.ASSERT(i < replacementList.List.Count, "Out of list")) return;

        var index = 0;
        var target = replacementList.List[i];

        target.render.materials = target.replaceMaterial;

        Debug.Log(target.render.gameObject.name + "changed");

        // After the swap the arrays have traded contents, so a second call with the same i puts
        // the original materials back.
        foreach (var t in target.replaceMaterial)
        {
            GameUtils.Swap(ref target.originMaterial[index], ref target.replaceMaterial[index]);
            ++index;
        }
    }

    /// <summary>
    /// Same toggle as ReplaceMaterial, for every entry at once; an entry toggled singly before
    /// stays out of step with the rest.
    /// </summary>
    public void ReplaceAllMaterial()
    {
        foreach (var target in replacementList.List)
        {
            target.render.materials = target.replaceMaterial;

            Debug.Log(target.render.gameObject.name + "changed");

            var index = 0;
            foreach (var t in target.replaceMaterial)
            {
                GameUtils.Swap(ref target.originMaterial[index], ref target.replaceMaterial[index]);
                ++index;
            }
        }
    }

}

public class MatirialReplaceTarget : MaterialReplace
{
    public UnityEngine.Material targetMaterial;

    public RGameObjectList notReplaceList = new RGameObjectList();

    protected override void Start()
    {
        GameUtils.ASSERT(targetMaterial != null, "TargetMaterial null");

        // Includes a renderer on this object itself; a renderer is skipped only if its own
        // GameObject is in notReplaceList, not a parent's.
        var renders = GetComponentsInChildren<Renderer>();
        var replaceList = new System.Collections.Generic.List<Renderer>();

        foreach (var render in renders)
        {
            if (!notReplaceList.List.Contains(render.gameObject))
            {
                replaceList.Add(render);
            }
        }

        // Entries set in the inspector stay first; the child renderers' entries follow them.
        var first = replacementList.List.Count;
        for (var i = 0; i < replaceList.Count; ++i)
        {
            replacementList.List.Add(new Replacement());
            // Example: child renderers with 3 and 1 slots, after 2 inspector entries, give entries
            // 2 and 3 arrays of 3 and 1 targetMaterial.
            replacementList.List[first + i].replaceMaterial = new Material[replaceList[i].materials.Length];
        }

        var replaceListIndex = 0;
        foreach (var element in replacementList.List.GetRange(first, replaceList.Count))
        {
            // The added entries pair with replaceList by position.
            element.render = replaceList[replaceListIndex];
            for (var i = 0; i < element.replaceMaterial.Length; ++i)
            {
                element.replaceMaterial[i] = targetMaterial;
            }
            ++replaceListIndex;
        }

        // Runs last so the original materials are read after the new entries have their renderers.
        base.Start();
    }

}
