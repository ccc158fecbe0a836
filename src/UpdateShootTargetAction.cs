/*
 * Passes the target entry to the behaviour's updateShootTarget and succeeds.
 */
using UnityEngine;

public class UpdateShootTargetAction : Node {
	public string targetName = "target";

	public UpdateShootTargetAction() {

	}

	public override int run(Blackboard blackboard) {
		// The as cast gives null instead of throwing when the entry is not a GameObject.
		var target = blackboard.things[targetName] as GameObject;
		blackboard.behaviour.updateShootTarget(target);
		return C.SUCCESS;
	}
}
