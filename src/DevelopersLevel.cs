/*
 * Sets up a fixed-seed cave level with a mosh-pit room, no traps, no teleport spawning and no
 * following level. post only fetches a set of cave preset prefabs. startPlaying grants an
 * achievement, sets shop_orcs spawning to always use its maximum, and removes a dragon prop unless
 * the avatar is both a dragon and in plus mode.
 */
using UnityEngine;

public class DevelopersLevel : Level
{
	
	public DevelopersLevel() : base()
	{
		
		environment = WorldEnvironment.ENVIRONMENTS[4];
		levelMusicPlayerName = "";
		ambiencePlayerName = "Jungle Ambience Player";
		
		chapterText = Strings.BEDROOM_CHAPTER;
		
		
		config = new DunGenConfig();
		// A literal seed is used instead of SeedGen, so every run feeds the generator the same
		// seed.
		config.seed = "Cultbirgh";
		
		config.overrideNumCells = 20;
		config.excessEdges = 0;
		
		// With min and max both 4 the level has exactly four rooms.
		config.minRooms = 4;
		config.maxRooms = 4;
		
		config.startingRoomSize = 5;
		config.finishingRoomSize = 5;
		
		config.centerCell = true;
		config.centerCellSize = 9;
					
		config.corridorCaptureSize = 3;
		config.maxCellSize = 11;
		config.roomSizeThreshold = 5;
		
		lockEndRoom = false;
		exitNumber = 5;
		// Unlike the other levels, an entranceNumber is set, and the stairs go in the end room
		// rather than the start room.
		entranceNumber = 4;
		stairStartRoom = false;
		stairEndRoom = true;
		banners = false;
		bannerChance = 0.8f;
		poshFloors = true;
		lightingIndex = 6;
		
		darkness = 0.0f;
		
		addTraps = false;
		cameraBumper = false;
		
		cave = true;
		
		teleportSpawn = false;
		
		winIndex = 9;
		
		autoSpawn = false;
		
		levelIndex = 22;
		
	}
	
	public override void prepIntroCutscene() {
		introCutscene = new EmptyCutscene(world, chaseCamera, avatar);
	}
	
	public override Level getNextLevel() {
		// Returns null; no level is configured to follow this one.
		return null;
	}
	
	public override void prepRenderRooms(GameObject parent) {
		
		base.prepRenderRooms(parent);
		
		// add special rooms here
		renderRoomList.Add(new MoshPitRoom(world, parent));

	}
	
	public override void post() {
		
		// Return values are discarded, so nothing here positions or configures these objects,
		// unlike the letter drops in the Desolation levels.
		Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Preset/band_platform");
		Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Preset/drum_seat");
		Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Preset/drum_kit");
		Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Preset/keyboard_piano");
		Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Preset/piano_seat");
		Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Preset/pedestal");
		Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Preset/standpoint");
		Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Preset/blast_door");
		Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Preset/security_light");
		Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Preset/office");
		Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Preset/big_tree_01");
		
	}
	
	public override void startPlaying() {
		
		base.startPlaying();
		
		_Steam.setSimpleAchievement("ACH_PARTY");		
		
		gameState.maxConcurrentMobs = 30;
		gameState.maxTotalRoomMobs = 5;
		gameState.levelIncrement = 0;
		gameState.maxPerSpawn = 5;
		gameState.spawnType = "shop_orcs";	
		// Together with maxPerSpawn 5 and maxTotalRoomMobs 5, this asks for full-size spawns each
		// time.
		gameState.alwaysSpawnMaximum = true;
		
		// Only the belt light is added, with no shield or sword as in the other levels.
		enableBeltLight();
		
		// The prop survives only when dragon and plusMode are both true; if either is false it is
		// destroyed. dragon is read from the object named avatar, and plusMode from the avatar
		// field.
		if(!GameObject.Find("avatar").GetComponent<Avatar>().appearance.dragon || !avatar.GetComponent<Avatar>().appearance.plusMode) {
			Object.Destroy(GameObject.Find("dragon_eating"));
		}
	}

}
