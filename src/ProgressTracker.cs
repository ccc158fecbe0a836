using System.Collections.Generic;

/// <summary>
/// Weighted loading progress. Overall progress is the weighted mean of the task fractions and is
/// dispatched as a float through progressSignal on every change. The signal lives as long as the
/// tracker, so listeners added before startTracking keep hearing it.
/// </summary>
public class ProgressTracker {
	
	private static ProgressTracker instance;
	
	public Signal progressSignal = new Signal();
	
	private Dictionary<string, float> weights = new Dictionary<string, float>();
	private Dictionary<string, float> fractions = new Dictionary<string, float>();
	
	public static ProgressTracker getInstance() {
		if (instance == null) {
			instance = new ProgressTracker();
		}
		return instance;
	}
	
	public void startTracking() {
		weights.Clear();
		fractions.Clear();
	}
	
	public void addTask(string name, float weight) {
		weights[name] = weight;
		fractions[name] = 0;
		dispatchProgress();
	}
	
	public void updateTask(string name, float fraction01) {
		fractions[name] = fraction01;
		dispatchProgress();
	}
	
	public void finishTask(string name) {
		updateTask(name, 1);
	}
	
	/// <summary>
	/// Completes every task, including those that nothing reports on.
	/// </summary>
	public void finishTracking() {
		foreach (string name in new List<string>(weights.Keys)) {
			fractions[name] = 1;
		}
		progressSignal.dispatch(1f);
	}
	
	private void dispatchProgress() {
		float total = 0;
		float done = 0;
		foreach (KeyValuePair<string, float> task in weights) {
			total += task.Value;
			done += task.Value * fractions[task.Key];
		}
		progressSignal.dispatch(done / total);
	}
}
