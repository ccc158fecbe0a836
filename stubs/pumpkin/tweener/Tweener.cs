// Stand-in for the uniSWF-style Flash GUI library (pumpkin.tweener): tweens numeric properties of any object over
// unscaled time (1/60 s a frame, so tweens run while the game is paused), after an optional delay, from the value
// they find when they start. "ease" "linear" is linear; anything else eases out. A new tween on the same property
// of the same target replaces the old one.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace pumpkin.tweener {
	public class Tweener {
		private class Tween {
			public object target;
			public string property;
			public float to;
			public float from;
			public float duration;
			public float delay;
			public bool linear;
			public bool started;
			public int frames;
		}

		private static List<Tween> tweens = new List<Tween>();

		public static void addTween(object target, float duration, params object[] keyValues) {
			pumpkin.events.EnterFrame.hook();
			float delay = 0;
			bool linear = false;
			List<Tween> added = new List<Tween>();
			for (int i = 0; i + 1 < keyValues.Length; i += 2) {
				string key = (string)keyValues[i];
				if (key == "delay") {
					delay = Convert.ToSingle(keyValues[i + 1]);
				} else if (key == "ease") {
					linear = (string)keyValues[i + 1] == "linear";
				} else {
					added.Add(new Tween { target = target, property = key, to = Convert.ToSingle(keyValues[i + 1]), duration = duration });
				}
			}
			foreach (Tween t in added) {
				tweens.RemoveAll(o => o.target == target && o.property == t.property);
				t.delay = delay;
				t.linear = linear;
				tweens.Add(t);
			}
		}

		public static void removeTweens(object target) {
			tweens.RemoveAll(t => t.target == target);
		}

		internal static void clear() {
			tweens.Clear();
		}

		internal static void tick() {
			foreach (Tween t in tweens.ToArray()) {
				if (!tweens.Contains(t)) {
					continue;
				}
				t.frames++;
				float time = t.frames / 60f;
				if (time < t.delay) {
					continue;
				}
				try {
					if (!t.started) {
						t.started = true;
						t.from = Convert.ToSingle(get(t.target, t.property));
					}
					float p = t.duration > 0 ? Math.Min(1, (time - t.delay) / t.duration) : 1;
					float e = t.linear ? p : 1 - (1 - p) * (1 - p) * (1 - p);
					set(t.target, t.property, p >= 1 ? t.to : t.from + (t.to - t.from) * e);
					if (p >= 1) {
						tweens.Remove(t);
					}
				} catch (Exception ex) {
					tweens.Remove(t);
					UnityEngine.Debug.LogException(ex);
				}
			}
		}

		private static object get(object target, string property) {
			Type type = target.GetType();
			PropertyInfo p = type.GetProperty(property);
			return p != null ? p.GetValue(target) : type.GetField(property).GetValue(target);
		}

		private static void set(object target, string property, float value) {
			Type type = target.GetType();
			PropertyInfo p = type.GetProperty(property);
			if (p != null) {
				p.SetValue(target, Convert.ChangeType(value, p.PropertyType));
			} else {
				FieldInfo f = type.GetField(property);
				f.SetValue(target, Convert.ChangeType(value, f.FieldType));
			}
		}
	}
}
