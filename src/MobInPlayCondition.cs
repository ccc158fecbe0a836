/*
 * Succeeds when the parent's Mob is flagged inPlay; the Mob component is fetched once and then
 * cached.
 */
using UnityEngine;

public class MobInPlayCondition : Node {
	private Mob mob;

	public MobInPlayCondition() {

	}

	public override int run(Blackboard blackboard) {
		if (mob == null) {
			mob = blackboard.parent.GetComponent<Mob>();
		}

		if (mob.inPlay) {
			return C.SUCCESS;
		}

		return C.FAIL;
	}
}
