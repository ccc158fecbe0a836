/*
 * Sets bossTriggered on the linked MaggieBoss when a Player-tagged collider enters.
 */
using UnityEngine;

public class MaggieBossTrigger : MonoBehaviour {

	public MaggieBoss maggieBoss;

	void OnTriggerEnter (Collider other) {
		if(other.tag=="Player"){
			maggieBoss.bossTriggered=true;
		}
	}
}
