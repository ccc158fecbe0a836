/*
 * Cutscene for the exit: it sets the ACH_JUNGLE Steam achievement, then places the camera 4.5
 * units in front of exit1, one up and half a unit left. It aims the camera level at the exit and
 * tweens it to a height of 1.5 over nine seconds.
 */
using UnityEngine;

public class ExitCutscene : Cutscene {
	
	public ExitCutscene(WorldModel world, GameObject chaseCamera, GameObject avatar) : base(world, chaseCamera, avatar){
		skipText = Strings.DOOR_SKIP;
    music = "Music/saviour_in_the_dark_shorter";
	}
	
	public override void play(){
		base.play();
		
		// ACHIEVEMENT
		_Steam.setSimpleAchievement("ACH_JUNGLE");
		
		// setting the camera in front of the exit and zooming in
		GameObject endDoor = GameObject.Find("exit1");

		chaseCamera.transform.position = endDoor.transform.position + endDoor.transform.forward * 4.5f + Vector3.up * 1f  + endDoor.transform.right * -0.5f;
		chaseCamera.transform.rotation = Quaternion.LookRotation(endDoor.transform.position + endDoor.transform.right * -0.5f - chaseCamera.transform.position);
		// Keeps only the yaw and roll of the aim, so the camera starts without pitch.
		chaseCamera.transform.rotation = Quaternion.Euler(0, chaseCamera.transform.rotation.eulerAngles.y, chaseCamera.transform.rotation.eulerAngles.z);
		
		iTween.MoveTo(chaseCamera, iTween.Hash("y", 1.5f, "time", 9f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
		
	}
}
