/*
 * Narrows the objects listed under inputTargetsName to those whose own AI blackboard has
 * alertedName set to true, and keeps them in a list under outputTargetName. Succeeds when at least
 * one object is alerted.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetAlertedMobsAction : Node {
	public string inputTargetsName = "nearby_friendlies";
	public string outputTargetName = "alerted_friendlies";
	public string alertedName = "hostile_alert";

	public TargetAlertedMobsAction() {

	}

	public override int run(Blackboard blackboard) {
		List<GameObject> stored;

		// The output list is created once and then reused, cleared on each run, so holders of it
		// see the update in place.
		if (!blackboard.things.ContainsKey(outputTargetName)) {
			stored = new List<GameObject>();
			blackboard.things[outputTargetName] = stored;
		}

		stored = (List<GameObject>)blackboard.things[outputTargetName];
		stored.Clear();

		List<GameObject> targets = (List<GameObject>)blackboard.things[inputTargetsName];
		foreach (GameObject target in targets) {
			// Each target needs a child named ai that carries a BehaviourTree; that target's own
			// blackboard is read, not this one.
			Blackboard bb = target.transform.Find("ai").gameObject.GetComponent<BehaviourTree>().blackboard;
			// A missing key counts as not alerted.
			if (bb.things.ContainsKey(alertedName) && (bool)bb.things[alertedName]) {
				// they are alerted
				stored.Add(target);
			}
		}

		return stored.Count > 0 ? C.SUCCESS : C.FAIL;
	}
}
