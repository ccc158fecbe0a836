/*
 * Finds the activated waypoint nearest to a target object, using only waypoints that the target
 * could see from eyesightHeight above its position, and stores it under waypointName.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetNearestWaypointToTargetAction : Node {
	private GameState gameState;

	public string targetName = "nearby_invisible_hostile";
	public string waypointName = "nearest_hostile_waypoint";
	public float eyesightHeight = 1.2f;

	public TargetNearestWaypointToTargetAction() {

	}

	void Start() {
		gameState = GameObject.Find("Game World").GetComponent<GameState>();
	}

	public override int run(Blackboard blackboard) {
		GameObject target = (GameObject)blackboard.things[targetName];

		// The eye point here is the target's, not this mob's; the target entry must hold a
		// GameObject.
		Vector3 eyesight = new Vector3(target.transform.position.x, target.transform.position.y + eyesightHeight, target.transform.position.z);
		List<GameObject> validWaypoints = new List<GameObject>();

		List<GameObject> waypoints = System.Linq.Enumerable.ToList(gameState.activatedWaypoints.Keys);
		foreach (GameObject waypoint in waypoints) {
			if (!Physics.Linecast(eyesight, waypoint.transform.position, LayerMaskHelper.OnlyIncluding(new int[] {
				Layers.Floor,
				Layers.Wall,
			}))) {
				validWaypoints.Add(waypoint);
			}
		}

		GameObject nearestWaypoint = null;
		float nearestWaypointDistance = float.MaxValue;

		foreach (GameObject waypoint in validWaypoints) {
			// Distance is measured from the target's base position, not from its eye point.
			Vector3 delta = (target.transform.position - waypoint.transform.position);
			float distance = delta.sqrMagnitude;

			if (distance < nearestWaypointDistance) {
				nearestWaypointDistance = distance;
				nearestWaypoint = waypoint;
			}
		}

		// When no waypoint is visible, this fails and leaves waypointName unchanged.
		if (nearestWaypoint == null) {
			return C.FAIL;
		}
		blackboard.things[waypointName] = nearestWaypoint;

		return C.SUCCESS;
	}
}
