/*
 * Shows an access light that is dim with the filament hidden at Start. deny or allow raises it to
 * 8 and shows the filament; allow also turns it green and sets allowed, which BlastDoor reads.
 */
using UnityEngine;

public class SecurityLight : MonoBehaviour {
	
	public GameObject filament;
	public Light pointLight;
	public bool allowed = false;

	// Use this for initialization
	void Start () {
		pointLight.intensity = 1;	
		filament.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void deny() {
		pointLight.intensity = 8;
		
		filament.SetActive(true);
	}
	
	public void allow() {
		allowed = true;
		pointLight.intensity = 8;
		pointLight.color = Colours.GREEN_SECURITY_LIGHT;
		filament.SetActive(true);
	}
}
