/*
 * Cutscene framing stone_skull from 1.5 in front, 1.5 to the right and half a unit below its
 * origin. The camera is aimed level at the skull, then raised to a height of 1 over nine seconds.
 */
using UnityEngine;

public class SkullCutscene : Cutscene {
	
	public SkullCutscene(WorldModel world, GameObject chaseCamera, GameObject avatar) : base(world, chaseCamera, avatar){
		skipText = Strings.SKULL_SKIP;
    music = "Music/saviour_in_the_dark_shorter";
	}
	
	public override void play(){
		base.play();
		
		// setting the camera in front of the skull and zooming in
		GameObject skull = GameObject.Find("stone_skull");
		chaseCamera.transform.position = skull.transform.position + skull.transform.forward * 1.5f + skull.transform.right * 1.5f + Vector3.up * (-0.5f);
		chaseCamera.transform.rotation = Quaternion.LookRotation(skull.transform.position - chaseCamera.transform.position);
		// Discards pitch; from below the skull, the look rotation would otherwise tilt upward.
		chaseCamera.transform.rotation = Quaternion.Euler(0, chaseCamera.transform.rotation.eulerAngles.y, chaseCamera.transform.rotation.eulerAngles.z);
		
		// animating the camera
		iTween.MoveTo(chaseCamera, iTween.Hash("y", 1f, "time", 9f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
	}
}
