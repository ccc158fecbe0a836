/*
 * Tumbles the inner object 3 degrees on each axis every physics step.
 */
using UnityEngine;

public class Fireball : MonoBehaviour {
	
	public GameObject inner;
	
	void FixedUpdate () {
		inner.transform.Rotate(new Vector3(3, 3, 3));
	}
}
