/*
 * Picks the entry in the targets list that is closest to this mob by squared distance and stores
 * it under targetName.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetNearestMobAction : Node {
	public string targetsName = "targets";
	public string targetName = "target";

	public TargetNearestMobAction() {

	}

	public override int run(Blackboard blackboard) {
		List<GameObject> targets = (List<GameObject>)blackboard.things[targetsName];
		GameObject target = null;
		float distance = float.MaxValue;
		foreach (GameObject tar in targets) {
			Vector3 delta = (blackboard.parent.transform.position - tar.transform.position);
			float dist = delta.sqrMagnitude;
			// The strict less-than means the earlier entry wins a tie.
			if (dist < distance) {
				target = tar;
				distance = dist;
			}
		}

		// An empty list stores null here but still succeeds.
		blackboard.things[targetName] = target;

		return C.SUCCESS;
	}
}
