using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A* from start to end over getNeighbours, costed and guided by the straight distance between
/// positions. Locked nodes are never expanded, so they block every path through them.
/// </summary>
public class AStarSearch {

	private AStarNode start;
	private AStarNode end;

	public AStarSearch(AStarNode start, AStarNode end) {
		this.start = start;
		this.end = end;
	}

	/// <summary>
	/// The path runs from start to end, both included; it is empty when end cannot be reached.
	/// </summary>
	public List<AStarNode> getPath() {
		List<AStarNode> path = new List<AStarNode>();
		if(start == end) {
			path.Add(start);
			return path;
		}
		if(start.getLocked()) {
			return path;
		}

		Vector2 goal = end.getPosition();
		Dictionary<AStarNode, float> cost = new Dictionary<AStarNode, float>();
		Dictionary<AStarNode, AStarNode> cameFrom = new Dictionary<AStarNode, AStarNode>();
		HashSet<AStarNode> closed = new HashSet<AStarNode>();
		PriorityQueue<AStarNode, float> open = new PriorityQueue<AStarNode, float>();

		cost[start] = 0;
		open.Enqueue(start, Vector2.Distance(start.getPosition(), goal));

		while(open.Count > 0) {
			AStarNode node = open.Dequeue();
			if(node == end) {
				while(node != start) {
					path.Add(node);
					node = cameFrom[node];
				}
				path.Add(start);
				path.Reverse();
				return path;
			}
			if(!closed.Add(node)) {
				continue;
			}

			Vector2 position = node.getPosition();
			List<AStarNode> neighbours = node.getNeighbours();
			for(int i=0; i<neighbours.Count; i++) {
				AStarNode next = neighbours[i];
				if(next.getLocked() || closed.Contains(next)) {
					continue;
				}
				Vector2 nextPosition = next.getPosition();
				float nextCost = cost[node] + Vector2.Distance(position, nextPosition);
				float known;
				if(!cost.TryGetValue(next, out known) || nextCost < known) {
					cost[next] = nextCost;
					cameFrom[next] = node;
					open.Enqueue(next, nextCost + Vector2.Distance(nextPosition, goal));
				}
			}
		}

		return path;
	}
}
