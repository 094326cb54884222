// Stands in for the Unity engine's immediate-mode GUI (OnGUI): nothing is drawn and no control is pressed.
namespace UnityEngine
{
	public class GUI
	{
		public static bool Button(Rect position, string text) => false;
	}

	public class GUILayout
	{
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) => scrollPosition;
		public static void EndScrollView() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static bool Button(string text, params GUILayoutOption[] options) => false;
		/// <summary>
		/// Returns its input, as if the user typed nothing.
		/// </summary>
		public static string TextField(string text, params GUILayoutOption[] options) => text;
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) => value;
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
	}

	public sealed class GUILayoutOption
	{
	}

	public sealed class GUIStyle
	{
		public static implicit operator GUIStyle(string str) => new GUIStyle();
	}
}
