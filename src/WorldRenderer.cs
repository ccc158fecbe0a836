using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds the scene for a generated world under the "Static Dungeon Container": floors and
/// corridor waypoints, walls, doors and the entrance and exit, the level's rooms, traps and junk.
/// Then it links the waypoints and reports through worldRenderCompleteSignal.
/// </summary>
public class WorldRenderer : MonoBehaviour {

	private const int WALL_TYPES = 3;

	public WorldModel world;
	public Level level;
	public Signal worldRenderCompleteSignal = new Signal();

	private GameObject parent;
	private GameState gameState;

	/// <summary>
	/// Removes everything the last render built.
	/// </summary>
	public void clear() {
		foreach(Transform child in GameObject.Find(GameObjects.STATIC).transform) {
			Destroy(child.gameObject);
		}
		GetComponent<GameState>().allWaypoints.Clear();
	}

	public IEnumerator renderWorld() {
		Debug.Log("Rendering world...");
		yield return null;

		gameState = GetComponent<GameState>();
		world.level = level;
		world.environment = level.environment;
		RenderSettings.ambientLight = WorldEnvironment.AMBIENT[level.lightingIndex];

		parent = GameObject.Find(GameObjects.STATIC);

		FloorRenderer floorRenderer = new FloorRenderer(world, parent, level);
		yield return CR.getInstance().startCoroutine(floorRenderer.renderFloors);
		yield return CR.getInstance().startCoroutine(floorRenderer.renderCorridorWaypoints);

		foreach(Mapper mapper in parent.GetComponentsInChildren<Mapper>(true)) {
			Vector3 position = mapper.transform.position;
			mapper.cell = world.grid[Mathf.FloorToInt(position.x) + "," + Mathf.FloorToInt(-position.z)];
		}

		yield return CR.getInstance().startCoroutine(renderWalls);
		yield return CR.getInstance().startCoroutine(renderDoors);

		RoomRenderer roomRenderer = new RoomRenderer(world, parent, level);
		yield return CR.getInstance().startCoroutine(roomRenderer.renderRooms);

		TrapRenderer trapRenderer = new TrapRenderer(world, parent, level);
		yield return CR.getInstance().startCoroutine(trapRenderer.renderTraps);

		JunkRenderer junkRenderer = new JunkRenderer(world, parent);
		yield return CR.getInstance().startCoroutine(junkRenderer.renderJunk);

		// Waypoints link up once their Start has run, a frame after the last was placed.
		yield return null;
		Debug.Log("Linking " + gameState.allWaypoints.Count + " waypoints...");
		foreach(GameObject waypointObject in gameState.allWaypoints) {
			Waypoint waypoint = waypointObject.GetComponent<Waypoint>();
			if(waypoint != null) {
				waypoint.initWaypoint();
			}
		}

		Debug.Log("World rendered!");
		yield return null;
		worldRenderCompleteSignal.dispatch();
	}

