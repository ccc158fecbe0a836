/*
 * Configures a seven-room lava cave level with a locked end room, Mum's and dragon rooms, and
 * demon spawning limits set when play starts. The teleport mob list is filled but teleportSpawn is
 * off. When the avatar is a dragon, or a stored dragon flag matches its hash, the captured-dragon
 * props are removed. getNextLevel leads to Maggie2Level.
 */
using UnityEngine;

public class Hell2Level : Level
{
	
	public Hell2Level() : base()
	{
		
		environment = WorldEnvironment.ENVIRONMENTS[3];
		levelMusicPlayerName = "Hell Music Player";
		ambiencePlayerName = "Hell Ambience Player";
				
		chapterText = Strings.HELL2_CHAPTER;
		
		config = new DunGenConfig();
		config.seed = SeedGen.getInstance().next();
		
		config.dungeonSizeIndex = 0;
		config.startingRoomSize = 5;
		config.finishingRoomSize = 9;
		
		config.minRooms = 7;
		config.maxRooms = 7;
						
		config.corridorCaptureSize = 4;
		
		config.centerCell = true;
		config.centerCellSize = 11;
		config.centerCellYOffset = -2;
		
		lockEndRoom = true;
		exitNumber = 1;	
		stairStartRoom = false;
		stairEndRoom = false;
		banners = false;
		bannerChance = 0.8f;
		poshFloors = true;
		lightingIndex = 5;
		darkness = 0.0f;
		
		addTraps = false;
		coreTrapsOnly = true;
		cameraBumper = false;
		
		lava = true;
		cave = true;
		
		teleportSpawn = false;
		
		maxMobsForTeleport = 27;
		if(_TinyKeepMain.isMobile()) {
			maxMobsForTeleport = 13;	
		}
		// The last TeleportMob argument is true here and in HellLevel, and false in the Desolation
		// levels.
		teleportMobs.Add(new TeleportMob("demon_grunt",  "grunt_claws", null, 1, 1, true, true, true));
		teleportMobs.Add(new TeleportMob("demon_bomb", null, null, 1, 1, true, true, true));
		teleportMobs.Add(new TeleportMob("demon_imp",  "imp_claws", null, _TinyKeepMain.isMobile() ? 2 : 5, _TinyKeepMain.isMobile() ? 4 : 8, false, false, true));
		
		winIndex = 2;
		
		levelIndex = 19;
		
	}
	
	public override void prepIntroCutscene() {
		introCutscene = new MumCutscene(world, chaseCamera, avatar);
	}

	public override Level getNextLevel() {
		return new Maggie2Level();
	}
	
	public override void prepRenderRooms(GameObject parent) {
		
		base.prepRenderRooms(parent);
		
		renderRoomList.Add(new MumsRoom(world, parent));
		renderRoomList.Add(new DragonRoom(world, parent));
		renderRoomList.Add(new BitgemRoom(world, parent, 9));
		renderRoomList.Add(new BoneRoom(world, parent));
				
	}
	
	public override void post() {
			
	}
	
	public override void startPlaying() {

		base.startPlaying();
		
		// Marks level 19 unlocked using the same hash scheme as the other levels.
		PlayerPrefs.SetString("Level19", MD5.sum("19" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));
		
		// Limits are 20 concurrent and 6 per spawn and per room, against 6, 4 and 4 in HellLevel.
		gameState.maxConcurrentMobs = 20;
		gameState.maxTotalRoomMobs = 6;
		gameState.levelIncrement = 1;
		gameState.maxPerSpawn = 6;		
		gameState.spawnType = "demons";	
		
		enableBeltLight();
		addPlayerShield();
		addPlayerSword();

		// Either condition is enough. The stored value is compared with an MD5 of "Dragon",
		// _TinyKeepMain.uuid and a fixed suffix. A missing key yields the default "false", which
		// does not match that hash, so only the avatar check can pass in that case.
		if(GameObject.Find("avatar").GetComponent<Avatar>().appearance.dragon || PlayerPrefs.GetString("Dragon", "false") == MD5.sum("Dragon" + _TinyKeepMain.uuid + "TinyKeepDragonSecret")) {
			Object.Destroy(GameObject.Find("cauldron_interactor"));
			Object.Destroy(GameObject.Find("micro_dragon_captured"));
		}			
		
	}
	
	
}
