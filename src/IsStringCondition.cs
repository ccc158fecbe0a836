/*
 * Succeeds when the blackboard string under fieldName equals fieldValue, and fails otherwise.
 */
using UnityEngine;

public class IsStringCondition : Node {
	public string fieldName;
	public string fieldValue;

	public IsStringCondition() {

	}

	public override int run(Blackboard blackboard) {
		// String == compares contents, so two nulls also count as a match.
		return (string)blackboard.things[fieldName] == fieldValue ? C.SUCCESS : C.FAIL;
	}
}
