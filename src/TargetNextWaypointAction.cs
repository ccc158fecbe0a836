/*
 * Takes the first waypoint off the route list under routeName and stores it under waypointName.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TargetNextWaypointAction : Node {
	public string routeName = "waypoints";
	public string waypointName = "waypoint";

	public TargetNextWaypointAction() {

	}

	public override int run(Blackboard blackboard) {
		// The entry is cleared first, so an empty route leaves null there and the node fails.
		blackboard.things[waypointName] = null;

		List<GameObject> waypoints = (List<GameObject>)blackboard.things[routeName];
		if (waypoints.Count <= 0) {
			return C.FAIL;
		}

		GameObject waypoint = waypoints[0];
		// The shared route list is shortened in place, so each run moves one step along it.
		waypoints.RemoveAt(0);
		blackboard.things[waypointName] = waypoint;

		return C.SUCCESS;
	}
}
