/*
 * Picks the first breadcrumb in the target's trail that is visible from this mob's eye height and
 * stores it under breadcrumbName. Fails when there is no target, the target has no
 * MobBreadcrumber, or no breadcrumb is visible.
 */
using UnityEngine;

public class TargetBreadcrumbsAction : Node {
	public float eyesightHeight = 1.2f;
	public string targetName = "target";
	public string breadcrumbName = "breadcrumb";

	public TargetBreadcrumbsAction() {

	}

	public override int run(Blackboard blackboard) {
		Vector3 eyesight = new Vector3(blackboard.parent.transform.position.x, blackboard.parent.transform.position.y + eyesightHeight, blackboard.parent.transform.position.z);
		GameObject obj = (GameObject)blackboard.things[targetName];
		if (obj == null) {
			return C.FAIL;
		}

		MobBreadcrumber breadcrumber = obj.GetComponent<MobBreadcrumber>();
		if (breadcrumber == null) {
			return C.FAIL;
		}
		// Trail order decides which visible crumb wins, and null entries are skipped.
		foreach (GameObject breadcrumb in breadcrumber.trail) {
			if (breadcrumb == null) {
				continue;
			}

			// A crumb counts as visible when no floor or wall collider lies on the line from the
			// eye to it.
			if (!Physics.Linecast(eyesight, breadcrumb.transform.position, LayerMaskHelper.OnlyIncluding(new int[] {
				Layers.Floor,
				Layers.Wall,
			}))) {
				blackboard.things[breadcrumbName] = breadcrumb;
				return C.SUCCESS;
			}
		}

		return C.FAIL;
	}
}
