/*
 * Spins a spike trap every physics step until it has been damaged ten times, then breaks it. On
 * breaking, damage removes the loop child and the sibling activator, spawns two break particles,
 * drops the side rigidbodies and plays sounds. breakEnd, started through CR, frees the body's
 * constraints and turns on gravity.
 */
using UnityEngine;
using System.Collections;

public class RotatingSpikes : MonoBehaviour {
	
	public GameObject left;
	public GameObject right;
	private int numDamaged = 0;
	public bool broken = false;
	public Collider centerCollider;
	
	public bool rotate = true;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		if (!broken) {
			if (left != null) {
				// 1.75 degrees per fixed step; at Unity's default 50 steps per second that is 87.5
				// degrees per second.
				left.transform.Rotate(Vector3.up, -1.75f);
			}
			if (right != null) {
				right.transform.Rotate(Vector3.up, -1.75f);
			}
			if (rotate) {
				// Resets the angular velocity each step to 1.5 radians per second about y.
				rigidbody.angularVelocity = Vector3.up * 1.5f;
			}
		}
	}
	
	public void damage() {
		numDamaged++;
		// Breaks on the tenth hit; later hits push numDamaged past 10 and are ignored once the
		// trap is broken.
		if (numDamaged >= 10 && !broken) {
			CR.getInstance().startCoroutine(breakEnd, 0.5f);
			Destroy(transform.Find("rotating_spikes_loop").gameObject);
			Destroy(transform.parent.Find("activator").gameObject);
			broken = true;
			// Fetches trap_break_1 and trap_break_2 and places them at the trap, under the same
			// parent.
			for (int i = 1; i <= 2; i++) {
				GameObject particle = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/trap_break_" + i);
				particle.transform.parent = gameObject.transform.parent;
				particle.transform.position = gameObject.transform.position;
				particle.GetComponent<ParticleSystem>().Play();
			}
			Destroy(left.rigidbody);
			Destroy(right.rigidbody);
			
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_spiketrap_wheel_break", 1, 1, gameObject.transform.position, "default", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_spiketrap_wheel_slowdown", 2, 2, gameObject.transform.position, "default", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
		}
	}
	
	IEnumerator breakEnd() {
		rigidbody.useGravity = true;
		rigidbody.constraints = RigidbodyConstraints.None;
		// Clearing the physic material leaves the collider with default friction.
		centerCollider.material = null;
		Shake.medium();
		yield return null;
	}
}
