/*
 * Succeeds only when the parent object's MobCombatController has a shield assigned, and fails
 * otherwise.
 */
using UnityEngine;

public class HasShieldCondition : Node {
	private MobCombatController combat;

	public HasShieldCondition() {

	}

	public override int run(Blackboard blackboard) {
		// The controller is looked up on the first run and reused after that.
		if (combat == null) {
			combat = blackboard.parent.GetComponent<MobCombatController>();
		}

		if (combat.shield != null) {
			return C.SUCCESS;
		}

		return C.FAIL;
	}
}
