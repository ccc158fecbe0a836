/*
 * Succeeds when the target is missing or its Mob's hp is zero or less.
 */
using UnityEngine;

public class TargetDeadCondition : Node {
	public string targetName = "target";

	public TargetDeadCondition() {

	}

	public override int run(Blackboard blackboard) {
		GameObject target = (GameObject)blackboard.things[targetName];

		// On success the entry is cleared, so later nodes see no target.
		if (target == null || target.GetComponent<Mob>().hp <= 0) {
			blackboard.things[targetName] = null;
			return C.SUCCESS;
		}

		return C.FAIL;
	}
}
