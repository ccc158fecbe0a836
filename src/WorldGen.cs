/*
 * Copies the cell generators' results onto a WorldModel grid, as a coroutine that yields between
 * stages and reports progress under "worldGen". Every integer position in the padded boundary gets
 * a WorldCell. Corridor and room bounds are then marked as floor, and each room gets a WorldRoom
 * holding its cells. Corridor centres outside rooms become waypoints. world is complete only once
 * the coroutine ends; cleanUp drops every reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lays the cells, rooms and captured corridors onto a grid of WorldCells. The grid is padded with
/// empty cells all round, so every floor cell has a full ring of neighbours and every room wall
/// has two cells beyond it.
/// </summary>
public class WorldGen {

	private const int PADDING = 3;

	public WorldModel world;
	private DunGenConfig config;
	private CellGen cellGen;
	private RoomGen roomGen;
	private CorridorGen corridorGen;

	public WorldGen(DunGenConfig config, CellGen cellGen, RoomGen roomGen, CorridorGen corridorGen) {
		this.config = config;
		this.cellGen = cellGen;
		this.roomGen = roomGen;
		this.corridorGen = corridorGen;
	}

	public IEnumerator generate() {
		Debug.Log("WorldGen started...");
		yield return null;

		world = new WorldModel();
		world.name = config.seed;
		world.autoMapCellSize = DunGenConfig.AUTOMAP_CELL_SIZES[config.dungeonSizeIndex];
		Rect cellBoundary = cellGen.boundary;
		// Grows the cell boundary by PADDING on every side. A cell boundary at (0,0), 10 by 8,
		// becomes a world boundary at (-3,-3), 16 by 14.
		world.boundary = new Rect(cellBoundary.x - PADDING, cellBoundary.y - PADDING, cellBoundary.width + PADDING * 2, cellBoundary.height + PADDING * 2);

		int minX = (int)world.boundary.x;
		int minY = (int)world.boundary.y;
		int maxX = minX + (int)world.boundary.width;
		int maxY = minY + (int)world.boundary.height;
		int iterationsBeforeYield = 0;
		for(int x=minX; x<maxX; x++) {
			for(int y=minY; y<maxY; y++) {
				world.grid.Add(x + "," + y, new WorldCell(x, y));
			}
			iterationsBeforeYield += maxY - minY;
			// Yields after at least 2000 cells, whole columns at a time. This loop reports up to
			// half the progress; the rest comes at 0.75 and at finish.
			if(iterationsBeforeYield >= 2000) {
				iterationsBeforeYield = 0;
				ProgressTracker.getInstance().updateTask("worldGen", 0.5f * (x - minX) / (maxX - minX));
				yield return null;
			}
		}

		// Corridors first, so a room laid over a captured cell keeps its own floor.
		for(int i=0; i<corridorGen.corridorCells.Count; i++) {
			foreach(WorldCell cell in cellsIn(corridorGen.corridorCells[i].bounds)) {
				cell.type = WorldCell.FLOOR;
			}
		}
		ProgressTracker.getInstance().updateTask("worldGen", 0.75f);
		yield return null;

		for(int i=0; i<roomGen.roomCells.Count; i++) {
			CellGenCell roomCell = roomGen.roomCells[i];
			WorldRoom room = new WorldRoom(roomCell.bounds, roomCell.centerCell);
			foreach(WorldCell cell in cellsIn(roomCell.bounds)) {
				cell.type = WorldCell.FLOOR;
				cell.room = room;
				room.cells.Add(cell);
			}
			world.rooms.Add(room);
		}

		for(int i=0; i<corridorGen.corridorCells.Count; i++) {
			Vector2 center = corridorGen.corridorCells[i].center;
			// The centre is floored, so (4.5, 7.5) reads cell "4,7". Only centres whose cell has
			// no room become waypoints.
			if(world.grid[Mathf.FloorToInt(center.x) + "," + Mathf.FloorToInt(center.y)].room == null) {
				world.corridorWaypoints.Add(center);
			}
		}

		Debug.Log("WorldGen complete with " + world.rooms.Count + " rooms and " + world.grid.Count + " cells!");
		ProgressTracker.getInstance().finishTask("worldGen");
		yield return null;
	}

	public void cleanUp() {
		world = null;
		config = null;
		cellGen = null;
		roomGen = null;
		corridorGen = null;
	}

	private List<WorldCell> cellsIn(Rect bounds) {
		List<WorldCell> cells = new List<WorldCell>();
		// The loops start at the truncated x and y and stop before the unrounded far edge, so x=2
		// with width=3 covers 2, 3 and 4. Every key must already be in grid, or the dictionary
		// indexer throws.
		for(int x=(int)bounds.x; x<bounds.x + bounds.width; x++) {
			for(int y=(int)bounds.y; y<bounds.y + bounds.height; y++) {
				cells.Add(world.grid[x + "," + y]);
			}
		}
		return cells;
	}
}
