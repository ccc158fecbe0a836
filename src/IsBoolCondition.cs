/*
 * Compares the bool stored on the blackboard under fieldName with fieldValue, and succeeds on a
 * match.
 */
using UnityEngine;

public class IsBoolCondition : Node {
	public string fieldName;
	public bool fieldValue;

	public IsBoolCondition() {

	}

	public override int run(Blackboard blackboard) {
		// The unboxing cast requires the stored value to be a bool.
		return (bool)blackboard.things[fieldName] == fieldValue ? C.SUCCESS : C.FAIL;
	}
}
