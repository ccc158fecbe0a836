/*
 * Plays a metal cage sound when the rigidbody moves faster than 0.5 units per second (squared
 * speed over 0.25), at most once every two seconds.
 */
using UnityEngine;

public class RockingCage : MonoBehaviour {
	
	public string groupName = "furniture";
	private bool cooldown;
	
	void FixedUpdate() {
		if (rigidbody.velocity.sqrMagnitude > 0.25f && !cooldown) {
			cooldown = true;
			Invoke ("disableCooldown", 2f);
			SoundPlayer.Play3DSound ("NewGame/SFX/sfx_furniture_metal_cage", 1, 9, gameObject.transform.position, groupName, 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
		}
	}
	
	void disableCooldown() {
		cooldown = false;
	}
}
