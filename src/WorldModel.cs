using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The generated dungeon. grid is keyed "x,y" and covers every cell inside boundary; rooms, zones
/// and the core path are filled in by WorldGen and FeatureGen, the rest by WorldRenderer.
/// </summary>
public class WorldModel {

	public string name;
	public Rect boundary;
	public Dictionary<string, WorldCell> grid = new Dictionary<string, WorldCell>();
	public List<WorldRoom> rooms = new List<WorldRoom>();
	public WorldRoom entrance;
	public WorldRoom exit;
	public Dictionary<WorldCell, WorldCell> coreCells = new Dictionary<WorldCell, WorldCell>();
	public Dictionary<WorldRoom, WorldRoom> coreRooms = new Dictionary<WorldRoom, WorldRoom>();
	public List<WorldZone> zones = new List<WorldZone>();
	public WorldZone coreZone;
	public WorldZone lastZone;
	public List<Vector2> corridorWaypoints = new List<Vector2>();
	public float autoMapCellSize;
	public Vector2 startingDoorPosition;
	public WorldEnvironment environment;
	public Level level;
}
