/*
 * Opens a skull once and sets off a skeleton invasion. Start caches the game state, the engine and
 * a preloaded skeleton music player. FixedUpdate drops a letter once and keeps looking up the
 * spawner until it exists. The first interact tilts the skull, fades the level music and schedules
 * skullRotateShake with a 1.33 delay. That coroutine grows the glow, lifts the floating props and
 * schedules finalExplodeSkull. finalExplodeSkull hands the props back to physics, detaches the
 * chains, switches spawning to skeletons, breaks the exit doors, spawns a brute at the end door
 * and schedules beginInvasion after 7.5.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;

public class SkullInteractor : Interactor {
	
	public GameObject skull;
	public GameObject skullInner;
	public GameObject[] floating;
	public GameObject[] breaks;
	public Light glow;
	public ParticleSystem rays;
	
	public string skeletonSpawnType = "weak_skeletons";
	
	/// <summary>
	/// Guards interact so the sequence runs only once; nothing shown resets it.
	/// </summary>
	public bool opened;
	public bool isOpen;
	
	private bool cooldown;
	
	DisplayObjectContainer interactMessage = new DisplayObjectContainer();
	
	GameState gameState;
	
	MusicPlayer skeletonMusicPlayer;
	
	AllSpawner allSpawner;
	
	/// <summary>
	/// Makes the letter drop happen at most once.
	/// </summary>
	bool addedLetter;
	
	GameEngine engine;
	
	void Start() {
		gameState = GameObject.Find("Game World").GetComponent<GameState>();
		
		skeletonMusicPlayer = GameObject.Find("Skeleton Music Player").GetComponent<MusicPlayer>();
		skeletonMusicPlayer.Preload();
		
		engine = GameObject.Find("+Main").GetComponent<GameEngine>();
	}
	
	void FixedUpdate() {
		if (!addedLetter) {
			if (engine.level.skullLetter) {
				if (!engine.intro) {
					addedLetter = true;
					
					GameObject letter = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/letter_drop");
					letter.transform.parent = GameObject.Find("Dynamic Dungeon Container").transform;
					// Each axis sign is chosen at random, so the letter lands one unit forward or
					// back and one unit right or left of the parent: one of four diagonal spots
					// about 1.41 units away.
					letter.transform.position = gameObject.transform.parent.position + skull.transform.forward*1*(Random.Range(0f,1f) <= 0.5f ? 1 : -1) + skull.transform.right*1*(Random.Range(0f,1f) <= 0.5f ? 1 : -1);
					
					letter.GetComponent<LetterDrop>().letterTextIndex = 7;

					letter.GetComponent<LetterDrop>().letterVoiceoverPath = "dia_prison3_idontknow";
					letter.GetComponent<LetterDrop>().sketchIndex = 8;
				}
			}
		}
		
		// Polls every physics step until all_spawner exists; finalExplodeSkull calls spawnMob on
		// the result.
		if (allSpawner == null) {
			GameObject all = GameObject.Find("all_spawner");
			if (all != null) {
				allSpawner = all.GetComponent<AllSpawner>();
			}
		}
	}
	
	public override void interact() {
		base.interact();
		
		if (!opened) {
			opened = true;
			// Flips to true here, and the opened guard keeps it from flipping back.
			isOpen = !isOpen;
			
			Shake.smaller();
			
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(skullRotateShake), 1.33f, false);
			
			iTween.RotateTo(skull, iTween.Hash("x", -60f, "isLocal", true, "time", 1.33f, "easetype", "linear"));
			
			Tween.to(interactMessage, 0.5f, new object[] {"alpha", 0f, "delay", 0f});
		
			// The rumble shake and its sound both wait 3, and the level music, already automated
			// toward 0 over 5, is killed after 6.
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(Shake.skullRumble), 3f, false);
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(skullRumbleSound), 3f, false);
			
			SoundPlayer.AutomateVolume(0, 5, "level_music");
			
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(killLevelMusic), 6f, false);
			
			SoundPlayer.Play3DSound ("NewGame/SFX/sfx_skull_tilt", 1, 1, gameObject.transform.position, "skull", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
		}
		
	}
	
	public void updateGlowRange(float glowRange) {
		glow.range = glowRange;
	}
	
	IEnumerator killLevelMusic() {
		if (gameState.gameEngine.level.levelMusicPlayer != null) {
			gameState.gameEngine.level.levelMusicPlayer.kill();
		}
		yield return null;
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player" && _TinyKeepMain.isMobile()) {
			interact();
		} else {
			if (other.tag == "Player" && !cooldown && !opened) {
				cooldown = true;
				Invoke("releaseCooldown", 1);
				
				
				// Posted only before the skull is opened and at most once a second.
				interactMessage = MessageScreen.post("(E)" + Strings.INVASION_ACTIVATE, 0.5f, 0, 0, true, 200, false, 1);
			}
			
			if (other.tag == "Player" || other.tag == "Mob") {
				other.transform.parent.gameObject.GetComponent<Mob>().interactor = this;
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (!_TinyKeepMain.isMobile()) {
			if (other.tag == "Player" || other.tag == "Mob") {
				other.transform.parent.gameObject.GetComponent<Mob>().interactor = null;
				
				Tween.to(interactMessage, 0.5f, new object[] {"alpha", 0f, "delay", 0f});
			}
		}
	}
	
	void releaseCooldown() {
		cooldown = false;
	}
	
	IEnumerator skullRotateShake() {
		Shake.small();
		SoundPlayer.Play3DSound ("NewGame/SFX/sfx_skull_lock", 1, 1, gameObject.transform.position, "skull", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);

		// The glow grows from range 0 to 6 over 5 s, starting 1.4 s in (1.33 + 0.07), through
		// updateGlowRange on each tween update.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 6f, "onupdate", "updateGlowRange", "time", 5f, "delay", 1.33f + 0.07f, "easetype", "linear"));
		// The delay is scaled by Time.timeScale; at a scale of 1 the explosion is scheduled 10.75
		// after this coroutine starts.
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(finalExplodeSkull), 10.75f * Time.timeScale, false);
		
		foreach (GameObject floater in floating) {
			// Kinematic triggers let the tween lift the props without physics pushing back;
			// finalExplodeSkull turns both settings off again.
			floater.rigidbody.isKinematic = true;
			
			if (floater.collider != null) {
				floater.collider.isTrigger = true;
			} else {
				// Props without their own collider are expected to have a child named "collider".
				floater.transform.Find("collider").gameObject.collider.isTrigger = true;
			}
			
			// Each prop rises between 0.1 and 3 units in world space over 10.7 s, because the time
			// range has equal bounds, after a 1.5 s delay.
			iTween.MoveBy(floater, iTween.Hash("easetype", "linear", "delay", 1.5f, "space", "world", "y", Random.Range(0.1f, 3f), "time", Random.Range(10.7f, 10.7f)));
		}
		
		yield return new WaitForSeconds(2);
		
		rays.Play();
		
		yield return null;
	}
	
	IEnumerator skullRumbleSound() {
		SoundPlayer.Play2DSound ("NewGame/SFX/sfx_skull_rumble_s_r", 1, 1, "skull_stereo", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, false, false, true, true, true);
		
		yield return null;
	}
	
	IEnumerator finalExplodeSkull() {
		Shake.big();
		
		rays.Stop();
		SoundPlayer.Play2DSound ("NewGame/SFX/sfx_skull_boom_s_r", 2, 2, "skull_boom", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, false, false, true, true, true);
		
		// The glow drops from 6 back to 0 over 0.5 s.
		iTween.ValueTo(gameObject, iTween.Hash("from", 6f, "to", 0f, "onupdate", "updateGlowRange", "time", 0.5f));
		
		skullInner.rigidbody.isKinematic = false;
		
		foreach (GameObject floater in floating) {
			
			if (floater.collider != null) {
				floater.collider.isTrigger = false;
			} else {
				floater.transform.Find("collider").gameObject.collider.isTrigger = false;
			}
			
			floater.rigidbody.isKinematic = false;
			// Woken so props that were lifted while kinematic start falling straight away.
			floater.rigidbody.WakeUp();
		}
		
		foreach (GameObject chainBreak in breaks) {
			// Detaches each chain joint from the body it was connected to.
			chainBreak.GetComponent<ConfigurableJoint>().connectedBody = null;
		}
		
		gameState.spawnType = skeletonSpawnType;
		// These limits apply from the moment the spawn type switches to skeletons.
		gameState.maxConcurrentMobs = 25;
		gameState.maxTotalRoomMobs = 10;
		gameState.maxPerSpawn = 5;

		if (GameObject.Find("+Main").GetComponent<_TinyKeepMain>().enableMusic) {
			skeletonMusicPlayer.PlayPlaylist();
		}
		
		MessageScreen.post(Strings.INVASION_COUNTDOWN, 1, 2, 0.5f, false, 0, false, 1);
		
		// start the skeleton spawning after a few seconds
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(beginInvasion), 7.5f, false);
		
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(Shake.invasion), 0.5f, false);

		// The second door breaks 0.1 s after the first.
		GameObject.Find("exit_door_1").gameObject.GetComponent<ExitDoor>().breakDoor();
		
		yield return new WaitForSeconds(.1f);
		
		GameObject.Find("exit_door_2").gameObject.GetComponent<ExitDoor>().breakDoor();
		
		Transform steelDoorExitTransform = GameObject.Find("end_door").transform;
		
		GameObject brute = allSpawner.spawnMob(steelDoorExitTransform.position + steelDoorExitTransform.right*-0.5f, "skeleton_brute", "brute_claw", null, true);
		// The position is set again after spawning, and the brute is turned 180° about the up
		// axis, half a unit to the left of the end door.
		brute.transform.position = steelDoorExitTransform.position + steelDoorExitTransform.right*-0.5f;
		brute.transform.Rotate(Vector3.up, 180);
		
		// Plays all three dirt bursts, numbered 1 to 3, at the brute's spawn point.
		for (int i = 1; i <= 3; i++) {
			GameObject dirt = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/dirt_explosion_" + i);
			
			dirt.transform.position = steelDoorExitTransform.position + steelDoorExitTransform.right*-0.5f;
			dirt.GetComponent<ParticleSystem>().Play();
		}
		
		yield return null;
	}
	
	IEnumerator beginInvasion() {
		_Steam.setSimpleAchievement("ACH_INVASION");
		MessageScreen.post(Strings.INVASION_BEGUN, 1, 2, 0.5f, false, 0, false, 1);
		
		yield return null;
	}
}
