using UnityEngine;

// Marks a role whose animation is driven by an Animator (added by P001Role); no state of its own.
public class AnimatorEntity : MonoBehaviour
{
}
