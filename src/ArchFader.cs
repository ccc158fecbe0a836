/*
 * Fades topArch to fadeOutAlpha while a Player-tagged collider is inside the trigger, and back to
 * full opacity on exit, using separate iTween durations.
 */
using UnityEngine;

public class ArchFader : MonoBehaviour {
	
	public GameObject topArch;
	public float fadeInTime = 2;
	public float fadeOutTime = 1;
	public float fadeOutAlpha = 0.5f;

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			iTween.FadeTo(topArch, iTween.Hash("time", fadeOutTime, "delay", 0f, "alpha", fadeOutAlpha));
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag == "Player") {
			iTween.FadeTo(topArch, iTween.Hash("time", fadeInTime, "delay", 0f, "alpha", 1f));
		}
	}
}
