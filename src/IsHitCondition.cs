/*
 * Succeeds when the behaviour's getJustHit reports true, and fails otherwise.
 */
using UnityEngine;

public class IsHitCondition : Node {
	public IsHitCondition() {

	}

	public override int run(Blackboard blackboard) {
		if (blackboard.behaviour.getJustHit()) {
			return C.SUCCESS;
		}
		return C.FAIL;
	}
}
