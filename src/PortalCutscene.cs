/*
 * Cutscene at master_portal_explode. The camera starts in front of and below the portal, looks at
 * a point half a unit under it, and rises to a height of 1.6 over nine seconds. The orc is placed
 * three units in front, and demon_guardian is turned toward the camera.
 */
using UnityEngine;

public class PortalCutscene : Cutscene {
	
	public PortalCutscene(WorldModel world, GameObject chaseCamera, GameObject avatar) : base(world, chaseCamera, avatar){
		skipText = Strings.SKULL_SKIP;
    music = "Music/saviour_in_the_dark_shorter";
	}
	
	public override void play(){
		base.play();
		
		GameObject masterPortal = GameObject.Find("master_portal_explode");
		chaseCamera.transform.position = masterPortal.transform.position + masterPortal.transform.forward * 3.0f + masterPortal.transform.right * 0.75f - Vector3.up * 1f;
		chaseCamera.transform.rotation = Quaternion.LookRotation(masterPortal.transform.position + Vector3.up * -0.5f - chaseCamera.transform.position);
		
		iTween.MoveTo(chaseCamera, iTween.Hash("y", 1.6f, "time", 9f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
		
		// moving the orc close to the portal so that it can see the guardian
		avatar.transform.position = masterPortal.transform.position + masterPortal.transform.forward * 3;
		
		// looking at the camera
		GameObject guardian = GameObject.Find("demon_guardian");
		// Runs after the camera is placed, so the guardian faces the camera's starting point, not
		// where the tween ends.
		guardian.transform.rotation = Quaternion.LookRotation(chaseCamera.transform.position - guardian.transform.position);
		// Keeps only yaw so the guardian stays upright.
		guardian.transform.rotation = Quaternion.Euler(0, guardian.transform.rotation.eulerAngles.y, 0);
	}
}
