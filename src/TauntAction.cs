/*
 * Passes animationName to the behaviour's taunt and always succeeds.
 */
using UnityEngine;

public class TauntAction : Node {
	public string animationName = "screaming";

	public TauntAction() {

	}

	public override int run(Blackboard blackboard) {
		blackboard.behaviour.taunt(animationName);
		return C.SUCCESS;
	}
}
