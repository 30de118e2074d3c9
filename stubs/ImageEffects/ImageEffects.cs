// Stand-in for two Standard Assets image effects (Unity's Standard Assets package, which no
// registry serves): Bloom and BloomOptimized. Plain behaviours: the project only turns them on and
// off through enabled, and nothing is drawn here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : MonoBehaviour
	{
	}

	public class BloomOptimized : MonoBehaviour
	{
	}
}