	/// <summary>
	/// A wall goes on every cell side that pathfinding cannot cross: against empty space, and
	/// between rooms or between a room and a corridor away from its doors. A corner goes where two
	/// walls of a cell meet.
	/// </summary>
	private IEnumerator renderWalls() {
		Debug.Log("Rendering walls...");
		yield return null;

		int minX = (int)world.boundary.x;
		int maxX = minX + (int)world.boundary.width;
		int minY = (int)world.boundary.y;
		int maxY = minY + (int)world.boundary.height;
		for(int x=minX; x<maxX; x++) {
			for(int y=minY; y<maxY; y++) {
				WorldCell cell = world.grid[x + "," + y];
				if(cell.type == WorldCell.EMPTY) {
					continue;
				}
				bool north = walled(cell, Directions.NORTH);
				bool south = walled(cell, Directions.SOUTH);
				bool east = walled(cell, Directions.EAST);
				bool west = walled(cell, Directions.WEST);

				// A wall between two floor cells is placed once, from the cell west or north of it.
				if(north && neighbour(cell, Directions.NORTH).type == WorldCell.EMPTY) placeWall(cell, Directions.NORTH, Angles.NORTH_WALL_ANGLE);
				if(west && neighbour(cell, Directions.WEST).type == WorldCell.EMPTY) placeWall(cell, Directions.WEST, Angles.WEST_WALL_ANGLE);
				if(south) placeWall(cell, Directions.SOUTH, Angles.SOUTH_WALL_ANGLE);
				if(east) placeWall(cell, Directions.EAST, Angles.EAST_WALL_ANGLE);

				if(north && west) placeCorner(cell, -0.5f, -0.5f, Angles.TOP_LEFT_CORNER_ANGLE);
				if(north && east) placeCorner(cell, 0.5f, -0.5f, Angles.TOP_RIGHT_CORNER_ANGLE);
				if(south && west) placeCorner(cell, -0.5f, 0.5f, Angles.BOTTOM_LEFT_CORNER_ANGLE);
				if(south && east) placeCorner(cell, 0.5f, 0.5f, Angles.BOTTOM_RIGHT_CORNER_ANGLE);
			}
			ProgressTracker.getInstance().updateTask("wallRenderer1", (float)(x - minX) / (float)(maxX - minX));
			yield return null;
		}

		Debug.Log("Walls rendered!");
		ProgressTracker.getInstance().finishTask("wallRenderer1");
		yield return null;
	}

	/// <summary>
	/// Door arches get a door facing out of their room; a zone-locked arch also gets the zone's
	/// lock crystal and the two waypoints that opening it joins. Then the entrance door, the end
	/// door and the exit.
	/// </summary>
	private IEnumerator renderDoors() {
		Debug.Log("Rendering doors...");
		yield return null;

		int doors = 0;
		for(int i=0; i<world.rooms.Count; i++) {
			foreach(WorldCell cell in world.rooms[i].doorways) {
				if(cell.type != WorldCell.DOORARCH) {
					continue;
				}
				Vector2 direction = outward(cell);
				GameObject doorObject = place("/Doors/door", cell.position + direction * 0.5f, wallAngle(direction));
				Door door = doorObject.AddComponent<Door>();
				door.waypointPair = new Waypoint[0];
				if(cell.locked) {
					door.lockedZone = cell.lockedZoneDoor;
					door.lockCrystal = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/" + cell.lockedZoneDoor.zoneName + "_lock_crystal");
					door.lockCrystal.transform.parent = doorObject.transform;
					door.lockCrystal.transform.localPosition = Vector3.zero;
					door.waypointPair = new Waypoint[2] { placeWaypoint(cell.position - direction), placeWaypoint(cell.position + direction) };
				}
				doors++;
			}
			ProgressTracker.getInstance().updateTask("wallRenderer2", (float)i / (float)world.rooms.Count);
			yield return null;
		}
		Debug.Log("Added " + doors + " doors!");

		// The entrance door sits in the middle of the entrance room's south wall.
		world.startingDoorPosition = new Vector2(world.entrance.center.x + 1, world.entrance.bounds.y + world.entrance.bounds.height);
		Vector2 startDoor = new Vector2(world.entrance.center.x, world.entrance.bounds.y + world.entrance.bounds.height - 0.5f);
		place(level.brokenStartDoor ? "/Doors/broken_start_door" : "/Doors/start_door", startDoor, Angles.SOUTH_WALL_ANGLE);
		if(level.stairStartRoom) {
			nameObject(place("/Exits/entrance_0" + level.entranceNumber, startDoor + Directions.SOUTH, Angles.SOUTH_WALL_ANGLE), "entrance" + level.entranceNumber);
		}

		// The end door sits in the middle of the exit room's north wall, the exit beyond it.
		Vector2 endDoorPosition = new Vector2(world.exit.center.x, world.exit.bounds.y - 0.5f);
		GameObject endDoor = nameObject(place("/Doors/end_door", endDoorPosition, Angles.NORTH_WALL_ANGLE), "end_door");
		endDoor.AddComponent<Door>().waypointPair = new Waypoint[0];
		GameObject escapeOpener = nameObject(new GameObject(), "escape_opener");
		escapeOpener.transform.parent = endDoor.transform;
		escapeOpener.transform.localPosition = Vector3.zero;
		escapeOpener.AddComponent<DoorOpener>().door = endDoor;
		if(level.lockEndRoom) {
			for(int i=1; i<=2; i++) {
				GameObject exitDoor = nameObject(Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Doors/exit_door"), "exit_door_" + i);
				exitDoor.transform.parent = endDoor.transform;
				exitDoor.transform.localPosition = new Vector3(i == 1 ? -0.5f : 0.5f, 0, 0);
				ExitDoor exitDoorComponent = exitDoor.AddComponent<ExitDoor>();
				exitDoorComponent.doorWhole = endDoor;
				exitDoorComponent.door = exitDoor;
			}
		}
		if(level.stairEndRoom) {
			nameObject(place("/Exits/exit_0" + level.exitNumber, endDoorPosition + Directions.NORTH, Angles.NORTH_WALL_ANGLE), "exit" + level.exitNumber);
		}

		ProgressTracker.getInstance().finishTask("wallRenderer2");
		yield return null;
	}

	private WorldCell neighbour(WorldCell cell, Vector2 direction) {
		return world.grid[(cell.position.x + direction.x) + "," + (cell.position.y + direction.y)];
	}

	private bool walled(WorldCell cell, Vector2 direction) {
		return !cell.neighbours.Contains(neighbour(cell, direction));
	}

	/// <summary>
	/// The side of a door cell that leads out of its room.
	/// </summary>
	private Vector2 outward(WorldCell cell) {
		Vector2[] directions = new Vector2[] { Directions.NORTH, Directions.SOUTH, Directions.EAST, Directions.WEST };
		foreach(Vector2 direction in directions) {
			WorldCell next = neighbour(cell, direction);
			if(next.type != WorldCell.EMPTY && next.room != cell.room) {
				return direction;
			}
		}
		return Directions.NORTH;
	}

	private float wallAngle(Vector2 direction) {
		if(direction == Directions.NORTH) return Angles.NORTH_WALL_ANGLE;
		if(direction == Directions.SOUTH) return Angles.SOUTH_WALL_ANGLE;
		if(direction == Directions.EAST) return Angles.EAST_WALL_ANGLE;
		return Angles.WEST_WALL_ANGLE;
	}

	private void placeWall(WorldCell cell, Vector2 direction, float angle) {
		int wallType = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * WALL_TYPES);
		place("/Walls/wall_0" + wallType, cell.position + direction * 0.5f, angle);
	}

