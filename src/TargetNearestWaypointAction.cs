/*
 * Finds the activated waypoint nearest to this mob among those in line of sight from its eye
 * height, and stores it under waypointName. The waypoints come from the GameState found in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetNearestWaypointAction : Node {
	public string waypointName = "nearest_waypoint";
	public float eyesightHeight = 1.2f;
	private GameState gameState;

	public TargetNearestWaypointAction() {

	}

	void Start() {
		gameState = GameObject.Find("Game World").GetComponent<GameState>();
	}

	public override int run(Blackboard blackboard) {
		Vector3 eyesight = new Vector3(blackboard.parent.transform.position.x, blackboard.parent.transform.position.y + eyesightHeight, blackboard.parent.transform.position.z);
		List<GameObject> validWaypoints = new List<GameObject>();

		List<GameObject> waypoints = System.Linq.Enumerable.ToList(gameState.activatedWaypoints.Keys);
		foreach (GameObject waypoint in waypoints) {
			// A waypoint is kept only when the line from the eye to it hits no floor or wall.
			if (!Physics.Linecast(eyesight, waypoint.transform.position, LayerMaskHelper.OnlyIncluding(new int[] {
				Layers.Floor,
				Layers.Wall,
			}))) {
				validWaypoints.Add(waypoint);
			}
		}

		GameObject nearestWaypoint = null;
		// Starting at float.MaxValue makes the first visible waypoint win the first comparison.
		float nearestWaypointDistance = float.MaxValue;

		foreach (GameObject waypoint in validWaypoints) {
			Vector3 delta = (blackboard.parent.transform.position - waypoint.transform.position);
			float distance = delta.sqrMagnitude;

			if (distance < nearestWaypointDistance) {
				nearestWaypointDistance = distance;
				nearestWaypoint = waypoint;
			}
		}

		// On failure nothing is written, so any earlier value under waypointName stays.
		if (nearestWaypoint == null) {
			return C.FAIL;
		}
		blackboard.things[waypointName] = nearestWaypoint;

		return C.SUCCESS;
	}
}
