/*
 * Succeeds only when the parent object's MobCombatController has a bow assigned, and fails
 * otherwise.
 */
using UnityEngine;

public class HasBowCondition : Node {
	private MobCombatController combat;

	public HasBowCondition() {

	}

	public override int run(Blackboard blackboard) {
		// The controller is looked up on the first run and reused after that.
		if (combat == null) {
			combat = blackboard.parent.GetComponent<MobCombatController>();
		}

		if (combat.bow != null) {
			return C.SUCCESS;
		}

		return C.FAIL;
	}
}
