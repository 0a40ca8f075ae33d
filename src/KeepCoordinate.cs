/*
 * Pins one world coordinate of target to the value it had at Start, while the other two move
 * freely; with no target assigned, this object itself is held.
 */
using UnityEngine;

public class KeepCoordinate : MonoBehaviour
{	
    public enum Axis
    {
        XAXIS = 0, YAXIS = 1, ZAXIS = 2
    }
    public GameObject target;
    public Axis axis = Axis.YAXIS;

    /// <summary>
    /// Captured once in Start and never refreshed.
    /// </summary>
    Vector3 originCoordinate = Vector3.zero;
    // Use this for initialization
	void Start ()
    {
        if (!target)
        {
            target = this.gameObject;
        }
        originCoordinate = target.transform.position;        
	}
	
    void Update()
    {
        // Example: with YAXIS and a start position of (0, 2, 0), a move to (3, 5, 1) is reset to
        // (3, 2, 1) on the next frame.
        if (axis == Axis.XAXIS)
        {
            target.transform.position = new Vector3(originCoordinate.x, target.transform.position.y, target.transform.position.z);
        }
        else if (axis == Axis.YAXIS)
        {
            target.transform.position = new Vector3(target.transform.position.x, originCoordinate.y, target.transform.position.z);
        }
        else if (axis == Axis.ZAXIS)
        {
            target.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, originCoordinate.z);
        }
        else
        {
            
        }
    }
}
