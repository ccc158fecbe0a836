/*
 * Configures a level that reuses Desolation1Level's room counts and render-room set. It differs in
 * using the Hell music player, environment 8, exit number 3 and much higher enemy caps. post adds
 * nothing, and startPlaying schedules Tutorial.plus two seconds after play starts. getNextLevel
 * leads to Desolation4Level.
 */
using UnityEngine;

public class Desolation3Level : Level
{
	
	public Desolation3Level() : base()
	{
		environment = WorldEnvironment.ENVIRONMENTS[8];
		levelMusicPlayerName = "Hell Music Player";
		ambiencePlayerName = "Desolation Ambience Player";
				
		chapterText = Strings.DESOLATION3_CHAPTER;
		
		config = new DunGenConfig();
		config.seed = SeedGen.getInstance().next();
		config.dungeonSizeIndex = 0;
		config.startingRoomSize = 5;
		config.minRooms = 11;
		config.maxRooms = 13;
		
		if(_TinyKeepMain.isMobile()) {
			config.minRooms = 10;
			config.maxRooms = 13;	
		}
		
		lockEndRoom = false;
		exitNumber = 3;	
		stairStartRoom = true;
		banners = false;
		bannerChance = 0.8f;
		poshFloors = false;
		lightingIndex = 3;
		darkness = 0.0f;
		
		teleportSpawn = true;
		teleportSpawnTime = 5f;
		
		// 27 on desktop and 13 on mobile, against 8 and 4 in Desolation1Level.
		maxMobsForTeleport = 27;
		if(_TinyKeepMain.isMobile()) {
			maxMobsForTeleport = 13;	
		}
		teleportMobs.Add(new TeleportMob("demon_grunt",  "grunt_claws", null, 1, 1, true, true, false));
		teleportMobs.Add(new TeleportMob("demon_bomb", null, null, 1, 1, true, true, false));
		teleportMobs.Add(new TeleportMob("demon_imp",  "imp_claws", null, _TinyKeepMain.isMobile() ? 2 : 5, _TinyKeepMain.isMobile() ? 4 : 8, false, false, false));
		
		winIndex = 1;

		levelIndex = 17;
		
	}
	
	public override void prepIntroCutscene() {
		introCutscene = new EmptyCutscene(world, chaseCamera, avatar);
	}
	
	public override Level getNextLevel() {
		return new Desolation4Level();
	}
	
	public override void prepRenderRooms(GameObject parent) {
		
		base.prepRenderRooms(parent);
		
		renderRoomList.Add(new ThroneRoom(world, parent));
		
		TreeRoom tr = new TreeRoom(world, parent);
		tr.maxInstances = 5;
		renderRoomList.Add(tr);
		
		renderRoomList.Add(new TortureChamber(world, parent));
		renderRoomList.Add(new BoneRoom(world, parent));
		renderRoomList.Add(new StorageRoom(world, parent));
				
	}
	
	public override void post() {
		
	}
	
	public override void startPlaying() {
		
		base.startPlaying();
		
		// Uses the same unlock scheme as the other levels, keyed Level17 with "17" at the front of
		// the hashed string.
		PlayerPrefs.SetString("Level17", MD5.sum("17" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));
		
		// Room spawning is heavier than in Desolation1Level: 20 concurrent against 6, 6 per spawn
		// and per room against 3, and spawnType strong_orcs instead of weak_orcs.
		gameState.maxConcurrentMobs = 20;
		gameState.maxTotalRoomMobs = 6;
		gameState.levelIncrement = 1;
		gameState.maxPerSpawn = 6;
		gameState.spawnType = "strong_orcs";
		
		enableBeltLight();
		addPlayerShield();
		addPlayerSword();

		// The same delay form as the portal coroutines elsewhere, here 2 seconds.
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.plus), 2f, false);
		
	}

}
