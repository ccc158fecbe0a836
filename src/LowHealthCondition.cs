/*
 * Succeeds when the parent Mob's hp is at or below threshold.
 */
using UnityEngine;

public class LowHealthCondition : Node {
	private Mob mob;
	public int threshold = 1;

	public LowHealthCondition() {

	}

	public override int run(Blackboard blackboard) {
		if (mob == null) {
			mob = blackboard.parent.GetComponent<Mob>();
		}

		// With the default threshold of 1, hp values of 1, 0 or below succeed.
		if (mob.hp <= threshold) {
			return C.SUCCESS;
		}

		return C.FAIL;
	}
}
