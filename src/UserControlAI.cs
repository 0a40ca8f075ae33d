/*
 * Walks the selected role toward target with the NavMeshAgent and drives the animator's Speed
 * parameter. Update replans only when target has moved more than targetChangeTolerance from the
 * last destination, and on arrival within stoppingDistance it stops the agent, clears target and
 * calls walkCall. SaveDress and LoadDress store and read the role's data in a file under
 * persistentDataPath.
 */
using UnityEngine;

[RequireComponent (typeof (NavMeshAgent))]
public class UserControlAI : RoleChange
{
    public NavMeshAgent agent;
    public Transform target;    
    [HideInInspector]
    public CustomAnimator characterAnimation;
    public float stoppingDistance = 1.5f;    
    Vector3 targetPos = Vector3.zero;
    /// <summary>
    /// Distance in world units that target must move before a new path is requested.
    /// </summary>
    float targetChangeTolerance = 1f;
    PrincessRole roleCtrl;
	// Use this for initialization
	void Start ()
    {
        base.Start();
        // The role's own place is the last destination, so a first target near the origin is planned too.
        targetPos = transform.position;
        if (!agent)
        {
            Debug.LogError("No agent");
        }
        roleCtrl = role.GetComponentInChildren<PrincessRole>();
        characterAnimation = role.GetComponentInChildren<CustomAnimator>();        
	}
	
	// Update is called once per frame
	void Update ()
    {

        if (target != null)
        {
            // For example, a target 0.5 units from the last destination keeps the current path,
            // while one 2 units away sets a new one.
            if ((target.position - targetPos).magnitude > targetChangeTolerance)
            {
                targetPos = target.position;
                agent.SetDestination(targetPos);
                // A walk that ended stopped the agent, so it is resumed for the new target.
                agent.Resume();
                characterAnimation.animator.SetFloat("Speed", 1f);
            }
            Vector3 dir = targetPos - transform.position;
            // Measured straight to the destination; with the default 1.5, coming within 1.5 units
            // ends the walk, and clearing target leaves Update idle until a new one is assigned.
            if (dir.magnitude < stoppingDistance)
            {
                characterAnimation.animator.SetFloat("Speed", 0f);
                target = null;
                agent.Stop();
                if (walkCall != null)
                {
                    walkCall();
                }
            }
        }
	}

    /// <summary>
    /// Called once per arrival, since target is cleared at the same time.
    /// </summary>
    public ED_Void walkCall = null;
    /// <summary>
    /// Copies the given transform's position and rotation onto this object.
    /// </summary>
    public void SetPosition(Transform target)
    {
        transform.position = target.position;
        transform.rotation = target.rotation;
    }

    /// <summary>
    /// The file is name appended to persistentDataPath after a slash; any failure is logged and
    /// rethrown to the caller.
    /// </summary>
    public void LoadDress(string name)
    {
        try
        {
            string path = Application.persistentDataPath + "/" + name;
            roleCtrl.LoadRolePList(path);
        }
        catch
        {
            Debug.LogError("Save Error");
            throw;
        }
    }

    public void SaveDress(string name)
    {
        try
        {
            string path = Application.persistentDataPath + "/" + name;
            roleCtrl.SaveRolePList(path);
        }
        catch
        {
            Debug.LogError("Save Error");
            throw;
        }
    }
}
