/*
 * Cutscene that puts the camera two units behind the end door's forward side, half a unit up and
 * half a unit left, aims it level at the door, and tweens it to a height of 1 over nine seconds.
 */
using UnityEngine;

public class DoorCutscene : Cutscene {
	
	public DoorCutscene(WorldModel world, GameObject chaseCamera, GameObject avatar) : base(world, chaseCamera, avatar){
		skipText = Strings.DOOR_SKIP;
    music = "Music/saviour_in_the_dark_shorter";
	}
	
	public override void play(){
		base.play();
		
		// setting the camera in front of the door and zooming in
		GameObject endDoor = GameObject.Find("end_door");

		chaseCamera.transform.position = endDoor.transform.position + endDoor.transform.forward * -2f + Vector3.up * 0.5f + endDoor.transform.right * -0.5f;
		chaseCamera.transform.rotation = Quaternion.LookRotation(endDoor.transform.position + endDoor.transform.right * -0.5f - chaseCamera.transform.position);
		// Drops the pitch from the look rotation and keeps only yaw and roll, so the camera starts
		// level.
		chaseCamera.transform.rotation = Quaternion.Euler(0, chaseCamera.transform.rotation.eulerAngles.y, chaseCamera.transform.rotation.eulerAngles.z);
		
		iTween.MoveTo(chaseCamera, iTween.Hash("y", 1f, "time", 9f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
		
	}
}
