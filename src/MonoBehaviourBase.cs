using UnityEngine;

/// <summary>
/// Project base of the scene scripts (SceneBase); adds nothing to MonoBehaviour.
/// </summary>
public class MonoBehaviourBase : MonoBehaviour
{
}
