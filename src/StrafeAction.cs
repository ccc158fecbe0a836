/*
 * Copies the float stored under dirName into the behaviour's horizontal speed; the entry must be a
 * boxed float.
 */
using UnityEngine;

public class StrafeAction : Node {
	public string dirName = "strafe";

	public StrafeAction() {

	}

	public override int run(Blackboard blackboard) {
		float dir = ((float)blackboard.things[dirName]);
		blackboard.behaviour.setHorizontalSpeed(dir);

		return C.SUCCESS;
	}
}
