// Stands in for the Unity engine's Matrix4x4 (a rotation and a translation).
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public Quaternion rotation;
		public Vector3 translation;
		public Vector3 scale;

		public Vector3 MultiplyPoint(Vector3 point)
		{
			Vector3 p = rotation * point + translation;
			return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
		}
	}
}
