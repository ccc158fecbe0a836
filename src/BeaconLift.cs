/*
 * Calls the linked beacon's lift once, on the first Player entry.
 */
using UnityEngine;

public class BeaconLift : MonoBehaviour {
	
	public Beacon beacon;
	private bool activated = false;

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player" && !activated) {
			activated = true;
			beacon.lift();
		}
	}
}
