/*
 * Uses the same layout, rooms, lava cave and dragon check as Hell2Level, with lower spawn and
 * teleport caps, BitgemRoom index 4 and levelIndex 9. It is reached from Desolation2Level when
 * gotoHell is set. It leads to Maggie1Level, the same level that Desolation2Level's other branch
 * returns.
 */
using UnityEngine;

public class HellLevel : Level
{
	
	public HellLevel() : base()
	{
		
		environment = WorldEnvironment.ENVIRONMENTS[3];
		levelMusicPlayerName = "Hell Music Player";
		ambiencePlayerName = "Hell Ambience Player";
				
		chapterText = Strings.HELL1_CHAPTER;
		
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
		
		// 8 on desktop and 4 on mobile, against 27 and 13 in Hell2Level.
		maxMobsForTeleport = 8;
		if(_TinyKeepMain.isMobile()) {
			maxMobsForTeleport = 4;	
		}
		teleportMobs.Add(new TeleportMob("demon_grunt",  "grunt_claws", null, 1, 1, true, true, true));
		teleportMobs.Add(new TeleportMob("demon_bomb", null, null, 1, 1, true, true, true));
		teleportMobs.Add(new TeleportMob("demon_imp",  "imp_claws", null, _TinyKeepMain.isMobile() ? 2 : 5, _TinyKeepMain.isMobile() ? 4 : 8, false, false, true));
		
		winIndex = 2;
		
		levelIndex = 9;
		
	}
	
	public override void prepIntroCutscene() {
		introCutscene = new MumCutscene(world, chaseCamera, avatar);
	}

	public override Level getNextLevel() {
		return new Maggie1Level();
	}
	
	public override void prepRenderRooms(GameObject parent) {
		
		base.prepRenderRooms(parent);
		
		renderRoomList.Add(new MumsRoom(world, parent));
		renderRoomList.Add(new DragonRoom(world, parent));
		// BitgemRoom gets 4 here and 9 in Hell2Level.
		renderRoomList.Add(new BitgemRoom(world, parent, 4));
		renderRoomList.Add(new BoneRoom(world, parent));
				
	}
	
	public override void post() {

	}
	
	public override void startPlaying() {

		base.startPlaying();
		
		// Marks level 9 unlocked with the shared hash scheme, using "9" as the prefix.
		PlayerPrefs.SetString("Level9", MD5.sum("9" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));
		
		// 6 concurrent and 4 per spawn and per room, lower than Hell2Level's 20, 6 and 6.
		gameState.maxConcurrentMobs = 6;
		gameState.maxTotalRoomMobs = 4;
		gameState.levelIncrement = 1;
		gameState.maxPerSpawn = 4;	
		gameState.spawnType = "demons";	
		
		enableBeltLight();
		addPlayerShield();
		addPlayerSword();

		// The captured-dragon props are removed if the avatar is a dragon or the stored Dragon
		// value equals the recomputed hash. A missing key falls back to "false" and does not
		// match.
		if(GameObject.Find("avatar").GetComponent<Avatar>().appearance.dragon || PlayerPrefs.GetString("Dragon", "false") == MD5.sum("Dragon" + _TinyKeepMain.uuid + "TinyKeepDragonSecret")) {
			Object.Destroy(GameObject.Find("cauldron_interactor"));
			Object.Destroy(GameObject.Find("micro_dragon_captured"));
		}			
		
	}
	
	
}
