using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A node that AStarSearch can walk: its linked nodes, whether it is closed off, and its 2D map
/// position.
/// </summary>
public interface AStarNode {

	List<AStarNode> getNeighbours();

	bool getLocked();

	Vector2 getPosition();
}
