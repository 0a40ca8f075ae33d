/*
 * Holds the public fields of one bar slot; index and type start at -1 until set.
 */
using UnityEngine;

public class BarItem : MonoBehaviour
{
    public GameObject node;
    public string markName;   
    public RadioSlider userData;
    public float value;
    public int index = -1;
    public int type = -1;
}
