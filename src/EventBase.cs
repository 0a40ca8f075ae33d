using UnityEngine;

public class EventBase : MonoBehaviour
{
    // Use this for initialization
    protected virtual void Start()
    {

    }

    /// <summary>
    /// Base version ignores every index; override it to run a numbered step.
    /// </summary>
    public virtual void ExeOrder(int index)
    {

    }
}
