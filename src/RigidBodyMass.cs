/*
 * At Start, overrides only the y of the rigidbody's centre of mass and keeps its x and z.
 */
using UnityEngine;

public class RigidBodyMass : MonoBehaviour {
	
	public float centerOfMassY = 0;

	// Use this for initialization
	void Start () {
		gameObject.rigidbody.centerOfMass = new Vector3(gameObject.rigidbody.centerOfMass.x, centerOfMassY, gameObject.rigidbody.centerOfMass.z);
	}
}
