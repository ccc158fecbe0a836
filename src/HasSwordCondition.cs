/*
 * Succeeds only when the parent object's MobCombatController has a sword assigned, and fails
 * otherwise.
 */
using UnityEngine;

public class HasSwordCondition : Node {
	private MobCombatController combat;

	public HasSwordCondition() {

	}

	public override int run(Blackboard blackboard) {
		// The controller is looked up on the first run and reused after that.
		if (combat == null) {
			combat = blackboard.parent.GetComponent<MobCombatController>();
		}

		if (combat.sword != null) {
			return C.SUCCESS;
		}

		return C.FAIL;
	}
}
