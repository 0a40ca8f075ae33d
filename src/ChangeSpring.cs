/*
 * Forces the DynamicRatio of every SpringSkeleton in this object's hierarchy to destDynamic, once
 * at start and again on each frame.
 */
using UnityEngine;
using TORVILOR;

public class ChangeSpring : MonoBehaviour 
{
    public float destDynamic = 0.3f;
    SpringSkeleton[] skeleton = new SpringSkeleton[0];

    // Use this for initialization
    void Start()
    {
        change();
    }

    // Update is called once per frame
    void Update()
    {
        change();
    }

    /// <summary>
    /// Children are searched again on every call, so skeletons added after Start are also set, and
    /// a new destDynamic takes effect on the next frame.
    /// </summary>
    void change()
    {
        skeleton = GetComponentsInChildren<SpringSkeleton>();
        for (int i = 0; i < skeleton.Length; i++)
        {
            if (skeleton[i].DynamicRatio != destDynamic)
            {
                skeleton[i].DynamicRatio = destDynamic;
            }
        }
    }
}
