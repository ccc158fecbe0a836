/*
 * Fires the attached arrow once, when a Player or Mob enters with no wall in between, and then
 * dims the mouth light.
 */
using UnityEngine;

public class ArrowTrap : MonoBehaviour {
	
	public GameObject arrow;
	private bool fired = false;
	public GameObject mouthLight;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		if (!fired) {
			if (other.tag == "Player" || other.tag == "Mob") {
				// Uses the rigidbody owner's position at the arrow's height, so the wall test runs
				// along a level line.
				Vector3 otherRealPos = other.attachedRigidbody.gameObject.transform.position;
				otherRealPos.y = arrow.transform.position.y;
				if (Physics.Linecast(arrow.transform.position, otherRealPos, LayerMaskHelper.OnlyIncluding(Layers.Wall))) {
					return;	
				}
				
				Shake.tiny();
				fired = true;
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_arrow_trap", 1, //priority
				                        1, //max
				                        gameObject.transform.position, "default", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
				arrow.rigidbody.isKinematic = false;
				float arrowSpeed = 15;
				arrow.rigidbody.velocity = arrow.transform.forward * arrowSpeed;
				// Zeroing the vertical part keeps only the horizontal share of the forward
				// velocity, so the arrow flies level.
				arrow.rigidbody.velocity = new Vector3(arrow.rigidbody.velocity.x, 0, arrow.rigidbody.velocity.z);
				// Reparenting detaches the arrow from the trap, so it moves on its own.
				arrow.transform.parent = GameObject.Find("Dynamic Dungeon Container").transform;
				Arrow arrowScript = arrow.GetComponent<Arrow>();
				arrowScript.released = true;
			
				mouthLight.GetComponent<LightFader>().targetIntensity = 0;
				// Clearing the reference, together with fired, keeps the trap single use.
				arrow = null;
			}
		}
	}
}
