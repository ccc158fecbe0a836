/*
 * Cutscene that places the camera in front of and above the stone skull, aims it below the skull's
 * parent, and eases it to a height of 2.5 over nine seconds while the orc dance music player's
 * playlist runs.
 */
using UnityEngine;

public class DancingCutscene : Cutscene {
	
	public DancingCutscene(WorldModel world, GameObject chaseCamera, GameObject avatar) : base(world, chaseCamera, avatar){
		skipText = Strings.SKULL_SKIP;
		// Music stays empty, so base.play uses this named player.
		musicPlayerName = "Orc Dance Music Player";
	}
	
	public override void play(){
		base.play();
		
		// setting the camera in front of the skull and zooming in
		GameObject skull = GameObject.Find("stone_skull");
		chaseCamera.transform.position = skull.transform.position + skull.transform.forward * 1.5f + skull.transform.right * 1.5f + Vector3.up * 1.5f;
		chaseCamera.transform.rotation = Quaternion.LookRotation(skull.transform.parent.position + Vector3.up * -1 - chaseCamera.transform.position);
		iTween.MoveTo(chaseCamera, iTween.Hash("y", 2.5f, "time", 9f, "delay", 0, "easetype", iTween.EaseType.easeOutCubic));
	}
}
