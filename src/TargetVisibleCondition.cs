/*
 * Succeeds when no floor or wall collider blocks the line from this mob's eye height to the
 * target.
 */
using UnityEngine;

public class TargetVisibleCondition : Node {
	public string targetName;
	public float eyesightHeight = 1.2f;

	public TargetVisibleCondition() {

	}

	public override int run(Blackboard blackboard) {
		Vector3 eyesight = new Vector3(blackboard.parent.transform.position.x, blackboard.parent.transform.position.y + eyesightHeight, blackboard.parent.transform.position.z);

		GameObject target = (GameObject)blackboard.things[targetName];
		// The target entry must hold a GameObject, and the line ends at the target's pivot rather
		// than its eyes.
		if (!Physics.Linecast(eyesight, target.transform.position, LayerMaskHelper.OnlyIncluding(new int[] {
			Layers.Floor,
			Layers.Wall,
		}))) {
			return C.SUCCESS;
		}
		return C.FAIL;
	}
}
