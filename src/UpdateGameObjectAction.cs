/*
 * Writes the assigned fieldValue object under fieldName and succeeds.
 */
using UnityEngine;

public class UpdateGameObjectAction : Node {
	public string fieldName;
	public GameObject fieldValue;

	public UpdateGameObjectAction() {

	}

	public override int run(Blackboard blackboard) {
		blackboard.things[fieldName] = fieldValue;

		return C.SUCCESS;
	}
}
