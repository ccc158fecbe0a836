/*
 * Calls the behaviour's attack and always succeeds.
 */
using UnityEngine;

public class SwordAttackAction : Node {
	public SwordAttackAction() {

	}

	public override int run(Blackboard blackboard) {
		blackboard.behaviour.attack();
		return C.SUCCESS;
	}
}
