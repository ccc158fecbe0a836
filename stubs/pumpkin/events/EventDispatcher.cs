// Stand-in for the uniSWF-style Flash GUI library (pumpkin.events): listeners by event type, dispatch with bubbling
// up the parent chain, and ENTER_FRAME to every listening object once per engine frame.
using System;
using System.Collections.Generic;

namespace pumpkin.events {
	public class EventDispatcher {
		public delegate void EventCallback(CEvent e);

		private Dictionary<string, List<EventCallback>> listeners = new Dictionary<string, List<EventCallback>>();

		internal virtual EventDispatcher bubbleParent {
			get { return null; }
		}

		public void addEventListener(string type, EventCallback callback) {
			List<EventCallback> list;
			if (!listeners.TryGetValue(type, out list)) {
				list = new List<EventCallback>();
				listeners[type] = list;
			}
			if (list.Contains(callback)) {
				return;
			}
			list.Add(callback);
			if (type == CEvent.ENTER_FRAME) {
				EnterFrame.listen(this);
			}
		}

		public void removeEventListener(string type, EventCallback callback) {
			List<EventCallback> list;
			if (listeners.TryGetValue(type, out list)) {
				list.Remove(callback);
				if (list.Count == 0 && type == CEvent.ENTER_FRAME) {
					EnterFrame.forget(this);
				}
			}
		}

		public void removeAllEventListeners(string type) {
			listeners.Remove(type);
			if (type == CEvent.ENTER_FRAME) {
				EnterFrame.forget(this);
			}
		}

		public void dispatchEvent(CEvent e) {
			if (e.target == null) {
				e.target = this;
			}
			for (EventDispatcher d = this; d != null; d = e.bubbles ? d.bubbleParent : null) {
				List<EventCallback> list;
				if (!d.listeners.TryGetValue(e.type, out list) || list.Count == 0) {
					continue;
				}
				foreach (EventCallback callback in list.ToArray()) {
					try {
						callback(e);
					} catch (Exception ex) {
						UnityEngine.Debug.LogException(ex);
					}
				}
			}
		}
	}
}
