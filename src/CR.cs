using UnityEngine;
using System.Collections;

/// <summary>
/// Shared coroutine runner. Coroutines run on this object, not on their owner, so they outlive
/// it. The object survives scene loads until destroy() is called.
/// </summary>
public class CR : MonoBehaviour {
	
	public delegate IEnumerator CoroutineMethod();
	
	private static CR instance;
	
	public static CR getInstance() {
		if (instance == null) {
			GameObject go = new GameObject("+CR");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<CR>();
		}
		return instance;
	}
	
	public static void destroy() {
		if (instance != null) {
			instance.StopAllCoroutines();
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	/// <summary>
	/// Without a delay the method starts at once. The delay counts scaled game time, so it stands
	/// still while the game is paused, unless realTime is set.
	/// </summary>
	public Coroutine startCoroutine(CoroutineMethod method, float delay = 0, bool realTime = false) {
		if (delay <= 0) {
			return StartCoroutine(method());
		}
		return StartCoroutine(run(method, delay, realTime));
	}
	
	private IEnumerator run(CoroutineMethod method, float delay, bool realTime) {
		if (realTime) {
			float end = Time.realtimeSinceStartup + delay;
			while (Time.realtimeSinceStartup < end) {
				yield return null;
			}
		} else {
			yield return new WaitForSeconds(delay);
		}
		yield return method();
	}
}
