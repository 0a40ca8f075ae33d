/*
 * Points followCamera at a watch point on the selected role, or in midMode at a helper object
 * placed between the role and prince. Start finds the points once, after base.Start has picked
 * role, and Update moves the helper and sets the camera target on every frame.
 */
using UnityEngine;

public class TargetChange : RoleChange
{
    public bool midMode = false;
    public GameObject prince;
    GameObject middle;

    GameObject princesswatch;
    GameObject princewatch;

    public AnimationCamera followCamera;
    // Use this for initialization
    void Start()
    {
        base.Start();
        if (!followCamera)
        {
            followCamera = GetComponentInChildren<AnimationCamera>();
        }
        if (midMode)
        {
            if (!prince)
            {
                Debug.LogError("No Prince");
            }
            // Helper child whose position and rotation are rewritten each frame.
            middle = NGUITools.AddChild(this.gameObject);
            princewatch = WJUtils.FindGameObjectByNameInAllChildren(prince, "PrinceWatch");            
        }
        princesswatch = WJUtils.FindGameObjectByNameInAllChildren(role, "CameraWatch");
    }

    // Update is called once per frame
    void Update()
    {
        if (midMode)
        {
            // Example: watches at (0, 1, 0) and (2, 1, 4) put the helper at (1, 1, 2).
            middle.transform.position = (princewatch.transform.position + princesswatch.transform.position)/2f;
            // Only yaw is kept, turned 90 degrees from the role's watch; a yaw of 30 gives 120.
            middle.transform.rotation = Quaternion.Euler(0, princesswatch.transform.eulerAngles.y + 90f, 0);
            followCamera.Target = middle;
        }
        else
        {
            followCamera.Target = princesswatch;
        }
    }
}
