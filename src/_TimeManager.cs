using UnityEngine;

public class _TimeManager {
	
	/// <summary>
	/// The time scale of normal play; pausing sets 0 and resuming restores this.
	/// </summary>
	public static float maxTimeScale = 1;
	
	/// <summary>
	/// 0 while paused, 1 at normal speed.
	/// </summary>
	public static float getNormalizedTimescale() {
		return Time.timeScale / maxTimeScale;
	}
}
