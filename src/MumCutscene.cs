/*
 * Cutscene framing demon_fatty from 1.75 in front, 0.25 to the right and 1.75 up. The camera is
 * aimed at a point 0.66 above its origin, then lifted to a height of 3 over nine seconds.
 */
using UnityEngine;

public class MumCutscene : Cutscene {
	
	public MumCutscene(WorldModel world, GameObject chaseCamera, GameObject avatar) : base(world, chaseCamera, avatar){
		skipText = Strings.SKULL_SKIP;
    music = "Music/saviour_in_the_dark_shorter";
	}
	
	public override void play(){
		base.play();
		
		GameObject mum = GameObject.Find("demon_fatty");
		chaseCamera.transform.position = mum.transform.position + mum.transform.forward * 1.75f + mum.transform.right * 0.25f + Vector3.up * 1.75f;
		chaseCamera.transform.rotation = Quaternion.LookRotation(mum.transform.position + Vector3.up * 0.66f - chaseCamera.transform.position);
		
		iTween.MoveTo(chaseCamera, iTween.Hash("y", 3f, "time", 9f, "delay", 0, "easetype", iTween.EaseType.easeInOutCubic));
	}
}
