/*
 * Writes fieldValue under fieldName as a boxed bool and succeeds.
 */
using UnityEngine;

public class UpdateBoolAction : Node {
	public string fieldName;
	public bool fieldValue;

	public UpdateBoolAction() {

	}

	public override int run(Blackboard blackboard) {
		blackboard.things[fieldName] = fieldValue;

		return C.SUCCESS;
	}
}
