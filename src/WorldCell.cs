using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One map square of the world grid. position equals its grid key; a null room means corridor or
/// empty space.
/// </summary>
public class WorldCell : AStarNode {

	public const int EMPTY = 0;
	public const int FLOOR = 1;
	public const int DOORWAY = 2;
	public const int DOORARCH = 3;

	public int type = EMPTY;
	public Vector2 position;
	public WorldRoom room;
	public WorldZone zone;
	public WorldZone lockedZoneDoor;
	public WorldCell doorLink;
	public bool coreCorridor;
	public bool locked;
	public List<AStarNode> neighbours = new List<AStarNode>();

	public WorldCell(int x, int y) {
		position = new Vector2(x, y);
	}

	public List<AStarNode> getNeighbours() {
		return neighbours;
	}

	/// <summary>
	/// A door lock and a zone lock are separate, so unlocking the zone leaves locked doors shut.
	/// </summary>
	public bool getLocked() {
		return locked || (zone != null && zone.isLocked());
	}

	public Vector2 getPosition() {
		return position;
	}
}
