/*
 * Every frame, pins the object to height 0.08 while leaving x and z free.
 */
using UnityEngine;

public class BossRing : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		transform.position = new Vector3(transform.position.x, 0.08f, transform.position.z);
	}
}
