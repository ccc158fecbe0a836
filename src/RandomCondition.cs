/*
 * Succeeds with a probability of about threshold; for example, 0.5 succeeds half the time and 1
 * always succeeds.
 */
using UnityEngine;
using System;

public class RandomCondition : Node {
	public float threshold = 0.5f;

	public RandomCondition() {

	}

	public override int run(Blackboard blackboard) {
		if (UnityEngine.Random.Range(0f, 1f) <= threshold) {
			return C.SUCCESS;
		}

		return C.FAIL;
	}
}
