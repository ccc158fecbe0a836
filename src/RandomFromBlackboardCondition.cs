/*
 * Succeeds with a probability read from the blackboard entry whose key is held in threshold.
 */
using UnityEngine;
using System;

public class RandomFromBlackboardCondition : Node {
	public string threshold = "threshold";

	public RandomFromBlackboardCondition() {

	}

	public override int run(Blackboard blackboard) {
		// The stored value must be a boxed float between 0 and 1.
		float th = (float)blackboard.things[threshold];
		if (UnityEngine.Random.Range(0f, 1f) <= th) {
			return C.SUCCESS;
		}

		return C.FAIL;
	}
}
