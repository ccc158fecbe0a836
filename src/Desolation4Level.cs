/*
 * Mirrors Desolation2Level's six-room portal layout and its delayed portal-closing coroutine. It
 * changes the avatar's teleport-spawn cap to 3, shortens teleportSpawnTime, raises the teleport
 * mob cap and adds the Tutorial.plus call. getNextLevel uses gotoHell to choose Hell2Level or
 * Maggie2Level, and Hell2Level itself leads to Maggie2Level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Desolation4Level : Level
{
	
	/// <summary>
	/// Cached in startPlaying before closeHellPortal is scheduled, because the coroutine reads
	/// engine.level.
	/// </summary>
	private GameEngine engine;
	
	public Desolation4Level() : base()
	{
		environment = WorldEnvironment.ENVIRONMENTS[2];
		levelMusicPlayerName = "Desolation Music Player";
		ambiencePlayerName = "Desolation Ambience Player";
				
		chapterText = Strings.DESOLATION4_CHAPTER;
		
		config = new DunGenConfig();
		config.seed = SeedGen.getInstance().next();
		config.dungeonSizeIndex = 0;
		config.startingRoomSize = 5;
		config.minRooms = 6;
		config.maxRooms = 6;
		
		config.centerCell = true;
		config.centerCellSize = 9;
		config.centerCellYOffset = -20;
			
		lockEndRoom = false;
		exitNumber = 3;	
		stairStartRoom = true;
		banners = false;
		bannerChance = 0.8f;
		poshFloors = false;
		lightingIndex = 3;
		darkness = 0.0f;
		
		teleportSpawn = true;
		// 3 here, against 5 in Desolation2Level.
		teleportSpawnTime = 3f;
		
		maxMobsForTeleport = 27;
		if(_TinyKeepMain.isMobile()) {
			maxMobsForTeleport = 13;	
		}
		teleportMobs.Add(new TeleportMob("demon_grunt",  "grunt_claws", null, 1, 1, true, true, false));
		teleportMobs.Add(new TeleportMob("demon_bomb", null, null, 1, 1, true, true, false));
		teleportMobs.Add(new TeleportMob("demon_imp",  "imp_claws", null, _TinyKeepMain.isMobile() ? 2 : 5, _TinyKeepMain.isMobile() ? 4 : 8, false, false, false));
		
		winIndex = 1;
		
		levelIndex = 18;
		
	}
	
	public override void prepIntroCutscene() {
		introCutscene = new EmptyCutscene(world, chaseCamera, avatar);
	}
	
	public override Level getNextLevel() {
		
		// True goes to Hell2Level, whose getNextLevel returns Maggie2Level, so either branch ends
		// up at Maggie2Level.
		if(gotoHell) {
			return new Hell2Level();
		}
		
		return new Maggie2Level();
	}
	
	public override void prepRenderRooms(GameObject parent) {
		
		base.prepRenderRooms(parent);
		
		renderRoomList.Add(new PortalRoom(world, parent));
		// BitgemRoom gets 8 as its third argument here, against 3 in Desolation2Level.
		renderRoomList.Add(new BitgemRoom(world, parent, 8));
		renderRoomList.Add(new TreeRoom(world, parent));
		renderRoomList.Add(new BoneRoom(world, parent));
		renderRoomList.Add(new StorageRoom(world, parent));
				
	}
	
	public override void post() {
		
	}
	
	public override void startPlaying() {
		
		base.startPlaying();
		
		PlayerPrefs.SetString("Level18", MD5.sum("18" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));
		engine = GameObject.Find("+Main").GetComponent<GameEngine>();
		// The avatar's controller allows 3 teleport spawns here, one more than in
		// Desolation2Level.
		avatar.GetComponent<MobBehaviourController>().maxNumTeleportSpawn = 3;
		
		gameState.maxConcurrentMobs = 0;
		gameState.levelIncrement = 0;
		gameState.maxPerSpawn = 0;
		gameState.maxTotalRoomMobs = 0;
		gameState.spawnType = "demons";
		
		enableBeltLight();
		addPlayerShield();
		addPlayerSword();

		// Tutorial.plus starts 2 seconds in, well before the portal check at 20 seconds.
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.plus), 2f, false);
		
		// close hell portal after 20 seconds
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(this.closeHellPortal), 20, false);
		
	}
	
		private IEnumerator closeHellPortal() {
		   
		// If gotoHell is already true when this runs, nothing is removed and the portal keeps both
		// effects.
		if(!engine.level.gotoHell) {
			
    		GameObject portal = GameObject.Find("master_portal");
			
			SoundPlayer.Play3DSound("NewGame/Enemy/mob_teleport_end", 2, 2, portal.transform.position, "default", 0, true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true, false);
			
			yield return new WaitForSeconds(0.5f);
			
			// Only these two children under container are destroyed; master_portal itself stays.
			Object.Destroy(portal.transform.Find("container").transform.Find("master_portal_explode").gameObject);
			Object.Destroy(portal.transform.Find("container").transform.Find("portal_lightning_big").gameObject);
			
		}
		
        yield return null;
	}

}
