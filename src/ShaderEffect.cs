/*
 * Animates the _Rim and _Inside shader properties on the materials listed in replacementList,
 * after Start has replaced them. FixedUpdate drives both from curves over time while timeEffect is
 * on, and RegulateRim fades them in or out over shaderTime when RimEffect is on. danceState
 * records which fade was last started, so a repeated call with the same value does nothing.
 */
using UnityEngine;

public class ShaderEffect : MatirialReplaceTarget
{
    public bool RimEffect = false;
    public AnimationCurve rimCurve;
    public AnimationCurve insideCurve;
    public float shaderTime = 1f;
    public bool timeEffect = true;
    bool danceState = false;

    protected override void Start()
    {
        base.Start();
        ReplaceAllMaterial();	
    }
	
    /// <summary>
    /// Each physics step sets the properties from the curves at Time.fixedTime; a curve with no
    /// keys leaves its property as it is.
    /// </summary>
    void FixedUpdate()
    {
        if (timeEffect)
        {
            foreach (MaterialReplace.Replacement rep in replacementList.List)
            {
                foreach (Material mat in rep.render.materials)
                {
                    // A material without _Rim ends this step's update, leaving later materials and
                    // renderers unchanged.
                    if (!GameUtils.ASSERT(mat.HasProperty("_Rim"), "No rim property in",true))
                    {
                        return;
                    }
                    if (rimCurve.keys.Length > 0)
                    {
                        mat.SetFloat("_Rim", rimCurve.Evaluate(Time.fixedTime));
                    }

                    // For example, an insideCurve from 0 at 0 s to 1 at 2 s gives _Inside 0.5 at
                    // fixedTime 1.
                    if (insideCurve.keys.Length > 0)
                    {
                        mat.SetFloat("_Inside", insideCurve.Evaluate(Time.fixedTime));
                    }	
                }
            }
        }
    }

    /// <summary>
    /// With RimEffect off, every call is ignored.
    /// </summary>
    public void RegulateRim(bool show)
    {
        if (RimEffect)
        {
            if (show)
            {
                if (danceState)
                {
                    return;
                }
                danceState = true;
                // Stops a running fade-out, as the fade-out stops the fade-in.
                Action.stopAllAction(this.gameObject);
                Action.runAction(this.gameObject, (float time) =>
                {
                    foreach (MaterialReplace.Replacement rep in replacementList.List)
                    {
                        foreach (Material mat in rep.render.materials)
                        {
                            if(!GameUtils.ASSERT(mat.HasProperty("_Rim"), "No rim property in", true))
                            {
                                return;
                            }		
                            // Mathf.Lerp clamps its parameter to 0..1; at time 0.5 this sets _Rim
                            // to 0.6 and _Inside to 0.5.
                            mat.SetFloat("_Rim", Mathf.Lerp(0f, 1.2f, time));
                            mat.SetFloat("_Inside", Mathf.Lerp(0f, 1f, time));
                        }			
                    }
                }, shaderTime);
            }
            else
            {
                if (!danceState)
                {
                    return;
                }
                danceState = false;
                Action.stopAllAction(this.gameObject);
                Action.runAction(this.gameObject, (float time) =>
                {
                    foreach (MaterialReplace.Replacement rep in replacementList.List)
                    {
                        foreach (Material mat in rep.render.materials)
                        {
                            if(!GameUtils.ASSERT(mat.HasProperty("_Rim"), "No rim property out", true))
                            {
                                return;
                            }
                            // Mirrors the fade-in, going from 1.2 and 1 back to 0.
                            mat.SetFloat("_Rim", Mathf.Lerp(1.2f, 0f, time));
                            mat.SetFloat("_Inside", Mathf.Lerp(1f, 0f, time));
                        }			
                    }
                }, shaderTime);
            }
        }
    }
}
