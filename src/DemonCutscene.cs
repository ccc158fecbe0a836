using UnityEngine;
using System.Collections;

public class DemonCutscene : Cutscene {
	
	public DemonCutscene(WorldModel world, GameObject chaseCamera, GameObject avatar) : base(world, chaseCamera, avatar){
		skipText = Strings.SKULL_SKIP;
    music = "Music/saviour_in_the_dark_shorter";
	}
	
	public override void play(){
		base.play();
		
		// setting the camera in front of the throne and zooming in
		GameObject throne = GameObject.Find("throne");
		// Starts two units in front of the throne, slightly to its right, one unit up.
		chaseCamera.transform.position = throne.transform.position + throne.transform.forward * 2f + throne.transform.right * 0.75f + Vector3.up * 1f;
		chaseCamera.transform.rotation = Quaternion.LookRotation(throne.transform.position + Vector3.up * 0.5f - chaseCamera.transform.position);
		iTween.MoveTo(chaseCamera, iTween.Hash("y", 2f, "time", 9f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
		
		// setting the orc close to the throne so that it can see the demon spawning
		avatar.transform.position = throne.transform.position + throne.transform.forward * 3;
		
		// spawning demons
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(spawnDemon), 5f, false);
	}
	
	IEnumerator spawnDemon() {
		avatar.GetComponent<MobBehaviourController>().spawnCutsceneDemons(0);
		
		yield return null;
	}
	
}
