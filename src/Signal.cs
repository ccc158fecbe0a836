using System.Collections.Generic;

/// <summary>
/// Synchronous multi-listener event. Listeners run in the order they were added; addOnce
/// listeners are dropped before their first call. Adding a listener that is already there does nothing.
/// </summary>
public class Signal {
	
	public delegate void Listener(params object[] args);
	
	private List<Listener> listeners = new List<Listener>();
	private List<Listener> onceListeners = new List<Listener>();
	
	public void add(Listener listener) {
		if (!listeners.Contains(listener)) listeners.Add(listener);
	}
	
	public void addOnce(Listener listener) {
		if (listeners.Contains(listener)) return;
		listeners.Add(listener);
		onceListeners.Add(listener);
	}
	
	public void remove(Listener listener) {
		listeners.Remove(listener);
		onceListeners.Remove(listener);
	}
	
	public void removeAll() {
		listeners.Clear();
		onceListeners.Clear();
	}
	
	public void dispatch(params object[] args) {
		// A copy, because listeners may add or remove listeners while being called.
		foreach (Listener listener in listeners.ToArray()) {
			if (onceListeners.Remove(listener)) {
				listeners.Remove(listener);
			}
			listener(args);
		}
	}
}
