using UnityEngine;

/// <summary>
/// Kiosk mode: once resetOnIdle is set, IDLE_TIME real seconds without a key or mouse button
/// return the game to the title screen.
/// </summary>
public class _DemoManager : MonoBehaviour {
	
	public const float IDLE_TIME = 300f;
	
	public bool resetOnIdle = false;
	
	private float lastInputTime;
	
	void Start() {
		lastInputTime = Time.realtimeSinceStartup;
	}
	
	void Update() {
		if (Input.anyKey) {
			lastInputTime = Time.realtimeSinceStartup;
		}
		
		if (resetOnIdle && Time.realtimeSinceStartup - lastInputTime > IDLE_TIME) {
			resetOnIdle = false;
			
			// As on a restart from the options, the singletons go first so the title starts fresh.
			CR.destroy();
			Prefabs.destroy();
			Application.LoadLevel(0);
		}
	}
}
