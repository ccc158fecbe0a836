/*
 * Clears the target and goal entries by setting both keys to null, then succeeds.
 */
using UnityEngine;

public class RemoveTargetAction : Node {
	public string target = "hostile_target";
	public string goal = "hostile_goal";

	public RemoveTargetAction() {

	}

	public override int run(Blackboard blackboard) {
		blackboard.things[target] = null;
		blackboard.things[goal] = null;
		return C.SUCCESS;
	}
}
