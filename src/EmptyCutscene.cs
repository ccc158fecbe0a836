/*
 * Cutscene with no shot: play runs the base setup, then skips straight away.
 */
using UnityEngine;

public class EmptyCutscene : Cutscene {
	
	public EmptyCutscene(WorldModel world, GameObject chaseCamera, GameObject avatar) : base(world, chaseCamera, avatar){
	}
	
	public override void play(){
		base.play();
		
		skip();
		
		allowSkip = false;
	}
}
