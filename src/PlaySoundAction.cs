/*
 * Plays a 3D sound from soundPath, passing lower, upper, groupName, delay and the behaviour's
 * maxDistance, then succeeds.
 */
using UnityEngine;

public class PlaySoundAction : Node {
	public double delay = 0;
	public string soundPath = "Enemy/mob_skl_alert_0";
	public int lower = 1;
	public int upper = 2;
	public string groupName = "default";

	public PlaySoundAction() {

	}

	public override int run(Blackboard blackboard) {
		// The position comes from this node's own gameObject, not from blackboard.parent.
		SoundPlayer.Play3DSound(soundPath, lower, upper, base.gameObject.transform.position, groupName, delay, true, -1f, -1f, 0.0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, blackboard.behaviour.maxDistance, 0.0f, false, false, true, true, true, true, false);

		return C.SUCCESS;
	}
}
