using UnityEngine;
using System.Collections.Generic;

public class WaypointLookAheadAction : Node {
	
	public string waypointName = "waypoint";
	public string routeName = "waypoints";
	
	public float eyesightHeight = 1.2f;
	
	public WaypointLookAheadAction(){
	}
	
	
	public override int run(Blackboard blackboard){

		Vector3 eyesight = new Vector3(blackboard.parent.transform.position.x, blackboard.parent.transform.position.y + eyesightHeight, blackboard.parent.transform.position.z);

		// The route list is shared and consumed in place; each visible waypoint is taken off the
		// front.
		List<GameObject> waypoints = (List<GameObject>)blackboard.things[routeName];
		// An empty route fails so the caller falls back to normal pathing.
		if (waypoints.Count > 0) {
			GameObject waypoint = waypoints[0];

			// This ray ends at the waypoint's own position, not raised to eye height like the
			// start.
			if (Physics.Linecast(eyesight, waypoint.transform.position, LayerMaskHelper.OnlyIncluding(Layers.Wall, Layers.Floor))) {
				// failure = this waypoint is NOT visible yet, so we want to use the normal A*
				return C.FAIL;
			} else {
				// success = this waypoint is visible, so here it's going to use LOOK_AHEAD!
				waypoints.RemoveAt(0);
				// Handing the waypoint over here is what the look-ahead steering reads next.
				blackboard.things[waypointName] = waypoint;
				return C.SUCCESS;
			}
		} else {
			return C.FAIL;
		}
	}
	
}
