/*
 * Collapses a ragdoll into one body. deRagdollify runs once: it removes the joints and the
 * rigidbodies, other than keepRoot's, on the listed objects, and retags their colliders
 * SmallObstacle. When keepRoot is set, its mass becomes its own mass plus the removed masses,
 * times massMultiplier; for example (2+1+1)×1.5 = 6.
 */
using UnityEngine;

public class Ragdoll : MonoBehaviour {
	
	public GameObject[] ragdoll;
	public GameObject keepRoot;
	private bool deRagged = false;
	
	public float massMultiplier = 1;
	
	public void deRagdollify() {
		if (!deRagged) {
			deRagged = true;
			float totalMass = 0;
			if (keepRoot != null) {
				
				totalMass += keepRoot.rigidbody.mass;
			}
			foreach(GameObject g in ragdoll) {
				if (g.GetComponent<CharacterJoint>() != null) {
					Destroy(g.GetComponent<CharacterJoint>());
				}
				if (g.rigidbody != null && g != keepRoot) {
					if (keepRoot != null) {
						totalMass += g.rigidbody.mass;
					}
					g.rigidbody.isKinematic = true;
					g.rigidbody.useGravity = false;
					Destroy(g.GetComponent<Rigidbody>());
				}
				if (g.collider != null) {
					g.collider.tag = "SmallObstacle";	
				}
			}
			if (keepRoot != null) {
				keepRoot.rigidbody.mass = totalMass * massMultiplier;
			}
		}
	}
}
