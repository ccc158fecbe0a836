/*
 * Stores a random float between lower and upper (0.75 to 1.2 by default) under fieldName; either
 * end can be returned.
 */
using UnityEngine;
using System;

public class UpdateRandomFloatAction : Node {
	public string fieldName;
	public float lower = 0.75f;
	public float upper = 1.2f;

	public UpdateRandomFloatAction() {

	}

	public override int run(Blackboard blackboard) {
		blackboard.things[fieldName] = UnityEngine.Random.Range(lower, upper);

		return C.SUCCESS;
	}
}
