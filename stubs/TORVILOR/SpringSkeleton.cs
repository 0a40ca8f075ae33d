// Stand-in for the TORVILOR spring bone component (not the real library): keeps the spring dynamics ratio.
using UnityEngine;

namespace TORVILOR
{
	public class SpringSkeleton : MonoBehaviour
	{
		public float DynamicRatio { get; set; } = 1f;
	}
}
