/*
 * Writes fieldValue under fieldName as a string and succeeds.
 */
using UnityEngine;

public class UpdateStringAction : Node {
	public string fieldName;
	public string fieldValue;

	public UpdateStringAction() {

	}

	public override int run(Blackboard blackboard) {
		blackboard.things[fieldName] = fieldValue;

		return C.SUCCESS;
	}
}
