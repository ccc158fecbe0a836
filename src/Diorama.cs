/*
 * Turns the object 0.05 degrees about the up axis each frame, so the spin speed depends on frame
 * rate.
 */
using UnityEngine;

public class Diorama : MonoBehaviour {

	void Update () {
		gameObject.transform.Rotate(Vector3.up,0.05f);
	}
}
