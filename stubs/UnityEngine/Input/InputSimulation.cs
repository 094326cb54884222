// Not a Unity API: the stand-in's input, set by the host and tests. It says what is pressed and which object is
// under the pointer; Input, Camera.ScreenPointToRay and Physics.Raycast answer from it, and the pointer events go
// to that object's handlers as Unity's EventSystem would send them. A press or key shows as "down" for the next
// frame only (call it between frames, run a frame, then release).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class InputSimulation
	{
		internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		internal static Vector3 s_MousePosition;
		internal static bool s_Down;
		internal static bool s_Held;
		internal static bool s_Up;
		static PointerEventData s_Pointer;

		// The object under the pointer.
		public static GameObject Target { get; private set; }

		// The key is down for the next frame.
		public static void PressKey(KeyCode key) { s_Keys.Add(key); }

		// Mouse button 0 goes down on the target (null: on nothing); its position is the pointer position.
		public static void PointerDown(GameObject target)
		{
			Target = target;
			if (target != null)
				s_MousePosition = target.transform.position;
			s_Down = true;
			s_Held = true;
			s_Pointer = new PointerEventData { position = s_MousePosition, pressPosition = s_MousePosition };
			GameObject pressed = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, s_Pointer, (h, d) => h.OnPointerDown((PointerEventData)d));
			s_Pointer.pointerPress = pressed ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
		}

		// Mouse button 0 comes up over the same target: pointer up to the pressed object, then a click where it was pressed.
		public static void PointerUp()
		{
			s_Held = false;
			s_Up = true;
			if (s_Pointer == null)
				return;
			PointerEventData pointer = s_Pointer;
			s_Pointer = null;
			GameObject pressed = pointer.pointerPress;
			ExecuteEvents.Execute<IPointerUpHandler>(pressed, pointer, (h, d) => h.OnPointerUp((PointerEventData)d));
			if (pressed != null && pressed == ExecuteEvents.GetEventHandler<IPointerClickHandler>(Target))
				ExecuteEvents.Execute<IPointerClickHandler>(pressed, pointer, (h, d) => h.OnPointerClick((PointerEventData)d));
		}

		// Called by the engine at the end of each frame: one-frame states end.
		internal static void EndFrame()
		{
			s_Keys.Clear();
			s_Down = false;
			s_Up = false;
		}
	}
}
