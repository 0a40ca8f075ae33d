// Stand-in for the Spine runtime (not the real library): keeps the playing animation's name and the skeleton's alpha.
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		public float a = 1f;
	}
}

// AnimationName: the looping animation ("" or null = none).
public class SkeletonAnimation : MonoBehaviour
{
	public Spine.Skeleton skeleton = new Spine.Skeleton();
	public string AnimationName { get; set; }
}
