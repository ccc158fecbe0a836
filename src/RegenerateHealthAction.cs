/*
 * Adds amount to the parent Mob's hp and caps the result at maxHp.
 */
using UnityEngine;

public class RegenerateHealthAction : Node {
	private Mob mob;
	public int amount = 999;

	public RegenerateHealthAction() {

	}

	public override int run(Blackboard blackboard) {
		if (mob == null) {
			mob = blackboard.parent.GetComponent<Mob>();
		}

		mob.hp += amount;
		// For example, hp 3 plus 999 gives 1002, which is clamped to a maxHp of 10.
		if (mob.hp > mob.maxHp) {
			mob.hp = mob.maxHp;
		}

		return C.SUCCESS;
	}
}
