/*
 * Copies the target object's current position into the goal entry; the goal is a Vector3 value and
 * does not follow the target afterwards.
 */
using UnityEngine;

public class TargetMobToGoalAction : Node {
	public string targetName = "target";
	public string goalName = "goal";

	public TargetMobToGoalAction() {

	}

	public override int run (Blackboard blackboard) {
		GameObject target = (GameObject)blackboard.things[targetName];
		blackboard.things[goalName] = target.transform.position;
		return C.SUCCESS;
	}
}
