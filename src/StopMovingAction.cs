/*
 * Sets both speed components of the behaviour to zero and succeeds.
 */
using UnityEngine;

public class StopMovingAction : Node {
	public StopMovingAction() {

	}

	public override int run(Blackboard blackboard) {
		blackboard.behaviour.setSpeed(0.0f, 0.0f);
		return C.SUCCESS;
	}
}
