using UnityEngine;

public class MaggieCutscene : Cutscene {
	
	public MaggieCutscene(WorldModel world, GameObject chaseCamera, GameObject avatar) : base(world, chaseCamera, avatar){
		skipText = Strings.SKULL_SKIP;
    music = "Music/saviour_in_the_dark_shorter";
	}
	
	public override void play(){
		base.play();
		
		// setting the camera in front of the guardian and zooming in
		GameObject maggie = GameObject.Find("maggie");
		// Offsets along the object's own axes place the camera in front of it and to its left.
		chaseCamera.transform.position = maggie.transform.position + maggie.transform.forward * 1.0f + maggie.transform.right * -1.3f + Vector3.up * 0.5f;
		chaseCamera.transform.rotation = Quaternion.LookRotation(maggie.transform.position - chaseCamera.transform.position);
		
		iTween.MoveTo(chaseCamera, iTween.Hash("y", 1.5f, "time", 9f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
	}
}
