/*
 * Sets the fieldName entry to null and succeeds.
 */
using UnityEngine;

public class UpdateNullAction : Node {
	public string fieldName;

	public UpdateNullAction() {

	}

	public override int run(Blackboard blackboard) {
		blackboard.things[fieldName] = null;

		return C.SUCCESS;
	}
}
