/*
 * Behaviour node that checks a remembered goal position in the blackboard. It fails if walls or
 * floor block the line between eye-height points above the mob and the goal. It also fails, and
 * forgets the goal, once the goal is reached, and it succeeds otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class UseLastGoalAction : Node {
	
	public string goalName = "goal";		// so if the orc passes near something he was looking at, he will go there
	public float goalReachProximity = 0.25f;		// '25cm'
	public float eyesightHeight = 1.2f;
	
	public UseLastGoalAction(){
	}
	
	
	public override int run(Blackboard blackboard){
		
		Vector3 goalPos = (Vector3)blackboard.things[goalName];

		Vector3 eyesight = new Vector3(blackboard.parent.transform.position.x, blackboard.parent.transform.position.y + eyesightHeight, blackboard.parent.transform.position.z);
		Vector3 goal = new Vector3(goalPos.x, goalPos.y + eyesightHeight, goalPos.z);

		if (Physics.Linecast(eyesight, goal, LayerMaskHelper.OnlyIncluding(Layers.Wall, Layers.Floor))) {
			return C.FAIL;
		} else if ((goalPos - blackboard.parent.transform.position).sqrMagnitude <= goalReachProximity){
			blackboard.things.Remove(goalName);
			return C.FAIL;
		} else {

			return C.SUCCESS;
		}
	}
	
}
