// Stand-in for the cInput plug-in: named actions bound to two keys each (a KeyCode name, an axis
// direction such as "Joy1 Axis 2-", or "None"), axes built from two actions, rebinding by the next key
// pressed, and the bindings kept in PlayerPrefs. SetKey gives an action its default; a saved binding
// wins over it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class cInput {
	const string PREFS_KEY = "cInputBindings";
	const string NONE = "None";

	public static bool allowDuplicates = false;
	public static bool scanning = false;

	static List<string> actions = new List<string>();
	static Dictionary<string, string[]> bindings = new Dictionary<string, string[]>();
	static Dictionary<string, string[]> defaults = new Dictionary<string, string[]>();
	static Dictionary<string, string[]> saved = new Dictionary<string, string[]>();
	static Dictionary<string, string[]> axes = new Dictionary<string, string[]>();
	static Dictionary<string, bool> axisHeld = new Dictionary<string, bool>();
	static Dictionary<string, bool> axisWasHeld = new Dictionary<string, bool>();
	static string scanAction;
	static int scanIndex;
	static bool hooked = false;
	static KeyCode[] allKeys = (KeyCode[])Enum.GetValues(typeof(KeyCode));

	public static int length {
		get { return actions.Count; }
	}

	public static void Init() {
		if (!hooked) {
			Host.FrameHook += tick;
			hooked = true;
		}
		actions.Clear();
		bindings.Clear();
		defaults.Clear();
		axes.Clear();
		scanning = false;
		saved.Clear();
		string data = PlayerPrefs.GetString(PREFS_KEY, "");
		foreach (string entry in data.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries)) {
			string[] parts = entry.Split('|');
			saved[parts[0]] = new string[] {parts[1], parts[2]};
		}
	}

	public static void SetKey(string action, string primary, string secondary = NONE) {
		if (!actions.Contains(action)) {
			actions.Add(action);
		}
		defaults[action] = new string[] {primary, secondary};
		string[] keys;
		bindings[action] = saved.TryGetValue(action, out keys) ? (string[])keys.Clone() : new string[] {primary, secondary};
	}

	public static void SetAxis(string axis, string negativeAction, string positiveAction, float sensitivity, float gravity) {
		// Sensitivity and gravity are ignored, so GetAxis jumps straight to the held strength
		// instead of ramping toward it as cInput does.
		axes[axis] = new string[] {negativeAction, positiveAction};
	}

	public static bool GetKeyDown(string action) {
		foreach (string key in bindings[action]) {
			if (isAxis(key) ? axisHeld.GetValueOrDefault(key) && !axisWasHeld.GetValueOrDefault(key) : key != NONE && Input.GetKeyDown(keyCode(key))) return true;
		}
		return false;
	}

	public static bool GetKeyUp(string action) {
		foreach (string key in bindings[action]) {
			if (isAxis(key) ? !axisHeld.GetValueOrDefault(key) && axisWasHeld.GetValueOrDefault(key) : key != NONE && Input.GetKeyUp(keyCode(key))) return true;
		}
		return false;
	}

	public static float GetAxis(string axis) {
		string[] ends = axes[axis];
		return strength(ends[1]) - strength(ends[0]);
	}

	public static string GetText(string action, int index) {
		return GetText(actions.IndexOf(action), index);
	}

	// Column 0 is the action name, 1 and 2 its bindings.
	public static string GetText(int action, int index) {
		string name = actions[action];
		return index == 0 ? name : bindings[name][index - 1];
	}

	public static void ChangeKey(string action, int index) {
		scanAction = action;
		scanIndex = index;
		scanning = true;
	}

	public static void ChangeKey(string action, string primary, string secondary) {
		assign(action, 1, primary);
		assign(action, 2, secondary);
		save();
	}

	public static void ResetInputs() {
		foreach (string action in actions) {
			bindings[action] = (string[])defaults[action].Clone();
		}
		save();
	}

	public static void Clear() {
		PlayerPrefs.DeleteKey(PREFS_KEY);
	}

	static void tick() {
		foreach (string key in new List<string>(axisHeld.Keys)) {
			axisWasHeld[key] = axisHeld[key];
		}
		foreach (string[] keys in bindings.Values) {
			foreach (string key in keys) {
				if (isAxis(key)) axisHeld[key] = axisValue(key) > 0.5f;
			}
		}
		if (!scanning) return;
		// Only KeyCode presses end a scan, so a joystick axis direction cannot be bound this way,
		// though cInput also accepts axes while scanning.
		foreach (KeyCode code in allKeys) {
			if (code != KeyCode.None && Input.GetKeyDown(code)) {
				assign(scanAction, scanIndex, code.ToString());
				save();
				scanning = false;
				return;
			}
		}
	}

	static void assign(string action, int index, string key) {
		if (!allowDuplicates && key != NONE) {
			foreach (string[] keys in bindings.Values) {
				for (int i = 0; i < 2; i++) {
					if (keys[i] == key) keys[i] = NONE;
				}
			}
		}
		bindings[action][index - 1] = key;
	}

	static void save() {
		List<string> entries = new List<string>();
		foreach (string action in actions) {
			entries.Add(action + "|" + bindings[action][0] + "|" + bindings[action][1]);
		}
		PlayerPrefs.SetString(PREFS_KEY, string.Join(";", entries));
	}

	static bool isAxis(string key) {
		return key.StartsWith("Joy") && key.Contains(" Axis ");
	}

	static KeyCode keyCode(string key) {
		return (KeyCode)Enum.Parse(typeof(KeyCode), key);
	}

	// How far an axis binding is pushed its way: "Joy1 Axis 2-" reads the engine's axis "Joy1 Axis 2".
	static float axisValue(string key) {
		float value = Input.GetAxis(key.Substring(0, key.Length - 1));
		return key.EndsWith("-") ? -value : value;
	}

	static bool held(string key) {
		if (key == NONE) return false;
		return isAxis(key) ? axisValue(key) > 0.5f : Input.GetKey(keyCode(key));
	}

	static float strength(string action) {
		float value = 0;
		foreach (string key in bindings[action]) {
			value = Mathf.Max(value, isAxis(key) ? axisValue(key) : held(key) ? 1 : 0);
		}
		return value;
	}
}
