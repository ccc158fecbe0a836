/*
 * Succeeds when the object under targetName has a MobCombatController in its attacking state. The
 * target and its controller are looked up fresh on every run.
 */
using UnityEngine;

public class TargetAttackingCondition : Node {
	public string targetName = "target";

	public TargetAttackingCondition() {

	}

	public override int run(Blackboard blackboard) {
		GameObject target = (GameObject)blackboard.things[targetName];
		MobCombatController combat = target.GetComponent<MobCombatController>();

		if (combat.isAttackingState) {
			return C.SUCCESS;
		}

		return C.FAIL;
	}
}
