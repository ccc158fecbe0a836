/*
 * Calls the behaviour's block and always succeeds.
 */
using UnityEngine;

public class ShieldBlockAction : Node {
	public ShieldBlockAction() {

	}

	public override int run(Blackboard blackboard) {
		blackboard.behaviour.block();
		return C.SUCCESS;
	}
}
