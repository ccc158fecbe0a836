// Stand-in for the Unity engine (UnityEngine): Input (keys pressed by the host, no mouse motion, no pad, no touches), Touch.
// A key pressed by Host.PressKey is down for one frame, then up the frame after.
using System;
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
		public static string inputString = "";
		public static Touch[] touches { get { return new Touch[0]; } }
		public static int touchCount { get { return 0; } }
		internal static void reset() { queued.Clear(); now.Clear(); before.Clear(); inputString = ""; mousePosition = Vector3.zero; }
		internal static void press(KeyCode k) { queued.Add(k); }
		internal static void update() {
			HashSet<KeyCode> t = before;
			before = now;
			now = queued;
			queued = t;
			queued.Clear();
			inputString = "";
			foreach (KeyCode k in now) {
				if (k >= KeyCode.A && k <= KeyCode.Z) inputString += (char)k;
				else if (k >= KeyCode.Space && k <= KeyCode.BackQuote) inputString += (char)k;
				else if (k == KeyCode.Backspace) inputString += "\b";
				else if (k == KeyCode.Return || k == KeyCode.KeypadEnter) inputString += "\n";
			}
		}

		public static bool GetKey(KeyCode k) { return now.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return now.Contains(k) && !before.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return before.Contains(k) && !now.Contains(k); }
		public static bool GetKey(string name) { return GetKey(key(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(key(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(key(name)); }
		public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
		public static bool anyKey { get { return now.Count > 0; } }
		public static bool anyKeyDown { get { foreach (KeyCode k in now) if (!before.Contains(k)) return true; return false; } }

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

		static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode> {
			{ "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
			{ "enter", KeyCode.KeypadEnter }, { "right ctrl", KeyCode.RightControl }, { "left ctrl", KeyCode.LeftControl },
			{ "right cmd", KeyCode.RightCommand }, { "left cmd", KeyCode.LeftCommand }, { "page up", KeyCode.PageUp }, { "page down", KeyCode.PageDown },
			{ "[+]", KeyCode.KeypadPlus }, { "[-]", KeyCode.KeypadMinus }, { "[*]", KeyCode.KeypadMultiply }, { "[/]", KeyCode.KeypadDivide }, { "[.]", KeyCode.KeypadPeriod },
			{ "-", KeyCode.Minus }, { "=", KeyCode.Equals }, { "[", KeyCode.LeftBracket }, { "]", KeyCode.RightBracket }, { ";", KeyCode.Semicolon },
			{ "'", KeyCode.Quote }, { ",", KeyCode.Comma }, { ".", KeyCode.Period }, { "/", KeyCode.Slash }, { "\\", KeyCode.Backslash }, { "`", KeyCode.BackQuote },
		};
		static KeyCode key(string name) {
			string n = name.ToLowerInvariant();
			if (names.TryGetValue(n, out KeyCode k)) return k;
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			if (n.Length == 3 && n[0] == '[' && n[2] == ']' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
			if (Enum.TryParse(n.Replace(" ", ""), true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}
}
