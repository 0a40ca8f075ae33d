using UnityEngine;

/// <summary>
/// Marks a role whose animation is driven by an Animator (added by P001Role); no state of its own.
/// </summary>
public class AnimatorEntity : MonoBehaviour
{
}
