// Stands in for the Unity engine's Plane.
namespace UnityEngine
{
	public struct Plane
	{
	}
}
