/*
 * Builds the floor as coroutines. renderFloors fits the floor collider to the world boundary, then
 * visits every boundary cell. Filled cells get a random floor tile, with dividers and hub pieces
 * where a corridor cell meets a core corridor. Empty cells that touch filled ones get an empty
 * tile. renderCorridorWaypoints then spawns a waypoint per world.corridorWaypoints entry into
 * gameState.allWaypoints. It clears world and parent, so it must run after renderFloors. Both
 * report progress to ProgressTracker and yield periodically.
 */
using System.Collections;
using UnityEngine;

public class FloorRenderer {

	/// <summary>
	/// world and parent are nulled at the end of renderCorridorWaypoints; nothing may use them
	/// afterwards.
	/// </summary>
	private       WorldModel     world;
	private       GameObject     parent;
	private       GameState      gameState;
	private       Level          level;

	public FloorRenderer (WorldModel world, GameObject parent, Level level) {
		this.world  = world;
		this.parent = parent;
		this.level  = level;

		// The GameState on "Game World" is looked up once here; only renderCorridorWaypoints uses
		// it.
		gameState = GameObject.Find("Game World").GetComponent<GameState>();
	}

	public IEnumerator renderFloors () {
		Debug.Log("Rendering floors...");
		yield return null;

		GameObject floorCollider = GameObject.Find("Floor Collider");
		// Position and scale are the boundary doubled, with y negated into z like every tile
		// below. A boundary at (-5,3) sized 40×30 puts the collider at (-10, 0, -6) scaled (80, 1,
		// 60).
		floorCollider.transform.position = new Vector3(world.boundary.x * 2f, 0f, -world.boundary.y * 2f);
		floorCollider.transform.localScale = new Vector3(world.boundary.width * 2f, 1f, world.boundary.height * 2f);

		int iterationsBeforeYield   = 0;
		int iterations              = 0;

		// Iterates over integer cells, reading each as world.grid["x,y"].
		for (int x = (int)world.boundary.x; x < world.boundary.x + world.boundary.width; x++) {
			for (int y = (int)world.boundary.y; y < world.boundary.y + world.boundary.height; y++) {
				
				WorldCell worldCell = world.grid[x + "," + y];

				if (worldCell.type != WorldCell.EMPTY) {

					string prefix    = string.Empty;
					int    floorType = 0;

					// Room cells and core corridor cells use the core tile set; every other filled
					// cell uses the corridor set. level.poshFloors switches which type count
					// bounds the random pick.
					if (worldCell.coreCorridor || worldCell.room != null) {
						prefix    = "core";
						floorType = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * ((level.poshFloors) ? world.environment.numPoshFloorTypes : world.environment.numCoreFloorTypes));
					}
					else {
						prefix    = "corridor";
						floorType = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * ((level.poshFloors) ? world.environment.numPoshCorridorFloorTypes : world.environment.numCorridorFloorTypes));
					}

					// The posh prefix wraps the chosen name, e.g. "posh_core" or "posh_corridor".
					if (level.poshFloors) prefix = "posh_" + prefix;

					// Indices are padded to two digits: type 3 gives "_floor_tile_03", while type
					// 12 gives "_floor_tile_12".
					string digit = "0";
					if (floorType > 9) digit = string.Empty;

					GameObject floor = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Floors/" + prefix + "_floor_tile_" + digit + floorType);
					floor.transform.parent = parent.transform;
					// Tiles sit at cell centres; cell (4,7) becomes (4.5, 0, -7.5).
					floor.transform.Translate(x + 0.5f, 0f, -(y + 0.5f));

					// Both "corridor" and "posh_corridor" match, so both get divider handling.
					if (prefix.Contains("corridor")) {

						WorldCell temp = null;

						// The y-1 neighbour is the north side. If it is a core corridor, a north
						// divider is placed. A corner hub is added on each side where the side
						// neighbour is a core corridor, or where the diagonal north-side neighbour
						// is not.
						temp = world.grid[(int)worldCell.position.x     + "," + ((int)(worldCell.position.y - 1))];
						if (temp.coreCorridor) {
							placeFloorDivider(Angles.NORTH_DIVIDER_ANGLE, x, y);
							temp = world.grid[((int)(worldCell.position.x - 1)) + "," + (int)worldCell.position.y    ];
							if (temp.coreCorridor) placeFloorDividerHub(Angles.TOP_LEFT_DIVIDER_HUB_ANGLE, x, y);
							temp = world.grid[((int)(worldCell.position.x - 1)) + "," + ((int)(worldCell.position.y - 1))];
							if (!temp.coreCorridor) placeFloorDividerHub(Angles.TOP_LEFT_DIVIDER_HUB_ANGLE, x, y);
							temp = world.grid[((int)(worldCell.position.x + 1)) + "," + (int)worldCell.position.y    ];
							if (temp.coreCorridor) placeFloorDividerHub(Angles.TOP_RIGHT_DIVIDER_HUB_ANGLE, x, y);
							temp = world.grid[((int)(worldCell.position.x + 1)) + "," + ((int)(worldCell.position.y - 1))];
							if (!temp.coreCorridor) placeFloorDividerHub(Angles.TOP_RIGHT_DIVIDER_HUB_ANGLE, x, y);
						}

						// The same test is mirrored for the y+1 (south) neighbour, using its
						// bottom-corner hubs.
						temp = world.grid[(int)worldCell.position.x     + "," + ((int)(worldCell.position.y + 1))];
						if (temp.coreCorridor) {
							placeFloorDivider(Angles.SOUTH_DIVIDER_ANGLE, x, y);
							temp = world.grid[((int)(worldCell.position.x - 1)) + "," + (int)worldCell.position.y    ];
							if (temp.coreCorridor) placeFloorDividerHub(Angles.BOTTOM_LEFT_DIVIDER_HUB_ANGLE, x, y);
							temp = world.grid[((int)(worldCell.position.x - 1)) + "," + ((int)(worldCell.position.y + 1))];
							if (!temp.coreCorridor) placeFloorDividerHub(Angles.BOTTOM_LEFT_DIVIDER_HUB_ANGLE, x, y);
							temp = world.grid[((int)(worldCell.position.x + 1)) + "," + (int)worldCell.position.y    ];
							if (temp.coreCorridor) placeFloorDividerHub(Angles.BOTTOM_RIGHT_DIVIDER_HUB_ANGLE, x, y);
							temp = world.grid[((int)(worldCell.position.x + 1)) + "," + ((int)(worldCell.position.y + 1))];
							if (!temp.coreCorridor) placeFloorDividerHub(Angles.BOTTOM_RIGHT_DIVIDER_HUB_ANGLE, x, y);
						}

						// East and west neighbours get plain dividers only, with no hubs.
						temp = world.grid[((int)(worldCell.position.x + 1)) + "," + (int)worldCell.position.y    ];
						if (temp.coreCorridor) placeFloorDivider(Angles.EAST_DIVIDER_ANGLE, x, y);

						temp = world.grid[((int)(worldCell.position.x - 1)) + "," + (int)worldCell.position.y    ];
						if (temp.coreCorridor) placeFloorDivider(Angles.WEST_DIVIDER_ANGLE, x, y);

					}

				}
				else {

					// Each ternary keeps the current value when a neighbour is empty and sets true
					// otherwise. The result is true if any of the eight neighbours is a non-empty
					// grid cell, whatever the order of the checks.
					bool createEmpty = false;

					createEmpty = (cellIsEmpty((x + 1) + "," + ( y    ))) ? createEmpty : true;
					createEmpty = (cellIsEmpty((x - 1) + "," + ( y    ))) ? createEmpty : true;
					createEmpty = (cellIsEmpty( x      + "," + (y + 1))) ? createEmpty : true;
					createEmpty = (cellIsEmpty( x      + "," + (y - 1))) ? createEmpty : true;

					createEmpty = (cellIsEmpty((x + 1) + "," + (y + 1))) ? createEmpty : true;
					createEmpty = (cellIsEmpty((x - 1) + "," + (y - 1))) ? createEmpty : true;
					createEmpty = (cellIsEmpty((x - 1) + "," + (y + 1))) ? createEmpty : true;
					createEmpty = (cellIsEmpty((x + 1) + "," + (y - 1))) ? createEmpty : true;

					// On a stair start level, no empty tile is placed on a cell whose y-1
					// neighbour belongs to the entrance room.
					if (level.stairStartRoom && world.grid.ContainsKey(x + "," + (y - 1))) {
						WorldCell temp = world.grid[x + "," + (y - 1)];
						if (temp.room == world.entrance) {
							createEmpty = false;
						}
					}

					// On a stair end level, the same holds for a cell whose y+1 neighbour belongs
					// to the exit room.
					if (level.stairEndRoom && world.grid.ContainsKey(x + "," + (y + 1))) {
						WorldCell temp = world.grid[x + "," + (y + 1)];
						if (temp.room == world.exit) {
							createEmpty = false;
						}
					}

					if (createEmpty) {

						GameObject empty = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Floors/empty_tile");
						empty.transform.parent = parent.transform;
						empty.transform.Translate(x + 0.5f, 0f, -(y + 0.5f));
						
					}
				}

				iterations++;
				iterationsBeforeYield++;
				// The loop yields after every 101 cells. The progress value is visited cells over
				// width × height; 505 of a 50×50 boundary reports 0.202.
				if (iterationsBeforeYield > 100) {
					iterationsBeforeYield = 0;
					ProgressTracker.getInstance().updateTask("floorRenderer", (float)iterations / (world.boundary.width * world.boundary.height));
					yield return null;
				}
			}
		}

		Debug.Log("Floors rendered!");
		// One frame passes before the task is marked finished.
		yield return null;
		ProgressTracker.getInstance().finishTask("floorRenderer");
		yield return null;

	}

	public IEnumerator renderCorridorWaypoints () {
		Debug.Log("Rendering corridor waypoints...");
		yield return null;

		int iterationsBeforeYield = 0;
		int iterations            = 0;

		// Yields after every 11 waypoints. With 44 waypoints, the first update reports 11/44 =
		// 0.25.
		foreach (Vector2 c in world.corridorWaypoints) {

			GameObject waypoint = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Etc/waypoint");
			waypoint.transform.Translate(c.x, 0f, -c.y);
			waypoint.transform.parent = parent.transform;

			// Every spawned waypoint is also kept in the shared gameState.allWaypoints list.
			gameState.allWaypoints.Add(waypoint);

			iterations++;
			iterationsBeforeYield++;
			if (iterationsBeforeYield > 10) {
				iterationsBeforeYield = 0;
				ProgressTracker.getInstance().updateTask("waypointsRenderer", (float)iterations / (float)world.corridorWaypoints.Count);
				yield return null;
			}
		}

		// Both methods read world and parent, so neither can run again on this instance after this
		// point.
		world  = null;
		parent = null;

		Debug.Log("Waypoints rendered!");
		yield return null;
		ProgressTracker.getInstance().finishTask("waypointsRenderer");
		yield return null;
	}

	/// <summary>
	/// A key missing from the grid counts as empty, so neighbours past the grid edge never cause an
	/// empty tile.
	/// </summary>
	private bool cellIsEmpty (string key) {
		if (!world.grid.ContainsKey(key)) return true;
		return (world.grid[key].type == WorldCell.EMPTY);
	}

	private void placeFloorDivider (float angle, int x, int y) {

		int divider = 0;
		// The divider index is floor(u × numFloorDividerTypes) with a fixed "0" prefix; 3 types
		// give floor_divider_00 to floor_divider_02.
		divider = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * world.environment.numFloorDividerTypes);
		GameObject floorDivider = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Floors/floor_divider_0" + divider);
		floorDivider.transform.parent = parent.transform;
		floorDivider.transform.Translate(x + 0.5f, 0f, -(y + 0.5f));
		floorDivider.transform.Rotate(Vector3.up, angle);

	}

	/// <summary>
	/// All hub pieces share one prefab and differ only in the rotation passed in.
	/// </summary>
	private void placeFloorDividerHub (float angle, int x, int y) {

		GameObject floorDividerSmall = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Floors/floor_divider_hub");
		floorDividerSmall.transform.parent = parent.transform;
		floorDividerSmall.transform.Translate(x + 0.5f, 0f, -(y + 0.5f));
		floorDividerSmall.transform.Rotate(Vector3.up, angle);

	}
}
