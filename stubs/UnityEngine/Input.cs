// Stand-in for the Unity engine: input, filled in by the host before each frame.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// Only mouse button 0 exists. Player.Frame clears the one-frame input after the frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static bool mouseButton;
		public static bool mouseButtonDown;
		public static bool mouseButtonUp;
		public static Vector3 mousePosition;
		public static KeyCode keyUp;

		public static int touchCount { get { return touches == null ? 0 : touches.Length; } }

		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// Only button 0 can read as pressed, unlike Unity, which also tracks buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseButtonUp; }
		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == keyUp; }

		internal static void Clear(bool everything)
		{
			touches = new Touch[0];
			mouseButton = mouseButtonDown = mouseButtonUp = false;
			keyUp = KeyCode.None;
			if (everything) mousePosition = Vector3.zero;
		}
	}
}
