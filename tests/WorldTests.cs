/*
 * Tests dungeon generation and the A* search over world cells. generate fills a DunGenConfig,
 * subscribes to the completion signal and passes DunGenMain's generate to CR's startCoroutine. It
 * then runs Host frames until the WorldModel arrives or MAX_FRAMES pass. layout flattens a world
 * into a sorted string so two runs can be compared. reset gives each test a new data folder and
 * calls destroy on CR and Prefabs before resetting Host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class WorldTests {

	/// <summary>
	/// Caps every frame loop, so a stalled generation ends in a failed NotNull assert rather than
	/// an endless loop.
	/// </summary>
	private const int MAX_FRAMES = 60000;

	private static void reset() {
		string dir = Path.Combine(Path.GetTempPath(), "world-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		CR.destroy();
		Prefabs.destroy();
		Host.Reset();
	}

	private static WorldModel generate(string seed, int dungeonSizeIndex = 0, int rooms = 0) {
		DunGenConfig config = new DunGenConfig();
		config.seed = seed;
		config.dungeonSizeIndex = dungeonSizeIndex;
		// Zero keeps the config's room limits, while a positive count pins both, so rooms 2 sets
		// minRooms and maxRooms to 2.
		if(rooms > 0) {
			config.minRooms = rooms;
			config.maxRooms = rooms;
		}
		DunGenMain dungen = new DunGenMain();
		WorldModel world = null;
		// Subscribing before the coroutine starts means a completion on the very first frame is
		// still caught.
		dungen.dunGenCompleteSignal.addOnce(delegate(object[] args) { world = (WorldModel)args[0]; });
		dungen.initWithConfig(config);
		CR.getInstance().startCoroutine(dungen.generate);
		for(int i=0; i<MAX_FRAMES && world == null; i++) Host.Frame();
		Assert.NotNull(world);
		return world;
	}

	private static string layout(WorldModel world) {
		List<string> parts = new List<string>();
		// Each cell adds its key, type, room flag and locked flag, so an unlocked room cell at 3,4
		// gives 3,4:<type>TrueFalse.
		foreach(KeyValuePair<string, WorldCell> pair in world.grid) parts.Add(pair.Key + ":" + pair.Value.type + (pair.Value.room != null) + pair.Value.locked);
		foreach(WorldRoom room in world.rooms) parts.Add(room.bounds.ToString());
		// Ordinal sorting removes any dependence on enumeration order or culture, so equal layouts
		// give equal strings.
		parts.Sort(StringComparer.Ordinal);
		return string.Join(";", parts);
	}

	[Fact]
	public void loadingALevelGeneratesAndRendersAWorldWithAPathFromEntranceToExit() {
		reset();
		GameObject gameWorld = new GameObject("Game World");
		gameWorld.AddComponent<GameState>();
		gameWorld.AddComponent<WorldRenderer>();
		new GameObject("Floor Collider");
		new GameObject(GameObjects.STATIC);
		StringWriter log = new StringWriter();
		TextWriter stdout = Console.Out;
		// Output is captured to check for the generation message, and finally restores the writer
		// even if loading throws.
		Console.SetOut(log);
		WorldModel world = null;
		try {
			Level level = new Prison1Level();
			level.avatar = new GameObject("avatar");
			level.avatar.AddComponent<Avatar>().appearance = new Appearance();
			GameLoader loader = new GameLoader();
			loader.gameLoadingCompleteSignal.addOnce(delegate(object[] args) { world = (WorldModel)args[0]; });
			loader.startLoading(level);
			for(int i=0; i<MAX_FRAMES && world == null; i++) Host.Frame();
		} finally {
			Console.SetOut(stdout);
		}
		Assert.NotNull(world);
		Assert.Contains("DunGen complete", log.ToString());

		WorldCell start = world.grid[world.entrance.center.x + "," + world.entrance.center.y];
		WorldCell goal = world.grid[world.exit.center.x + "," + world.exit.center.y];
		// Breadth-first flood from the entrance over non-empty neighbours, where seen.Add returns
		// false for visited cells, so each cell is queued once.
		HashSet<WorldCell> seen = new HashSet<WorldCell> { start };
		Queue<WorldCell> open = new Queue<WorldCell>(seen);
		while(open.Count > 0) {
			foreach(AStarNode next in open.Dequeue().neighbours) {
				WorldCell cell = (WorldCell)next;
				if(cell.type != WorldCell.EMPTY && seen.Add(cell)) open.Enqueue(cell);
			}
		}
		Assert.Contains(goal, seen);
		Assert.NotNull(GameObject.Find("end_door"));
	}

	[Fact]
	public void generatedGridCoversTheBoundaryAndPadsEveryFloorCell() {
		reset();
		WorldModel world = generate("Winchlow");
		for(int x=(int)world.boundary.xMin; x<world.boundary.xMax; x++) {
			for(int y=(int)world.boundary.yMin; y<world.boundary.yMax; y++) {
				WorldCell cell = world.grid[x + "," + y];
				Assert.Equal(new Vector2(x, y), cell.position);
				if(cell.type != WorldCell.EMPTY) {
					// Non-empty cells must sit two cells inside every edge, so with xMin 0 and
					// xMax 10 only x from 2 to 7 may hold floor.
					Assert.True(x - 2 >= world.boundary.xMin && x + 2 < world.boundary.xMax && y - 2 >= world.boundary.yMin && y + 2 < world.boundary.yMax);
				}
			}
		}
		// Together with the loop above, this count means the grid holds exactly the boundary cells
		// and nothing outside them.
		Assert.Equal((int)(world.boundary.width * world.boundary.height), world.grid.Count);
		foreach(WorldRoom room in world.rooms) {
			Assert.Same(room, world.grid[room.center.x + "," + room.center.y].room);
			Assert.Equal(room.bounds.width * room.bounds.height, room.cells.Count);
		}
	}

	[Fact]
	public void theSameSeedGivesTheSameLayout() {
		reset();
		string first = layout(generate("Honsae"));
		reset();
		Assert.Equal(first, layout(generate("Honsae")));
	}

	[Fact]
	public async Task aKeepWithFewerFreeRoomsThanZonesStillFinishes() {
		reset();
		// Two rooms besides the start and the finish leave fewer free rooms than a TinyKeep's three zones.
		Task<WorldModel> generating = Task.Run(() => generate("Tarnby", 1, 2));
		Assert.True(await Task.WhenAny(generating, Task.Delay(TimeSpan.FromSeconds(30))) == generating, "generation froze");
		WorldModel world = await generating;
		// Generation must finish with fewer zones than size index 1 asks for, and every room must
		// be either core or zoned.
		Assert.True(world.zones.Count < DunGenConfig.NUM_ZONES[1]);
		foreach(WorldRoom room in world.rooms) Assert.True(world.coreRooms.ContainsKey(room) || room.zone != null);
	}

	[Fact]
	public void searchTakesTheShortestOpenRouteAndNoneWhenLockedOut() {
		WorldCell start = new WorldCell(0, 0);
		WorldCell near = new WorldCell(1, 0);
		WorldCell farA = new WorldCell(0, 1);
		WorldCell farB = new WorldCell(1, 2);
		WorldCell end = new WorldCell(2, 0);
		link(start, near); link(near, end);
		link(start, farA); link(farA, farB); link(farB, end);

		// The three-node route through near beats the four-node route through farA and farB.
		// Locking near forces the longer route, locking farB's zone cuts both routes, and start to
		// start yields just start.
		Assert.Equal(new List<AStarNode> { start, near, end }, new AStarSearch(start, end).getPath());
		near.locked = true;
		Assert.Equal(new List<AStarNode> { start, farA, farB, end }, new AStarSearch(start, end).getPath());
		farB.zone = new WorldZone();
		farB.zone.lockZone();
		Assert.Empty(new AStarSearch(start, end).getPath());
		Assert.Equal(new List<AStarNode> { start }, new AStarSearch(start, start).getPath());
	}

	/// <summary>
	/// Links go both ways because the search follows each node's neighbours list.
	/// </summary>
	private static void link(WorldCell a, WorldCell b) {
		a.neighbours.Add(b);
		b.neighbours.Add(a);
	}
}
