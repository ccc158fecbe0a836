/*
 * Cutscene framing skeleton_king. The camera starts 1.75 in front, 1.5 to the right and 0.5 up,
 * aimed at the king's origin, then rises to a height of 1.5 over nine seconds.
 */
using UnityEngine;

public class KingCutscene : Cutscene {
	
	public KingCutscene(WorldModel world, GameObject chaseCamera, GameObject avatar) : base(world, chaseCamera, avatar){
		skipText = Strings.SKULL_SKIP;
    music = "Music/saviour_in_the_dark_shorter";
	}
	
	public override void play(){
		base.play();
		
		// setting the camera in front of the king and zooming in
		GameObject king = GameObject.Find("skeleton_king");
		chaseCamera.transform.position = king.transform.position + king.transform.forward * 1.75f + king.transform.right * 1.5f + Vector3.up * 0.5f;
		chaseCamera.transform.rotation = Quaternion.LookRotation(king.transform.position - chaseCamera.transform.position);
		
		// Only y is tweened, so x and z stay at the starting offset.
		iTween.MoveTo(chaseCamera, iTween.Hash("y", 1.5f, "time", 9f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
	}
}
