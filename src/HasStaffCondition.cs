/*
 * Succeeds only when the parent object's MobCombatController has a staff assigned, and fails
 * otherwise.
 */
using UnityEngine;

public class HasStaffCondition : Node {
	private MobCombatController combat;

	public HasStaffCondition() {

	}

	public override int run(Blackboard blackboard) {
		// The controller is looked up on the first run and reused after that.
		if (combat == null) {
			combat = blackboard.parent.GetComponent<MobCombatController>();
		}

		if (combat.staff != null) {
			return C.SUCCESS;
		}

		return C.FAIL;
	}
}
