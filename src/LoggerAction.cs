/*
 * Writes message to the Unity console and always succeeds.
 */
using UnityEngine;

public class LoggerAction : Node {
	public string message = "something";

	public LoggerAction() {

	}

	public override int run(Blackboard blackboard) {
		Debug.Log(message);
		return C.SUCCESS;
	}
}
