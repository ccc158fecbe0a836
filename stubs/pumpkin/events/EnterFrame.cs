// Stand-in for the uniSWF-style Flash GUI library (pumpkin.events): the per-frame tick, hooked on the engine
// stand-in's frame; it runs the tweens, then sends ENTER_FRAME to every object listening for it.
using System.Collections.Generic;
using UnityEngine;

namespace pumpkin.events {
	internal static class EnterFrame {
		private static List<EventDispatcher> listening = new List<EventDispatcher>();
		private static bool hooked;

		internal static void hook() {
			if (!hooked) {
				hooked = true;
				Host.FrameHook += frame;
			}
		}

		internal static void listen(EventDispatcher d) {
			hook();
			if (!listening.Contains(d)) {
				listening.Add(d);
			}
		}

		internal static void forget(EventDispatcher d) {
			listening.Remove(d);
		}

		// A new stage (a new scene) starts with no frame work left over from the old one.
		internal static void clear() {
			listening.Clear();
			pumpkin.tweener.Tweener.clear();
		}

		private static void frame() {
			pumpkin.tweener.Tweener.tick();
			foreach (EventDispatcher d in listening.ToArray()) {
				d.dispatchEvent(new CEvent(CEvent.ENTER_FRAME));
			}
		}
	}
}
