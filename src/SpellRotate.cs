/*
 * After each frame's updates, zeroes the y rotation and keeps x and z, so the object never turns
 * about the vertical axis.
 */
using UnityEngine;
using pumpkin.text;

public class SpellRotate : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	void LateUpdate() {
		gameObject.transform.rotation = Quaternion.Euler(new Vector3(gameObject.transform.rotation.eulerAngles.x, 0, gameObject.transform.rotation.eulerAngles.z));
	}
}
