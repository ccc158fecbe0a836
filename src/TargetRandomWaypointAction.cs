/*
 * Stores a randomly chosen activated waypoint from GameState under waypointName.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TargetRandomWaypointAction : Node {
	public string waypointName = "random_waypoint";
	private GameState gameState;

	public TargetRandomWaypointAction() {

	}

	void Start() {
		gameState = GameObject.Find("Game World").GetComponent<GameState>();
	}

	public override int run(Blackboard blackboard) {
		List<GameObject> waypoints = System.Linq.Enumerable.ToList(gameState.activatedWaypoints.Keys);
		// The integer Random.Range excludes its upper bound, so 4 waypoints give indexes 0 to 3.
		GameObject waypoint = waypoints[UnityEngine.Random.Range(0, waypoints.Count)];

		blackboard.things[waypointName] = waypoint;

		return C.SUCCESS;
	}
}
