/*
 * Turns a world of rooms and grid cells into a navigable dungeon with an entrance, an exit,
 * doorways, neighbour links, zones and keys. generate runs each stage as a coroutine through CR
 * and waits for it before starting the next. Stages pass results through shared state: the world
 * model, the doorways dictionary keyed by "x,y", and the crash flag. Each stage reads what the
 * earlier ones wrote, so their order matters. cleanUp drops these references once generation is
 * over.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class FeatureGen {
		
		/// <summary>
		/// Set by findCorePath when some pair of rooms, or the entrance and exit, has no A* path
		/// between them; generate then skips the puzzle tree.
		/// </summary>
		public bool crash = false;

		private WorldModel world;
		private DunGenConfig config;
		/// <summary>
		/// Doorway cells keyed by their position string; Dictionary.Add throws if the same cell is
		/// chosen as a doorway twice.
		/// </summary>
		private Dictionary<string, WorldCell> doorways = new Dictionary<string, WorldCell>();
		
		
//		===[[ CONSTRUCTOR ]]===
		public FeatureGen(DunGenConfig config, WorldModel world) {
			this.config = config;
			this.world = world;
		}
	
	
//		===[[ PUBLIC METHODS ]]===
		public IEnumerator generate() {
			Debug.Log("FeatureGen started...");
			yield return null;

			// Order is required: addDoorArches reads the doorways found here, connectCells relies
			// on the DOORWAY and DOORARCH types, and findCorePath needs both the neighbour links
			// and the entrance and exit.
			yield return CR.getInstance().startCoroutine(findExits);
			yield return CR.getInstance().startCoroutine(addDoorways);
			yield return CR.getInstance().startCoroutine(addDoorArches);
			yield return CR.getInstance().startCoroutine(connectCells);
			yield return CR.getInstance().startCoroutine(findCorePath);

			// The puzzle tree needs coreCells and coreRooms, which are only filled when no crash
			// was flagged.
			if(!crash) {
				yield return CR.getInstance().startCoroutine(generatePuzzleTree);
			}
			
			Debug.Log("FeatureGen complete!");
			yield return null;
		}
		
		
		/// <summary>
		/// After this call the generator can't be run again, because world and doorways are null.
		/// </summary>
		public void cleanUp() {
			world = null;
			config = null;
			doorways.Clear();
			doorways = null;
		}
		
		
		
//		===[[ PRIVATE METHODS ]]===
		private IEnumerator findExits() {
			Debug.Log("Locating entrance and exit...");
			yield return null;
			
			WorldRoom mostNorthernRoom = null;
			float mostNorthernRoomY = float.MaxValue;
			
			WorldRoom mostSouthernRoom = null;
			float mostSouthernRoomY = float.MinValue;
			
			// North compares top edges (smallest bounds.y) and south compares bottom edges
			// (bounds.y + height); strict comparisons keep the first room on ties. E.g. room A at
			// y=2 with height 5 (bottom 7) and room B at y=10 with height 3 (bottom 13): exit = A,
			// entrance = B. With no rooms, both stay null.
			for(var i= 0; i < world.rooms.Count; i++) {
				WorldRoom room = world.rooms[i];
				
				if(room.bounds.y < mostNorthernRoomY) {
					mostNorthernRoom = room;
					mostNorthernRoomY = room.bounds.y;
				}
				
				if(room.bounds.y + room.bounds.height > mostSouthernRoomY) {
					mostSouthernRoom = room;
					mostSouthernRoomY = room.bounds.y + room.bounds.height;
				}
			}
			
			// With a single room, that room is both entrance and exit.
			world.entrance = mostSouthernRoom;
			world.exit = mostNorthernRoom;
			yield return null;
		}
		
		
		
		private IEnumerator addDoorways() {
			Debug.Log("Adding doorways...");
			yield return null;
			
			for(var i= 0; i < world.rooms.Count; i++) {
				WorldRoom room = world.rooms[i];
				
				findDoorwaysAlongWall(room, Directions.NORTH);
				findDoorwaysAlongWall(room, Directions.SOUTH);
				findDoorwaysAlongWall(room, Directions.EAST);
				findDoorwaysAlongWall(room, Directions.WEST);
			}
			
			Debug.Log("Added " + doorways.Count + " doorways!");
			yield return null;
		}
		
		
		
		private void findDoorwaysAlongWall(WorldRoom room, Vector2 direction) {
			// The four corners select one edge row or column of the room. E.g. bounds x=4, y=6,
			// width 5, height 3: NORTH scans x 4..8 at y=6, SOUTH x 4..8 at y=8, EAST x=8 over y
			// 6..8, WEST x=4 over y 6..8.
			int  startX = (int) (direction == Directions.NORTH || direction == Directions.SOUTH || direction == Directions.WEST ? room.bounds.x : room.bounds.x + (room.bounds.width - 1));
			int  startY = (int) (direction == Directions.NORTH || direction == Directions.EAST  || direction == Directions.WEST ? room.bounds.y : room.bounds.y + (room.bounds.height - 1));
			int    endX = (int) (direction == Directions.NORTH || direction == Directions.SOUTH || direction == Directions.EAST ? room.bounds.x + (room.bounds.width - 1) : room.bounds.x);
			int    endY = (int) (direction == Directions.SOUTH || direction == Directions.EAST  || direction == Directions.WEST ? room.bounds.y + (room.bounds.height - 1) : room.bounds.y);
			
			List<WorldCell> wallCells = new List<WorldCell>();
			
			for(var x= startX; x <= endX; x++) {
				for(var y= startY; y <= endY; y++) {
					// Each scanned cell is shifted one step by direction, just outside the wall.
					// The indexer throws if that cell isn't in the grid, so the grid must extend
					// past every room edge.
					WorldCell cell = world.grid[(x + direction.x) + "," + (y + direction.y)];
					wallCells.Add(cell);
				}
			}
			
			List<List<WorldCell>> wallGroups = new List<List<WorldCell>>();
			List<WorldCell> wallGroup = new List<WorldCell>();
			bool inRoom = false;
			WorldRoom lastRoom = null;
			
			// Splits the wall line into runs of alike cells. A run ends at an EMPTY cell, at a
			// cell whose next cell outward is EMPTY, at a switch between room and non-room cells,
			// or at a change of room. Runs shorter than minGroupSizeForDoorway are dropped.
			for(var i= 0; i < wallCells.Count; i++) {
				WorldCell cell = wallCells[i];
				
				if(cell.type == WorldCell.EMPTY) {
					if(wallGroup.Count >= config.minGroupSizeForDoorway) {
						wallGroups.Add(wallGroup);
					}
					
					wallGroup = new List<WorldCell>();
					inRoom     = false;
					lastRoom   = null;
					continue;
				}
				
				WorldCell neighbour = world.grid[(cell.position.x + direction.x) + "," + (cell.position.y + direction.y)];
				
				if(neighbour.type == WorldCell.EMPTY) {
					if(wallGroup.Count >= config.minGroupSizeForDoorway) {
						wallGroups.Add(wallGroup);
					}
					
					wallGroup = new List<WorldCell>();
					inRoom = false;
					lastRoom = null;
					continue;
				}
				
				
				// True when the cell is of the same kind (room or non-room) as the current run.
				if(inRoom == (cell.room != null)) {
					if(inRoom) {
						if(cell.room == lastRoom) {
							wallGroup.Add(cell);
						} else {
							
							if(wallGroup.Count >= config.minGroupSizeForDoorway) {
								wallGroups.Add(wallGroup);
							}
							
							wallGroup = new List<WorldCell>();
							inRoom     = true;
							lastRoom   = cell.room;
							wallGroup.Add(cell);
						}
						
					} else {
						wallGroup.Add(cell);
					}
				} else {
					// The cell's kind differs from the run's, so the run closes and a new one
					// starts with this cell.
					if(wallGroup.Count >= config.minGroupSizeForDoorway) {
						wallGroups.Add(wallGroup);
					}
					
					wallGroup = new List<WorldCell>();
					inRoom     = cell.room != null;
					
					if(cell.room != null) {
						lastRoom = cell.room;
					}
					
					wallGroup.Add(cell);
				}
			}
			
			// Closes the run that was still open when the scan ended.
			if(wallGroup.Count >= config.minGroupSizeForDoorway) {
				wallGroups.Add(wallGroup);
			}
			
			for(var i= 0; i < wallGroups.Count; i++) {
				List<WorldCell> wallCellGroup = wallGroups[i];
				// Middle of the run: 4 cells give index 2, 5 cells also give index 2.
				int index = Mathf.FloorToInt(wallCellGroup.Count * 0.5f);
				WorldCell wallCell = wallCellGroup[index];
				// Steps back against direction onto the room's own edge cell, which becomes the
				// doorway.
				WorldCell roomCell = world.grid[(wallCell.position.x + direction.x * -1) + "," + (wallCell.position.y + direction.y * -1)];
				roomCell.type = WorldCell.DOORWAY;
				
				room.doorways.Add(roomCell);
				doorways.Add(roomCell.position.x + "," + roomCell.position.y, roomCell);
			}
		}
		
		
		
		private IEnumerator addDoorArches() {
			Debug.Log("Adding door arches...");
			yield return null;
			int doorArchesAdded = 0;
			
			List<WorldCell> doorwayList = new List<WorldCell>(doorways.Values);

			//This prevents most instances of door arches touching each other. For every 1 door arch added, where possible, it will carve out a small path around and through it for convenient navigation.
			for(var i= 0; i < doorwayList.Count; i++) {
				WorldCell doorway = doorwayList[i];
				
				bool adjacentToDoorArch = false;
				// isDoorArch sits left of || so all four calls always run. This matters because
				// each call also links an adjacent DOORWAY to an existing arch.
				adjacentToDoorArch =    (isDoorArch(doorway.position.x + 1, doorway.position.y, doorway) || adjacentToDoorArch!= false);
				adjacentToDoorArch =    (isDoorArch(doorway.position.x - 1, doorway.position.y, doorway) || adjacentToDoorArch!= false);
				adjacentToDoorArch =    (isDoorArch(doorway.position.x, doorway.position.y + 1, doorway) || adjacentToDoorArch!= false);
				adjacentToDoorArch =    (isDoorArch(doorway.position.x, doorway.position.y - 1, doorway) || adjacentToDoorArch!= false);
				
				// Dictionary order decides which doorway wins. For doorways at (3,5) and (4,5),
				// the one processed first becomes an arch; the second sees that arch, stays a
				// DOORWAY, and the two get doorLink to each other.
				if(adjacentToDoorArch == false) {
					doorway.type = WorldCell.DOORARCH;
					doorArchesAdded ++;
				}
				
				//	Make Core Corridor
				makeCoreCorridor(doorway.position.x - 1, doorway.position.y);
				// With the call above, these 24 calls flag every cell in the 5x5 square around the
				// doorway except the doorway itself.
				makeCoreCorridor(doorway.position.x + 1, doorway.position.y);
				makeCoreCorridor(doorway.position.x, doorway.position.y + 1);
				makeCoreCorridor(doorway.position.x, doorway.position.y - 1);
				
				makeCoreCorridor(doorway.position.x - 1, doorway.position.y - 1);
				makeCoreCorridor(doorway.position.x + 1, doorway.position.y + 1);
				makeCoreCorridor(doorway.position.x - 1, doorway.position.y + 1);
				makeCoreCorridor(doorway.position.x + 1, doorway.position.y - 1);
				
				makeCoreCorridor(doorway.position.x - 2, doorway.position.y);
				makeCoreCorridor(doorway.position.x + 2, doorway.position.y);
				makeCoreCorridor(doorway.position.x, doorway.position.y + 2);
				makeCoreCorridor(doorway.position.x, doorway.position.y - 2);
				
				makeCoreCorridor(doorway.position.x - 2, doorway.position.y - 2);
				makeCoreCorridor(doorway.position.x + 2, doorway.position.y + 2);
				makeCoreCorridor(doorway.position.x - 2, doorway.position.y + 2);
				makeCoreCorridor(doorway.position.x + 2, doorway.position.y - 2);
				
				makeCoreCorridor(doorway.position.x - 2, doorway.position.y + 1);
				makeCoreCorridor(doorway.position.x - 2, doorway.position.y - 1);
				makeCoreCorridor(doorway.position.x + 2, doorway.position.y + 1);
				makeCoreCorridor(doorway.position.x + 2, doorway.position.y - 1);
				
				makeCoreCorridor(doorway.position.x - 1, doorway.position.y + 2);
				makeCoreCorridor(doorway.position.x - 1, doorway.position.y - 2);
				makeCoreCorridor(doorway.position.x + 1, doorway.position.y + 2);
				makeCoreCorridor(doorway.position.x + 1, doorway.position.y - 2);
			}
			
			Debug.Log("Added " + doorArchesAdded + " door arches!");
			yield return null;
		}
		
		
		
		private void makeCoreCorridor(float x, float y) {
			// Offsets past the grid edge are ignored.
			if(world.grid.ContainsKey(x + "," + y)) { 
				world.grid[x + "," + y].coreCorridor = true;
			}
		}
		
		
		
		/// <summary>
		/// Reports whether the doorway at x,y has already become an arch. As a side effect, it
		/// links the doorway pair when neighbour is still a plain DOORWAY.
		/// </summary>
		private bool isDoorArch(float x, float y, WorldCell neighbour) {
			if(doorways.ContainsKey(x + "," + y) == false) { 
				return false; 
			}
			
			WorldCell cell = doorways[x + "," + y];
			
			if(neighbour.type == WorldCell.DOORWAY && cell.type == WorldCell.DOORARCH) {
				neighbour.doorLink = cell;
				cell.doorLink = neighbour;
			}
			
			return cell.type == WorldCell.DOORARCH;
		}
		
		
		
		private IEnumerator connectCells() {
			Debug.Log("Connecting neighbours...");
			yield return null;
			
			int iterationsBeforeYield = 0;
			// Copies the values to a list so the loop can index them and yield between batches.
			List<WorldCell> allCells = new List<WorldCell>(world.grid.Values);
			
			for(var i= 0; i < allCells.Count; i++) {
				WorldCell cell = allCells[i];
				
				if(cell.type != WorldCell.EMPTY) {
					
					// The indexer needs grid cells on all four sides of every non-empty cell.
					connectToNeighbour(cell, world.grid[(cell.position.x + 1) + "," + cell.position.y]);
					connectToNeighbour(cell, world.grid[(cell.position.x - 1) + "," + cell.position.y]);
					connectToNeighbour(cell, world.grid[cell.position.x + "," + (cell.position.y + 1)]);
					connectToNeighbour(cell, world.grid[cell.position.x + "," + (cell.position.y - 1)]);
					
				}
				
				iterationsBeforeYield ++;
				// Yields once per 500 cells. E.g. 10,000 cells give 20 yields, and the first
				// reports 499/10000 ≈ 0.05 to featureGen1.
				if(iterationsBeforeYield >= 500) {
					iterationsBeforeYield = 0;
					ProgressTracker.getInstance().updateTask("featureGen1", i / (float) allCells.Count);
					yield return null;
				}
			}
			
			ProgressTracker.getInstance().finishTask("featureGen1");
			yield return null;
		}
		
		
		
		private void connectToNeighbour(WorldCell cell, WorldCell neighbour) {
			bool addNeighbour = false;
			
			if(neighbour != null && neighbour.type != WorldCell.EMPTY) {
				
				// Floor outside rooms links only to other such floor or to doors. Floor in a room
				// links only to floor of the same room or to doors. Doors link to any non-empty
				// cell, so corridor and room floor meet only through doors.
				if(cell.type == WorldCell.FLOOR && cell.room == null) {
					if((neighbour.type == WorldCell.FLOOR && neighbour.room == null) || neighbour.type == WorldCell.DOORWAY || neighbour.type == WorldCell.DOORARCH) {
						addNeighbour = true;
					}
					
				} else if(cell.type == WorldCell.FLOOR && cell.room != null) {
					if((neighbour.type == WorldCell.FLOOR && neighbour.room == cell.room) || neighbour.type == WorldCell.DOORWAY || neighbour.type == WorldCell.DOORARCH) {
						addNeighbour = true;
					}
					
				} else if((cell.type == WorldCell.DOORWAY || cell.type == WorldCell.DOORARCH)) {
					if(neighbour.type != WorldCell.EMPTY) {
						addNeighbour = true;
					}
				}
				
			}
			
			if(addNeighbour) {
				// Each pair is visited from both cells, so Contains keeps the lists free of
				// duplicates.
				if(cell.neighbours.Contains(neighbour) == false) {
					cell.neighbours.Add(neighbour);
				}
				
				if(neighbour.neighbours.Contains(cell) == false) {
					neighbour.neighbours.Add(cell);
				}
			}
		}
		
		
		
		private IEnumerator findCorePath() {
			Debug.Log("Finding all paths...");
			yield return null;
			
			// Checks every ordered pair of rooms between their floored centres. E.g. 10 rooms give
			// 90 searches, with a yield after each. An unreachable pair sets crash, but the checks
			// continue.
			for(var i= 0; i < world.rooms.Count; i++) {
				WorldRoom roomA = world.rooms[i];
			
				for(var j= 0; j < world.rooms.Count; j++) {
					WorldRoom roomB = world.rooms[j];
					
					if(roomA != roomB) {
						AStarSearch search = new AStarSearch(world.grid[Mathf.FloorToInt(roomA.center.x) + "," + Mathf.FloorToInt(roomA.center.y)], world.grid[Mathf.FloorToInt(roomB.center.x) + "," + Mathf.FloorToInt(roomB.center.y)]);
						List<AStarNode> path = search.getPath();
						
						if(path.Count == 0) {
							Debug.Log("A room exists that cannot be navigated to. Marking as crashed.");
							crash = true;
						}
						
						yield return null;
					}
				}
			}
			
			Debug.Log("Finding core path...");
			yield return null;
			
			if(!crash) {
				// Runs from the entrance's bottom row, at its centre x, to the exit's top row.
				AStarSearch coreSearch = new AStarSearch(world.grid[Mathf.FloorToInt(world.entrance.center.x) + "," + Mathf.FloorToInt(world.entrance.bounds.y + world.entrance.bounds.height - 1)], world.grid[Mathf.FloorToInt(world.exit.center.x) + "," + Mathf.FloorToInt(world.exit.bounds.y)]);
				List<AStarNode> core = coreSearch.getPath();
				
				if(core.Count == 0) {
					Debug.Log("Core path cannot be found... Oops. Marking as crashed.");
					crash = true;
				}

				yield return null;
				
				if(!crash) {
					for(var i= 0; i < core.Count; i++) {
						// Path nodes are the grid cells themselves. coreCells and coreRooms are
						// used as sets.
						WorldCell coreCell = (WorldCell) core[i];
						world.coreCells[coreCell] = coreCell;
						
						if(coreCell.room != null) {
							world.coreRooms[coreCell.room] = coreCell.room;
						}
					}
					
					Debug.Log("Found core path across " + core.Count + " cells!");
				}
				
				yield return null;
			}
		}
		
		
		
		// ==
		// == PUZZLE TREE
		// ==
		private int roomsLeftForZoning;
		
		private IEnumerator generatePuzzleTree() {
			Debug.Log("Generating puzzle tree...");
			yield return null;
			
			//Initial zone generation 
			
			roomsLeftForZoning = world.rooms.Count - world.coreRooms.Count; 
			
			// Zone count is looked up by the configured dungeon size.
			int numZones = DunGenConfig.NUM_ZONES[config.dungeonSizeIndex];
			Debug.Log("Creating " + numZones + " zones...");
			yield return null;
			
			int zoneIterations = 0;
			
			for(var i= 0; i < numZones; i++) {
				
				WorldCell startingCell = null;
				
				if(hasUnzonedRoom() == false) {
					break;
				}
				
				// Retries until it lands on a non-core room's center that no earlier zone has
				// claimed. If every non-core room is already zoned, or every room is core, no
				// further zones are made.
				while(startingCell == null || world.coreCells.ContainsKey(startingCell) || startingCell.zone != null) {
					// A random room index comes from a uniform value scaled by the room count and
					// floored.
					WorldRoom startingRoom = world.rooms[Mathf.FloorToInt(ParkMiller.getInstance().uniform() * world.rooms.Count)];
					
					if(world.coreRooms.ContainsKey(startingRoom) == false) {
						startingCell = world.grid[(startingRoom.center.x) + "," + (startingRoom.center.y)];
					}
				}
				
				// ZONE_NAMES needs at least numZones entries.
				WorldZone zone = createZone(startingCell, false, WorldZone.ZONE_NAMES[i]);
				world.zones.Add(zone);
				// Every new zone starts locked; the key loop below unlocks them one at a time.
				zone.lockZone();
				
				zoneIterations ++;
				ProgressTracker.getInstance().updateTask("featureGen2", zoneIterations / (float) numZones);
				yield return null;
			}
			
			ProgressTracker.getInstance().finishTask("featureGen2");
			yield return null;
			
			// The side zones have now used up roomsLeftForZoning; the core zone's room limit in
			// createZone is computed from this reset value instead.
			roomsLeftForZoning = Int32.MaxValue;
			
			Debug.Log("Creating core zone...");
			yield return null;
			// allowCore lets this flood take core cells and core rooms, plus any room no side zone
			// claimed on its way.
			world.coreZone = createZone(world.grid[(world.entrance.center.x) + "," + (world.entrance.center.y)], true, WorldZone.CORE_ZONE_NAME);
			
			
			//Add keys
			Debug.Log("Adding keys...");
			yield return null;
			
			List<WorldZone> leftToKey = new List<WorldZone>();
			leftToKey.AddRange(world.zones);
			
			List<WorldRoom> accessibleRooms = new List<WorldRoom>();
			accessibleRooms.AddRange(new List<WorldRoom>(world.coreZone.rooms.Keys));
			
			int lockedZoneDoorsAdded = 0;
			
			int iterations = 0;
			
			while(leftToKey.Count > 0) {
				
				WorldZone zoneToKey = null;
				
				// Takes the first zone that A* can reach from the entrance while it alone is
				// unlocked. If none is reachable, the last zone tried stays selected and locked.
				for(var i= 0; i < leftToKey.Count; i++) {
					zoneToKey = leftToKey[i];
					zoneToKey.unlockZone();
					if(new AStarSearch(world.entrance.cells[0], zoneToKey.listRooms[0].cells[0]).getPath().Count > 0) {
						break;
					} else {
						zoneToKey.lockZone();
					}
				}
				
				
				//Select room - weighted to be closer to core, but not strictly in it
				
				WorldRoom roomWithKey = null;
				
				// Entrance, exit and rooms that already hold a key are rejected. Each try yields,
				// so long retry runs are spread across frames.
				while(roomWithKey == null || roomWithKey.key != null) {
					float rand = 1 - MathUtils.normalize(Mathf.Abs(ParkMiller.getInstance().normal()), 0, config.featureGenParkMillerMaxValue, true);
					roomWithKey = accessibleRooms[Mathf.FloorToInt(rand * accessibleRooms.Count)];
					
					if(roomWithKey == world.entrance || roomWithKey == world.exit) {
						roomWithKey = null;
					}
					
					yield return null;
				}
				
				roomWithKey.key = zoneToKey;
				
				Debug.Log("Locked Zone: " + zoneToKey.zoneName);
				
				world.lastZone = zoneToKey;
				
				// Keys chain: the first key lies in the core zone, and each later key lies in the
				// zone keyed just before it.
				accessibleRooms.Clear();
				accessibleRooms.AddRange(zoneToKey.listRooms);
				
				leftToKey.Remove(zoneToKey);
				
				// All zones are open, so the door search below can route through any of them.
				foreach(WorldZone zone in world.zones) {
					zone.unlockZone();
				}
				
				
				
				bool didAddLockedZoneDoor = true;
				List<WorldCell> addedLockedZoneDoors = new List<WorldCell>();
				
				//Add door
				while(didAddLockedZoneDoor) {
					
					int shortestPathLength = int.MaxValue;
					List<AStarNode> pathToZone = null;
					
					// Keeps the shortest non-empty path to any room of the zone; ties keep the
					// earliest room.
					for(var i= 0; i < zoneToKey.listRooms.Count; i++) {
						WorldRoom zoneRoom = zoneToKey.listRooms[i];
						List<AStarNode> tempPathToZone = new AStarSearch(world.grid[world.entrance.center.x + "," + world.entrance.center.y], world.grid[(zoneRoom.center.x) + "," + (zoneRoom.center.y)]).getPath();
						
						if(tempPathToZone.Count > 0 && tempPathToZone.Count < shortestPathLength) {
							shortestPathLength = tempPathToZone.Count; 
							pathToZone = tempPathToZone;
						}
					}
					
					if(pathToZone != null) {
						// The search repeats after each pass that locked a door. It stops when a
						// pass locks nothing or no room of the zone is reachable.
						didAddLockedZoneDoor = false;
						
						//Attempt to find door
						for(var j= 0; j < pathToZone.Count; j++) {
							WorldCell pathCell = (WorldCell) pathToZone[j];
							
							// An arch counts if it belongs to the zone or is linked to a doorway
							// of the zone. Each arch found is locked as this zone's door.
							if(pathCell.type == WorldCell.DOORARCH) {
								if(pathCell.zone == zoneToKey || (pathCell.doorLink != null && pathCell.doorLink.zone == zoneToKey)) {
									pathCell.lockedZoneDoor = zoneToKey;
									pathCell.locked = true;
									didAddLockedZoneDoor = true;
									lockedZoneDoorsAdded ++;
								}
							}
						}
						
					} else {
						didAddLockedZoneDoor = false;
					}
				}
				
				foreach(WorldCell addedDoor in addedLockedZoneDoors) {
					addedDoor.locked = false;
				}
				
				// Relocks the zones still waiting, so the next reachability test again opens only
				// one zone.
				foreach(WorldZone zone in leftToKey) {
					zone.lockZone();
				}
				
				iterations ++;
				// Progress is the share of zones keyed so far.
				ProgressTracker.getInstance().updateTask("featureGen3", iterations / (float) world.zones.Count);
				yield return null;
			}
			
			Debug.Log("Added " + lockedZoneDoorsAdded + " locked zone doors!");
			Debug.Log("Added " + world.zones.Count + " keys!");
			
			ProgressTracker.getInstance().finishTask("featureGen3");
			yield return null;
			Debug.Log("Puzzle tree generated!");
			yield return null;
		}
		
		
		
		private bool hasUnzonedRoom() {
			for(var i= 0; i < world.rooms.Count; i++) {
				// Core rooms are never zoned here, so only non-core rooms count.
				if(world.coreRooms.ContainsKey(world.rooms[i]) == false && world.rooms[i].zone == null) {
					return true;
				}
			}
			return false;
		}
		
		
		
		private WorldZone createZone(WorldCell start, bool allowCore, string zoneName) {
			Debug.Log("Creating zone...");
			WorldZone zone = new WorldZone();
			zone.zoneName = zoneName;
			
			// E.g. a uniform value of 0.5, 20 rooms left and maxRoomsPerZone 0.2 give ceil(2.0) =
			// 2 rooms.
			int roomLimitForZone = Mathf.CeilToInt(ParkMiller.getInstance().uniform() * roomsLeftForZoning * config.maxRoomsPerZone);
			
			Debug.Log("Zone room limit: " + roomLimitForZone);
			List<AStarNode> list = new List<AStarNode>();
			Dictionary<WorldCell, WorldCell> listed = new Dictionary<WorldCell, WorldCell>();
			
			// The list works as a FIFO queue (RemoveAt(0)), so the flood is breadth-first. listed
			// keeps cells queued twice from being handled twice.
			list.Add(start);
			
			while(list.Count > 0 && zone.rooms.Count < roomLimitForZone) {
				WorldCell cell = (WorldCell) list[0];
				
				if(listed.ContainsKey(cell) == false) {
					listed[cell] = cell;
					
					// Side zones stop at core cells and at cells owned by another zone, so they
					// don't cross the core path or overlap.
					if(allowCore || (!allowCore && world.coreCells.ContainsKey(cell) == false)) {
						if(cell.zone == null || cell.zone == zone) {
							
							if(cell.room != null) {
								if(allowCore || (!allowCore && world.coreRooms.ContainsKey(cell.room) == false)) {
									// A whole room is claimed at once, with every one of its cells
									// tagged.
									if(cell.room.zone == null && zone.rooms.ContainsKey(cell.room) == false) {
										cell.room.zone = zone;
										zone.rooms.Add(cell.room, cell.room);
										zone.listRooms.Add(cell.room);
										
										for(var i= 0; i < cell.room.cells.Count; i++) {
											cell.room.cells[i].zone = zone;
										}
									}
								}
							}
							
							// The flood also spreads through corridor cells; it stops when the
							// queue empties or the room limit is reached.
							list.AddRange(cell.neighbours);
						}
					}
				}
				list.RemoveAt(0);
			}
			
			// Later zones' limits shrink by the rooms this one took.
			roomsLeftForZoning -= zone.rooms.Count;
			
			Debug.Log("Zone created with " + zone.rooms.Count + " rooms!");
			return zone;
		}
	}
