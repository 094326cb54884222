// Stands in for the Unity engine's Input: it answers from what InputSimulation was told.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		public static Vector3 mousePosition => InputSimulation.s_MousePosition;

		public static bool GetMouseButtonDown(int button) => button == 0 && InputSimulation.s_Down;
		public static bool GetMouseButton(int button) => button == 0 && InputSimulation.s_Held;
		public static bool GetMouseButtonUp(int button) => button == 0 && InputSimulation.s_Up;

		public static bool GetKeyDown(KeyCode key) => InputSimulation.s_Keys.Contains(key);
	}
}
