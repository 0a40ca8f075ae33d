/*
 * Pairs two GameObject references, which Unity can serialize and show in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class CupInfo
{
    public GameObject teaPos;
    public GameObject waterPos;
}
