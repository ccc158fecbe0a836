// The player's command handling, shared by Program and the tests.
using System;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public static class Player {
	/// <summary>
	/// The text field that was clicked last. It becomes null after a click on anything that is not
	/// a TextField, so a later "type" reports that no field has the focus.
	/// </summary>
	static TextField focus;

	/// <summary>
	/// One line of input: a KeyCode name, "click NAME", "wait S" or "type TEXT".
	/// </summary>
	public static void Input(string line) {
		line = line.Trim();
		KeyCode key;
		float seconds;
		if (line.StartsWith("click ")) {
			// Substring(6) drops the "click " prefix, and the rest is trimmed to give the object
			// name.
			click(line.Substring(6).Trim());
		} else if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) {
			Host.Run(seconds);
		} else if (line.StartsWith("type ")) {
			type(line.Substring(5));
		} else if (Enum.TryParse(line, out key) && Enum.IsDefined(key) && !char.IsDigit(line[0])) {
			Host.PressKey(key);
			Host.Frame();
		} else {
			Console.WriteLine("? " + line);
		}
	}

	static void click(string name) {
		DisplayObject target = Find(name);
		if (target == null) {
			Console.WriteLine("? no visible " + name);
			return;
		}
		if (!clickable(target)) {
			Console.WriteLine("? " + name + " takes no mouse");
			return;
		}
		// The down, up and click events are sent in that order, and then one frame runs so the
		// effects of the listeners show.
		target.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_DOWN));
		target.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_UP));
		target.dispatchEvent(new MouseEvent(MouseEvent.CLICK));
		focus = target as TextField;
		Host.Frame();
	}

	/// <summary>
	/// The first display object of that name on the stage, depth-first, visible all the way up.
	/// </summary>
	public static DisplayObject Find(string name) {
		return find(MovieClipOverlayCameraBehaviour.instance.stage, name);
	}

	static DisplayObject find(DisplayObject o, string name) {
		// A hidden object ends the search of its whole subtree, so a matching child under an
		// invisible parent is never found.
		if (!o.visible) {
			return null;
		}
		if (o.name == name) {
			return o;
		}
		DisplayObjectContainer c = o as DisplayObjectContainer;
		if (c != null) {
			for (int i = 0; i < c.numChildren; i++) {
				DisplayObject found = find(c.getChildAt(i), name);
				if (found != null) {
					return found;
				}
			}
		}
		return null;
	}

	static bool clickable(DisplayObject o) {
		if (!o.mouseEnabled) {
			return false;
		}
		// Every ancestor up to the root is checked, and any one with mouseChildrenEnabled false
		// blocks the click.
		for (DisplayObjectContainer p = o.parent; p != null; p = p.parent) {
			if (!p.mouseChildrenEnabled) {
				return false;
			}
		}
		return true;
	}

	static void type(string text) {
		if (focus == null) {
			Console.WriteLine("? no text field has the focus");
			return;
		}
		string s = focus.text + text;
		// A maxChars of 0 means no limit. For example, with maxChars 5, "abc" plus "defg" is cut
		// to "abcde".
		if (focus.maxChars > 0 && s.Length > focus.maxChars) {
			s = s.Substring(0, focus.maxChars);
		}
		focus.text = s;
	}
}
