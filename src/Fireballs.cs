/*
 * Turns this object 3.5 degrees about its up axis every physics step.
 */
using UnityEngine;

public class Fireballs : MonoBehaviour {

	void FixedUpdate () {
		transform.Rotate(Vector3.up, 3.5f);
	}
}
