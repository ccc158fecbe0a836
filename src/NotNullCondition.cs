/*
 * Succeeds only when the blackboard has a fieldName entry whose value is not null.
 */
using UnityEngine;

public class NotNullCondition : Node {
	public string fieldName;

	public NotNullCondition() {

	}

	public override int run(Blackboard blackboard) {
		if (blackboard.things.ContainsKey(fieldName) && blackboard.things[fieldName] != null) {
			return C.SUCCESS;
		}
		return C.FAIL;
	}
}
