// Stands in for the Unity engine: input devices report nothing, except keys a test presses for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> next = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		// For tests: the key is down (GetKey and GetKeyDown) during the next EngineLoop.Frame only.
		public static void PressKey(KeyCode key) { next.Add(key); }

		internal static void BeginFrame() { down.UnionWith(next); next.Clear(); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { next.Clear(); down.Clear(); acceleration = Vector3.zero; }

		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		// For tests: the device tilt, held until set again.
		public static Vector3 acceleration { get; set; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public struct Touch
	{
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public TouchPhase phase { get; }
	}

	public enum TouchPhase { Began, Moved, Ended }

	public enum KeyCode { Escape = 27, A = 97, D = 100, S = 115, W = 119 }
}
