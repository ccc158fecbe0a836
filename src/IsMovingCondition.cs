/*
 * Succeeds while the parent's MobMovementController has a positive vertical speed; a speed of zero
 * or less fails.
 */
using UnityEngine;

public class IsMovingCondition : Node {
	private MobMovementController movement;

	public IsMovingCondition() {

	}

	public override int run(Blackboard blackboard) {
		// The controller is fetched on the first run and cached after that.
		if (movement == null) {
			movement = blackboard.parent.GetComponent<MobMovementController>();
		}

		if (movement.verticalSpeed > 0) {
			return C.SUCCESS;
		}

		return C.FAIL;
	}
}
