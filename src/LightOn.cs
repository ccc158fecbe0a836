/*
 * Starts an office scene dark and lights it once when the player first enters. Light pairs switch
 * on one second apart, then screens turn white one by one, and finally the lamp and the wedding
 * renderer come back.
 */
using UnityEngine;
using System.Collections;

public class LightOn : MonoBehaviour {

	bool activated;

	public OfficeLight[] officeLights;
	
	public Renderer duck;
	public Renderer[] screens;
	public Light lamp;
	public Renderer wedding;
	
	Color duckOriginalColour;
	Color weddingOriginalColour;
	
	public AudioSource slzeroLoop;

	void Start () {
		duckOriginalColour=duck.material.color;
		// Duck and wedding start dark grey and screens darker still, while their original colours
		// are kept for restoring.
		duck.material.color=new Color(0x1e/(float)255,0x1e/(float)255,0x1e/(float)255);

		weddingOriginalColour=wedding.material.color;
		wedding.material.color=new Color(0x1e/(float)255,0x1e/(float)255,0x1e/(float)255);
		
		foreach(Renderer screen in screens){
			screen.material.color=new Color(0x0A/(float)255,0x0A/(float)255,0x0A/(float)255);
		}
		
		lamp.enabled=false;
	}

	void Update () {
	}
	
	void OnTriggerEnter (Collider collider) {
        if (!activated && collider.tag=="Player") {
			activated=true;

            CR.getInstance().startCoroutine(new CR.CoroutineMethod(activateOfficeLights), 1f, false);
		}
	}
	
	IEnumerator activateOfficeLights () {
		// Lights are switched two at a time; the duck's colour returns with the third pair, when i
		// is 4.
		for(int i=0;i<officeLights.Length;i+=2){
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_lightswitch", 1, 4, gameObject.transform.position);
			officeLights[i].on();
			officeLights[i+1].on();
			if(i==4){
				duck.material.color=duckOriginalColour;
			}
			yield return new WaitForSeconds(1);
		}

		foreach(Renderer screen in screens){
			screen.material.color=Color.white;
			// Only a screen whose name contains slzero starts the loop, and only when music is
			// enabled.
			if(screen.gameObject.name.Contains("slzero") 
				&& GameObject.Find("+Main").GetComponent<_TinyKeepMain>().enableMusic){
				slzeroLoop.Play();
			}
			yield return new WaitForSeconds(Random.Range(0f, 0.5f));
		}
		
		lamp.enabled=true;
		wedding.material.color=weddingOriginalColour;

		yield return null;
	}
}
