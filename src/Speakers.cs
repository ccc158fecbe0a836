/*
 * speakerLoop nudges innerSpeakers 0.03 units left and back on a 0.6 second cycle until the
 * component is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Speakers : MonoBehaviour {
	
	public GameObject innerSpeakers;

	// Use this for initialization
	void Start () {
	}
	
	IEnumerator speakerLoop() {
		while (this != null) {
			
			iTween.MoveBy(innerSpeakers, iTween.Hash("amount", Vector3.right * -0.03f, "time", 0.1f));
			yield return new WaitForSeconds(0.1f);
			iTween.MoveBy(innerSpeakers, iTween.Hash("amount", Vector3.right * 0.03f, "time", 0.1f));
			yield return new WaitForSeconds(0.5f);
		}
	}
}
