/*
 * Sets up a six-room level around a centre cell holding a portal room. Enemies arrive only by
 * teleport, and every gameState room-spawn limit is zero. startPlaying caches the GameEngine and
 * schedules closeHellPortal, which reads that engine's current level. If the level's gotoHell flag
 * is still false when the coroutine runs, the portal's effects are removed. getNextLevel uses the
 * same flag to choose HellLevel or Maggie1Level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Desolation2Level : Level
{
	
	/// <summary>
	/// Set in startPlaying, and closeHellPortal dereferences it, so the coroutine has to be
	/// scheduled only after this lookup, as it is.
	/// </summary>
	private GameEngine engine;
	
	public Desolation2Level() : base()
	{
		environment = WorldEnvironment.ENVIRONMENTS[2];
		levelMusicPlayerName = "Desolation Music Player";
		ambiencePlayerName = "Desolation Ambience Player";
				
		chapterText = Strings.DESOLATION2_CHAPTER;
		
		config = new DunGenConfig();
		config.seed = SeedGen.getInstance().next();
		config.dungeonSizeIndex = 0;
		config.startingRoomSize = 5;
		// With min and max both 6 the level gets exactly six rooms, arranged around the centre
		// cell configured below.
		config.minRooms = 6;
		config.maxRooms = 6;
		
		config.centerCell = true;
		config.centerCellSize = 9;
		config.centerCellYOffset = -20;
			
		lockEndRoom = false;
		exitNumber = 1;	
		stairStartRoom = true;
		banners = false;
		bannerChance = 0.8f;
		poshFloors = false;
		lightingIndex = 3;
		darkness = 0.0f;
		
		teleportSpawn = true;
		// teleportSpawnTime is 5 here against 15 in Desolation1Level, and autoSpawn is turned off.
		teleportSpawnTime = 5f;
		autoSpawn = false;
		
		maxMobsForTeleport = 4;
		if(_TinyKeepMain.isMobile()) {
			maxMobsForTeleport = 2;	
		}
		
		teleportMobs.Add(new TeleportMob("demon_grunt",  "grunt_claws", null, 1, 1, true, true, false));
		teleportMobs.Add(new TeleportMob("demon_bomb", null, null, 1, 1, true, true, false));
		teleportMobs.Add(new TeleportMob("demon_imp",  "imp_claws", null, _TinyKeepMain.isMobile() ? 2 : 5, _TinyKeepMain.isMobile() ? 4 : 8, false, false, false));
		
		winIndex = 1;
		
		levelIndex = 8;
		
	}
	
	public override void prepIntroCutscene() {
		introCutscene = new PortalCutscene(world, chaseCamera, avatar);
	}
	
	public override Level getNextLevel() {
		
		// gotoHell is read when the next level is requested, so its value at that moment decides
		// the branch: true gives HellLevel, false gives Maggie1Level.
		if(gotoHell) {
			return new HellLevel();
		}
		
		return new Maggie1Level();
	}
	
	public override void prepRenderRooms(GameObject parent) {
		
		base.prepRenderRooms(parent);
		
		renderRoomList.Add(new PortalRoom(world, parent));
		renderRoomList.Add(new BitgemRoom(world, parent, 3));
		renderRoomList.Add(new TreeRoom(world, parent));
		renderRoomList.Add(new BoneRoom(world, parent));
		renderRoomList.Add(new StorageRoom(world, parent));
				
	}
	
	public override void post() {
		
		// make a letter to go in the entrance room
		GameObject letterPrefab = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/letter_drop");
		letterPrefab.transform.parent = parent.transform;
		letterPrefab.transform.Translate(world.entrance.center.x+0.25f, 0, -(world.entrance.center.y-0.5f));
		letterPrefab.GetComponent<LetterDrop>().letterTextIndex = 13;
		letterPrefab.GetComponent<LetterDrop>().letterVoiceoverPath = "dia_desolation3_theressomething";
		
		addWeaponDrops();
		addFoodDrops(1);
		
	}
	
	public override void startPlaying() {
		
		base.startPlaying();
		
		PlayerPrefs.SetString("Level8", MD5.sum("8" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));
		engine = GameObject.Find("+Main").GetComponent<GameEngine>();

		// The avatar's controller is capped at 2 teleport spawns; Desolation4Level uses 3.
		avatar.GetComponent<MobBehaviourController>().maxNumTeleportSpawn = 2;
		
		// All four limits are zero here, where Desolation1Level uses 6, 1, 3 and 3. spawnType is
		// still set, to demons.
		gameState.maxConcurrentMobs = 0;
		gameState.levelIncrement = 0;
		gameState.maxPerSpawn = 0;
		gameState.maxTotalRoomMobs = 0;
		gameState.spawnType = "demons";
		
		enableBeltLight();
		addPlayerShield();
		addPlayerSword();
		
		// close hell portal after 20 seconds
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(this.closeHellPortal), 20, false);

	}
	
	private IEnumerator closeHellPortal() {
		   
		// Reads gotoHell from engine.level, the level the engine holds when the coroutine actually
		// runs, not when it was scheduled.
		if(!engine.level.gotoHell) {
			
    		GameObject portal = GameObject.Find("master_portal");
			
			SoundPlayer.Play3DSound("NewGame/Enemy/mob_teleport_end", 2, 2, portal.transform.position, "default", 0, true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true, false);
			
			// The end sound starts half a second before the two effect objects are removed.
			yield return new WaitForSeconds(0.5f);
			
			// Only the two effect children under container are destroyed; the master_portal object
			// itself is left in place.
			Object.Destroy(portal.transform.Find("container").transform.Find("master_portal_explode").gameObject);
			Object.Destroy(portal.transform.Find("container").transform.Find("portal_lightning_big").gameObject);
			
		}
		
        // Reached on both branches, so the coroutine yields once more and ends even when nothing
        // was removed.
        yield return null;
	}

}
