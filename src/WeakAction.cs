/*
 * Behaviour node that calls the blackboard behaviour's weak() and always succeeds.
 */
using UnityEngine;

public class WeakAction : Node {
	
	public WeakAction(){
	}
	
	
	public override int run(Blackboard blackboard){
		
		blackboard.behaviour.weak();
		
		return C.SUCCESS;
	}
	
}
