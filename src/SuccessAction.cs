/*
 * Does nothing and always returns C.SUCCESS.
 */
using UnityEngine;

public class SuccessAction : Node {
	public SuccessAction() {

	}

	public override int run(Blackboard blackboard) {
		return C.SUCCESS;
	}
}
