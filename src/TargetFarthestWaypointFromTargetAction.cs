/*
 * Chooses, among the activated waypoints that this mob can see, the one farthest from a target,
 * and stores it under waypointName. The waypoints come from the GameState on the Game World
 * object, which must be set by Start before run is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetFarthestWaypointFromTargetAction : Node {
	public string targetName;
	public string waypointName;
	public float eyesightHeight = 1.2f;
	private GameState gameState;

	public TargetFarthestWaypointFromTargetAction() {

	}

	void Start() {
		gameState = GameObject.Find("Game World").GetComponent<GameState>();
	}

	public override int run(Blackboard blackboard) {
		GameObject target = (GameObject)blackboard.things[targetName];
		if (target == null) {
			return C.FAIL;
		}

		Vector3 eyesight = new Vector3(blackboard.parent.transform.position.x, blackboard.parent.transform.position.y + eyesightHeight, blackboard.parent.transform.position.z);
		List<GameObject> validWaypoints = new List<GameObject>();

		// The keys are copied into a list before the loop.
		List<GameObject> waypoints = System.Linq.Enumerable.ToList(gameState.activatedWaypoints.Keys);
		foreach (GameObject waypoint in waypoints) {
			// A waypoint is kept when the line from this mob's eye to it hits no floor or wall.
			if (!Physics.Linecast(eyesight, waypoint.transform.position, LayerMaskHelper.OnlyIncluding(new int[] {
				Layers.Floor,
				Layers.Wall,
			}))) {
				validWaypoints.Add(waypoint);
			}
		}

		GameObject farthestWaypoint = null;
		// Squared distances keep the same order without a square root. Because the starting value
		// is 0, a waypoint exactly on the target is never chosen.
		float farthestWaypointDistance = 0f;

		foreach (GameObject waypoint in validWaypoints) {
			Vector3 delta = (target.transform.position - waypoint.transform.position);
			float distance = delta.sqrMagnitude;

			if (distance > farthestWaypointDistance) {
				farthestWaypointDistance = distance;
				farthestWaypoint = waypoint;
			}
		}

		// When no waypoint is visible, this stores null and still succeeds.
		blackboard.things[waypointName] = farthestWaypoint;

		return C.SUCCESS;
	}
}
