/*
 * An oil patch that removes itself after 3 seconds and can light a fire first.
 */
using UnityEngine;

public class Oil : MonoBehaviour {

	public StandingTorch parent;

	public void activate (bool spawnFire) {
		Invoke("kill", 3);
		if(spawnFire){
			// The fire comes 0.5 to 2 seconds in, so always before kill at 3 seconds.
			Invoke("spawnFire", Random.Range(0.5f, 2));
		}
	}
	
	void kill () {
		Destroy(gameObject);
	}
	
	void spawnParticles () {
		GameObject splash=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/Blood_Splash02");
		splash.transform.parent=transform;
		splash.transform.position=transform.position;
		splash.transform.localRotation=Quaternion.Euler(new Vector3(0, Random.Range(0f,360f), 0));
	}
	
	void spawnFire () {
		parent.playFireTrapSound();
		GameObject fire=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/oil_fire");
		// Parented to the dungeon container so it outlives the oil.
		fire.transform.parent=GameObject.Find("Dynamic Dungeon Container").transform;
		fire.transform.position=transform.position;
	}
}
