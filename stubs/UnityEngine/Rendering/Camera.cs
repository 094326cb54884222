// Stands in for the Unity engine's Camera. Nothing is drawn; screen and world are one plane:
// one world unit is one pixel and the camera's position is the centre of the screen.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		Vector3 ScreenCentre => new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);

		public Vector3 WorldToScreenPoint(Vector3 position) => position - transform.position + ScreenCentre;

		public Vector3 ScreenToWorldPoint(Vector3 position) => position - ScreenCentre + transform.position;

		public Ray ScreenPointToRay(Vector3 pos) => new Ray(ScreenToWorldPoint(pos), transform.rotation * Vector3.forward);

		// World to camera space: camera at the origin looking down -z, as Unity's view matrix.
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Quaternion inv = Quaternion.Inverse(transform.rotation);
				return new Matrix4x4 { rotation = inv, translation = -(inv * transform.position), scale = new Vector3(1f, 1f, -1f) };
			}
		}
	}
}
