// Stand-in for the Unity engine (UnityEngine): Input (keys pressed by the host, no mouse motion, no pad, no touches), Touch.
// A key pressed by Host.PressKey is down for one frame, then up the frame after.
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static HashSet<KeyCode> queued = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		public static Vector3 mousePosition = Vector3.zero;
		public static Touch[] touches { get { return new Touch[0]; } }
		internal static void reset() { queued.Clear(); now.Clear(); before.Clear(); mousePosition = Vector3.zero; }
		internal static void press(KeyCode k) { queued.Add(k); }
		internal static void update() {
			HashSet<KeyCode> t = before;
			before = now;
			now = queued;
			queued = t;
			queued.Clear();
		}

		public static bool GetKey(KeyCode k) { return now.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return now.Contains(k) && !before.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return before.Contains(k) && !now.Contains(k); }
		public static bool anyKey { get { return now.Count > 0; } }

		// Mouse and joystick axes never move here; the default key axes follow the arrows and WASD.
		public static float GetAxisRaw(string name) {
			switch (name) {
				case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
				case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
			}
			return 0;
		}
		public static float GetAxis(string name) { return GetAxisRaw(name); }
		public static string[] GetJoystickNames() { return new string[0]; }
	}
}
