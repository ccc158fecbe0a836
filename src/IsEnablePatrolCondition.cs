/*
 * Succeeds when the blackboard's behaviour has enablePatrol set, and fails otherwise.
 */
using UnityEngine;

public class IsEnablePatrolCondition : Node {
	public IsEnablePatrolCondition() {

	}

	public override int run(Blackboard blackboard) {
		if (blackboard.behaviour.enablePatrol) {
			return C.SUCCESS;
		}
		return C.FAIL;
	}
}
