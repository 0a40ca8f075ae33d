using UnityEngine;

// Project base of the scene scripts (SceneBase); adds nothing to MonoBehaviour.
public class MonoBehaviourBase : MonoBehaviour
{
}
