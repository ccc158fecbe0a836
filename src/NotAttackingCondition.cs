/*
 * Inverts the combat controller's attacking flag: it fails while isAttackingState is set and
 * succeeds otherwise.
 */
using UnityEngine;

public class NotAttackingCondition : Node {
	private MobCombatController combat;

	public NotAttackingCondition() {

	}

	public override int run(Blackboard blackboard) {
		if (combat == null) {
			combat = blackboard.parent.GetComponent<MobCombatController>();
		}

		if (combat.isAttackingState) {
			return C.FAIL;
		}
		return C.SUCCESS;
	}
}
