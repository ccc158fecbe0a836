/*
 * Succeeds when floor or wall geometry lies directly ahead of the mob. A sphere of radius
 * rayThickness/2 is cast forward from legHeight above the mob's position.
 */
using UnityEngine;

public class PathBlockedCondition : Node {
	public float legHeight = 0.35f;
	public float rayDistance = 0.5f;
	public float rayThickness = 0.66f;

	public PathBlockedCondition() {

	}

	public override int run(Blackboard blackboard) {
		Vector3 leg = new Vector3(blackboard.parent.transform.position.x, blackboard.parent.transform.position.y + legHeight, blackboard.parent.transform.position.z);
		// The sweep distance is rayThickness, so with defaults a 0.33-radius sphere travels 0.66
		// units.
		if (Physics.SphereCast(new Ray(leg, blackboard.parent.transform.forward), rayThickness * 0.5f, rayThickness, LayerMaskHelper.OnlyIncluding(new int[] {
			Layers.Floor,
			Layers.Wall,
		}))) {
			return C.SUCCESS;
		}

		return C.FAIL;
	}
}
