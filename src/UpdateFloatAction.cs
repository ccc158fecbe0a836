/*
 * Writes fieldValue under fieldName as a boxed float and succeeds.
 */
using UnityEngine;

public class UpdateFloatAction : Node {
	public string fieldName;
	public float fieldValue;

	public UpdateFloatAction() {

	}

	public override int run(Blackboard blackboard) {
		blackboard.things[fieldName] = fieldValue;

		return C.SUCCESS;
	}
}
