/*
 * Keeps the tubes black and the point light off until on is called. on runs lightOn through CR,
 * which turns the tubes white and enables the light.
 */
using UnityEngine;
using System.Collections;

public class OfficeLight : MonoBehaviour {
	
	public GameObject[] tubes;
	public Light pointLight;
	
	// Use this for initialization
	void Start () {
		foreach (GameObject tube in tubes) {
			tube.renderer.material.color = Color.black;
		}
		pointLight.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void on() {
		CR.getInstance().startCoroutine(lightOn, 0f);
	}
	
	IEnumerator lightOn() {
		foreach (GameObject tube in tubes) {
			tube.renderer.material.color = Color.white;
		}
		pointLight.enabled = true;
		yield return new WaitForSeconds(0.5f);
	}
}
