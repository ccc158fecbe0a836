/*
 * Calls the behaviour's unblock and always succeeds.
 */
using UnityEngine;

public class ShieldUnblockAction : Node {
	public ShieldUnblockAction() {

	}

	public override int run(Blackboard blackboard) {
		blackboard.behaviour.unblock();
		return C.SUCCESS;
	}
}
