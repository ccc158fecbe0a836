/*
 * Runs an A* search between the two waypoint objects named by the startNode and endNode blackboard
 * keys. When the path has at least two nodes, their GameObjects are stored as a list under
 * waypointsName.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PathfindWaypointsAction : Node {
	public string startNode;
	public string endNode;
	public string waypointsName;

	public PathfindWaypointsAction() {

	}

	public override int run(Blackboard blackboard) {
		Waypoint start = ((GameObject)blackboard.things[startNode]).GetComponent<Waypoint>();
		Waypoint end = ((GameObject)blackboard.things[endNode]).GetComponent<Waypoint>();

		AStarSearch search = new AStarSearch(start, end);
		List<AStarNode> nodes = search.getPath();

		// A path of zero or one node fails and leaves waypointsName unchanged.
		if (nodes.Count <= 1) {
			return C.FAIL;
		}

		List<GameObject> waypoints = new List<GameObject>();
		foreach (AStarNode node in nodes) {
			// Each node is cast to Waypoint, so the search must return Waypoint instances.
			waypoints.Add(((Waypoint)node).gameObject);
		}

		blackboard.things[waypointsName] = waypoints;

		return C.SUCCESS;
	}
}