	private void placeCorner(WorldCell cell, float offsetX, float offsetY, float angle) {
		place("/Walls/corner", cell.position + new Vector2(offsetX, offsetY), angle);
	}

	/// <summary>
	/// Fetches an environment prefab and puts it at a map position, measured from the cell's
	/// corner, so a cell's own position gives the centre of its tile.
	/// </summary>
	private GameObject place(string path, Vector2 mapPosition, float angle) {
		GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + path);
		obj.transform.parent = parent.transform;
		obj.transform.Translate(mapPosition.x + 0.5f, 0f, -(mapPosition.y + 0.5f));
		obj.transform.Rotate(Vector3.up, angle);
		return obj;
	}

	private Waypoint placeWaypoint(Vector2 mapPosition) {
		GameObject waypoint = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Etc/waypoint");
		waypoint.transform.Translate(mapPosition.x + 0.5f, 0f, -(mapPosition.y + 0.5f));
		waypoint.transform.parent = parent.transform;
		gameState.allWaypoints.Add(waypoint);
		return waypoint.GetComponent<Waypoint>();
	}

	/// <summary>
	/// Objects that other code finds by name are named here and made active, so GameObject.Find
	/// sees them.
	/// </summary>
	private GameObject nameObject(GameObject obj, string objectName) {
		obj.name = objectName;
		obj.SetActive(true);
		return obj;
	}
}
