/*
 * Configures one dungeon level. The constructor fills in generation, lighting and teleport-spawn
 * settings. The overrides then add special render rooms, place two letters by the entrance and
 * exit after generation, and set spawn limits and player gear when play starts. Room and enemy
 * counts are lower on mobile, and getNextLevel hands on to Desolation2Level.
 */
using UnityEngine;

public class Desolation1Level : Level
{
	
	public Desolation1Level() : base()
	{
		environment = WorldEnvironment.ENVIRONMENTS[2];
		levelMusicPlayerName = "Desolation Music Player";
		ambiencePlayerName = "Desolation Ambience Player";
				
		chapterText = Strings.DESOLATION1_CHAPTER;
		
		config = new DunGenConfig();
		// The seed is the next value from the shared SeedGen sequence, so each construction takes
		// a fresh seed rather than reusing one.
		config.seed = SeedGen.getInstance().next();
		config.dungeonSizeIndex = 0;
		config.startingRoomSize = 5;
		config.minRooms = 11;
		config.maxRooms = 13;
	
		// On mobile only the lower bound drops, from 11 to 10; maxRooms stays 13 on both.
		if(_TinyKeepMain.isMobile()) {
			config.minRooms = 10;
			config.maxRooms = 13;	
		}
		
		lockEndRoom = false;
		exitNumber = 1;	
		stairStartRoom = true;
		banners = false;
		bannerChance = 0.8f;
		poshFloors = false;
		lightingIndex = 3;
		darkness = 0.0f;
		
		teleportSpawn = true;
		teleportSpawnTime = 15f;
		
		maxMobsForTeleport = 8;
		if(_TinyKeepMain.isMobile()) {
			maxMobsForTeleport = 4;	
		}
		// Grunt and bomb pass 1 and 1 as their two counts, while the imp passes 5 and 8 on desktop
		// and 2 and 4 on mobile.
		teleportMobs.Add(new TeleportMob("demon_grunt",  "grunt_claws", null, 1, 1, true, true, false));
		teleportMobs.Add(new TeleportMob("demon_bomb", null, null, 1, 1, true, true, false));
		teleportMobs.Add(new TeleportMob("demon_imp",  "imp_claws", null, _TinyKeepMain.isMobile() ? 2 : 5, _TinyKeepMain.isMobile() ? 4 : 8, false, false, false));
		
		winIndex = 1;
		
		levelIndex = 7;
		
	}
	
	public override void prepIntroCutscene() {
		introCutscene = new DemonCutscene(world, chaseCamera, avatar);
	}
	
	public override Level getNextLevel() {
		return new Desolation2Level();
	}
	
	public override void prepRenderRooms(GameObject parent) {
		
		base.prepRenderRooms(parent);
		
		renderRoomList.Add(new ThroneRoom(world, parent));
		
		// Only the tree room is given an instance cap, 5 here.
		TreeRoom tr = new TreeRoom(world, parent);
		tr.maxInstances = 5;
		renderRoomList.Add(tr);
		
		renderRoomList.Add(new TortureChamber(world, parent));
		renderRoomList.Add(new BoneRoom(world, parent));
		renderRoomList.Add(new StorageRoom(world, parent));
				
	}
	
	public override void post() {
		
		// make a letter to go in the entrance room
		GameObject letterPrefab = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/letter_drop");
		letterPrefab.transform.parent = parent.transform;
		// Dungeon y is negated onto world z with small offsets: an entrance centred at (10, 6)
		// gives a translation of (10.25, 0, -5.5).
		letterPrefab.transform.Translate(world.entrance.center.x+0.25f, 0, -(world.entrance.center.y-0.5f));
		letterPrefab.GetComponent<LetterDrop>().letterTextIndex = 11;
		letterPrefab.GetComponent<LetterDrop>().letterVoiceoverPath = "dia_desolation1_didyouknock";
		letterPrefab.GetComponent<LetterDrop>().sketchIndex = 2;
		
		GameObject letterPrefab2 = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/letter_drop");
		
		letterPrefab2.transform.parent = parent.transform;
		// The second letter sits by the exit and is offset 0.75 in x instead of 0.25. It sets no
		// sketchIndex.
		letterPrefab2.transform.Translate(world.exit.center.x + 0.75f, 0, -(world.exit.center.y-0.5f));
		letterPrefab2.GetComponent<LetterDrop>().letterTextIndex = 12;
		letterPrefab2.GetComponent<LetterDrop>().letterVoiceoverPath = "dia_desolation2_okayforget";
		
		
		addWeaponDrops();
		addFoodDrops(2);
		
	}
	
	public override void startPlaying() {
		
		base.startPlaying();
		
		// Marks level 7 as unlocked by storing an MD5 of "7", _TinyKeepMain.uuid and a fixed
		// suffix. The stored value only matches when it is recomputed for the same level number
		// and uuid.
		PlayerPrefs.SetString("Level7", MD5.sum("7" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));
		
		gameState.maxConcurrentMobs = 6;
		gameState.levelIncrement = 1;
		gameState.maxPerSpawn = 3;
		gameState.maxTotalRoomMobs = 3;
		gameState.spawnType = "weak_orcs";
		
		enableBeltLight();
		addPlayerShield();
		addPlayerSword();
		
	}

}
