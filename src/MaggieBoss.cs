/*
 * Runs a multi-stage boss encounter. It goes from a scripted betrayal cutscene and a
 * bone-gathering transformation into a spinning, charging fight, then a death cutscene and a
 * crystal that ends the game. Update starts the chain when bossTriggered is set. Each stage then
 * hands off to the next through coroutines, Invoke and iTween tweens: transformCutscene,
 * floatMaggie, doTransformBoss, doTransformBoss2, transformComplete, merge, then aiStateLoop and
 * homingLoop. The shared fields boneIndex, angularVelocityTarget, stepSize, homingSpeed and
 * charging connect the AI loop, the per-frame spin in LateUpdate, the homing push and the public
 * hit and charged entry points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Needs a Rigidbody, an Animation with an "avatar_floating" clip, a Mob, Mob controllers and a
/// "models" child on the same object, plus scene objects found by name in Start and in the
/// cutscenes.
/// </summary>
public class MaggieBoss : MonoBehaviour {
	/// <summary>
	/// Stripped from the end toward index 0 by hit(), so the array order decides which bones fall
	/// off first; every entry must be distinct because Start adds each one as a dictionary key.
	/// </summary>
	public GameObject[] bones;
	/// <summary>
	/// Latches the one-time start of the transformation so Update does not restart the cutscene on
	/// later frames.
	/// </summary>
	private bool transformBoss = false;
	private MusicPlayer maggieMusic;
	private GameState gameState;
	private GameObject models;
	private bool merged = false;
	/// <summary>
	/// World positions and rotations captured in Start, used by doTransformBoss2 to fly each bone
	/// back into place after it has floated up.
	/// </summary>
	private Dictionary<GameObject, Vector3> bonePositions = new Dictionary<GameObject, Vector3>();
	private Dictionary<GameObject, Quaternion> boneRotations = new Dictionary<GameObject, Quaternion>();
	/// <summary>
	/// LateUpdate moves angularVelocityCurrent toward this value by stepSize every frame; the AI
	/// loop changes both to switch between slow turning and fast spinning.
	/// </summary>
	private float angularVelocityTarget = 0;
	private float angularVelocityCurrent = 0;
	/// <summary>
	/// Per-frame change in spin speed, so a small value gives a slow wind-up; for example 0.05
	/// takes 100 frames to go from 0 to 5.
	/// </summary>
	private float stepSize = 1;
	private GameObject target;
	/// <summary>
	/// Index of the next bone hit() will knock loose; it counts down from bones.Length - 1, and a
	/// value below 0 means every bone is gone.
	/// </summary>
	private int boneIndex = 0;
	public GameObject spikes;
	/// <summary>
	/// Size of the velocity change homingLoop adds toward the target every half second; 0 turns the
	/// homing off.
	/// </summary>
	private float homingSpeed = 0;
	/// <summary>
	/// True during the damaging part of a slam or rush; it is public so other components can read
	/// it.
	/// </summary>
	public bool charging = false;
	//
	public bool bossTriggered = false;
	private GameObject maggieBossFireParticles;
	public GameObject chaseCamera;
	public Bitgem gem;
	public LightFader gemLight;
	public ParticleSystem sparkles;
	
	/// <summary>
	/// Starts the ending once the player breaks the crystal spawned by hit(); it uses the crystal
	/// field, so it must only run after that spawn.
	/// </summary>
	public void breakCrystal() {
		// crystal breaks
		crystal.transform.Find("gem").gameObject.GetComponent<LightFader>().targetIntensity = 8;
		gui.game.crystalWhite(8);
		gui.game.hud.exit(false);
		SoundPlayer.Play2DSound("NewGame/SFX/sfx_ending_fadetowhite_stereo", 1, 1, "default", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0f, false, false, true, true, true);
		CR.getInstance().startCoroutine(crystalExplode, 7.75f);
		// Records the tenth gem in PlayerPrefs as a hash built by MD5.sum from the index and the
		// player's uuid, before the gem count shown on the next line is read.
		PlayerPrefs.SetString("Gem" + 10, MD5.sum(10 + _TinyKeepMain.uuid + "BITGEM_SECRET_PLACEHOLDER"));
		MessageScreen.post("[W]" + Bitgem.gemCount() + "/10", 1, 2, 0.5f, false, 0, true);
	}
	
	/// <summary>
	/// Spawns an exit trigger set up for the final credits, then moves it onto the avatar so the
	/// player ends up inside it.
	/// </summary>
	private IEnumerator crystalExplode() {
		Shake.big();
		
		GameObject exitTrigger = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Lair/Preset/exit_trigger");
		exitTrigger.GetComponent<Exit>().credits = true;
		exitTrigger.GetComponent<Exit>().finalCredits = true;
		exitTrigger.GetComponent<Exit>().murderousMusicName = "Murderous Credits Music Player";
		exitTrigger.GetComponent<Exit>().freedomMusicName = "Murderous Credits Music Player";
		
		// Waits one frame before moving the trigger, after the Exit fields have been set.
		yield return null;
		
		exitTrigger.transform.position = GameObject.Find("avatar").transform.position;
		
		SoundPlayer.Play2DSound("NewGame/SFX/sfx_earthquake_trigger", 2, 2, "earthquake", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0f, false, false, true, true, true);
		CR.getInstance().startCoroutine(Shake.skullRumble, 0);
		yield return null;
	}
	
	private TinyKeepGUIManager gui;
	private Mob mob;
	private bool maggieDead = false;
	private bool isDeathScene = false;
	
	/// <summary>
	/// Caches scene objects and bone poses. The bones must still be in their assembled pose here,
	/// because these poses are the targets the transformation later returns them to.
	/// </summary>
	void Start() {
		// get gui)
		gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		
		// get camera
		chaseCamera = GameObject.Find("Chase Camera");
		
		models = transform.Find("models").gameObject;
		
		mob = GetComponent<Mob>();
		
		// determine starting position
		foreach (GameObject bone in bones) {
			// Dictionary.Add throws if the same bone appears twice in the bones array.
			bonePositions.Add(bone, bone.transform.position);
			boneRotations.Add(bone, bone.transform.rotation);
		}
		
		// get boss music
		maggieMusic = GameObject.Find("Maggie Boss Music Player").GetComponent<MusicPlayer>();
		maggieMusic.Preload();
		
		gameState = GameObject.Find("Game World").GetComponent<GameState>();
		
		// Bones are released from the last index downward, so the count starts at the final
		// element.
		boneIndex = bones.Length - 1;
	}
	
	private GameObject crystal;
	/// <summary>
	/// Polls the trigger, the death condition and the death-scene camera roll every frame.
	/// </summary>
	void Update() {
		// bossTriggered is public and set from outside; transformBoss makes this block run only
		// once.
		if (bossTriggered && !transformBoss) {
			Shake.doMatrix(false);
			SoundPlayer.AutomateLowpass(1, 0, string.Empty);
			
			// make kinematic
			transformBoss = true;
			
			// set up
			GetComponent<MobRagdollController>().mobCollider.collider.isTrigger = false;
			rigidbody.isKinematic = true;
			
			// close door
			GameObject closingDoor = GameObject.Find("end_door");
			closingDoor.transform.Find("wood_door").Find("opener_1").gameObject.GetComponent<DoorOpener>().shutDoor();
		
			CR.getInstance().startCoroutine(transformCutscene, 0);
			
			// kill music
			SoundPlayer.AutomateVolume(0, 2, "hell_music");
		}
		
		// Death is detected only after the transformation has started, and maggieDead stops
		// deathScene from being started twice.
		if (transformBoss && mob.hp == 0 && !maggieDead) {
			maggieDead = true;
			
			CR.getInstance().startCoroutine(deathScene, 3);
		}
		// While the death scene is showing, the chase camera rolls 0.1 degrees per frame around
		// the world forward axis.
		if (isDeathScene) {
			chaseCamera.transform.Rotate(Vector3.forward, 0.1f, Space.World);
		}
	}
	
	/// <summary>
	/// Death cutscene: it fades, freezes both actors, swaps the bone model for a ruined corpse
	/// prefab, plays the dialogue under a close camera, then restores control and sets
	/// destroyCrystal.
	/// </summary>
	private IEnumerator deathScene() {
		// cancel musics
		Shake.doMatrix(false);
		SoundPlayer.AutomateLowpass(1, 0, string.Empty);
		
		// fade
		gui.game.temporaryBlackout(2);
		
		// freeze player
		yield return new WaitForSeconds(1);
		
		GameObject avatar = GameObject.Find("avatar");
		avatar.GetComponent<MobMovementController>().verticalSpeed = 0; 
		avatar.GetComponent<MobMovementController>().horizontalSpeed = 0; 
		avatar.GetComponent<MobAnimationController>().idle();
		
		// freeze actual maggie
		GameObject maggie = this.gameObject;
		maggie.GetComponent<MobBehaviourController>().engine.frozen = true;
		maggie.GetComponent<MobBehaviourController>().engine.gameInput.paused = true;
		maggie.GetComponent<MobBehaviourController>().engine.dead = true;
		
		// destroy bones
		Destroy(transform.Find("models").gameObject);
		
		// spawn ruined maggie
		GameObject maggieDead = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Lair/Preset/maggie_dead");
		// The local maggieDead here is the spawned corpse and hides the bool field of the same
		// name inside this method.
		maggieDead.transform.position = this.GetComponent<MobVariantController>().root1.transform.position;
		// Puts the corpse just above the floor at y 0.05 while keeping the root's x and z.
		maggieDead.transform.position = new Vector3(maggieDead.transform.position.x, 0.05f, maggieDead.transform.position.z);
		// The corpse faces away from the avatar, and the next line keeps only the yaw so it lies
		// level.
		maggieDead.transform.rotation = Quaternion.LookRotation(maggieDead.transform.position - avatar.transform.position);
		maggieDead.transform.rotation = Quaternion.Euler(new Vector3(0, maggieDead.transform.rotation.eulerAngles.y, 0));
		Destroy(this.gameObject.GetComponent<MobVariantController>().root1);
		Destroy(this.gameObject.GetComponent<MobVariantController>());
		
		// rotate camera and zoom out from maggie
		Vector3 originalChasePos = chaseCamera.transform.position;
		Quaternion originalChaseRotation = chaseCamera.transform.rotation;
		chaseCamera.GetComponent<SmoothFollow>().target = null;
		
		// The camera sits 1.5 units above the corpse looking straight down at it; SmoothFollow's
		// target was cleared first so it does not pull the camera back.
		chaseCamera.transform.position = maggieDead.transform.position + Vector3.up * 1.5f;
		chaseCamera.transform.rotation = Quaternion.LookRotation(maggieDead.transform.position - chaseCamera.transform.position);
		// Turns on the per-frame camera roll in Update.
		isDeathScene = true;
		
		yield return new WaitForSeconds(3f);
		
		// maggie reveals that the dungeon will collapse if she dies
		SoundPlayer.Play3DSound("Voice/dia_defeat_ididntmean", 1, 1, base.gameObject.transform.position, "maggie_voice_2", 0, true, 0, 0);
		MessageScreen.post(Strings.MAGGIE_DEAD[0], 1, 2, 0, false, 0, true);
		yield return new WaitForSeconds(4.5f);
		MessageScreen.post(Strings.MAGGIE_DEAD[1], 1, 2, 0, false, 0, true);
		yield return new WaitForSeconds(4.5f);
		SoundPlayer.Play3DSound("Voice/dia_defeat_youneedtoput", 1, 1, base.gameObject.transform.position, "maggie_voice_2", 0, true, 0, 0);
		MessageScreen.post(Strings.MAGGIE_DEAD[2], 1, 4, 0, false, 0, true);
		yield return new WaitForSeconds(7f);
		SoundPlayer.Play3DSound("Voice/dia_defeat_youmustdestroy", 1, 1, base.gameObject.transform.position, "maggie_voice_2", 0, true, 0, 0);
		MessageScreen.post(Strings.MAGGIE_DEAD[3], 1, 2, 0, false, 0, true);
		yield return new WaitForSeconds(4.5f);
		SoundPlayer.Play3DSound("Voice/dia_defeat_thedungeonwilllose", 1, 1, base.gameObject.transform.position, "maggie_voice_2", 0, true, 0, 0);
		MessageScreen.post(Strings.MAGGIE_DEAD[4], 1, 4, 0, false, 0, true);
		yield return new WaitForSeconds(6f);
		
		// fade down again
		gui.game.temporaryBlackout(1.2f);
		
		yield return new WaitForSeconds (1f);
		
		// reset
		Destroy(maggieDead.animation);
		// Restores the camera saved before the scene and hands it back to SmoothFollow on the
		// avatar's "look" child.
		chaseCamera.transform.position = originalChasePos;
		chaseCamera.transform.rotation = originalChaseRotation;
		avatar.GetComponent<Mob>().frozen = false;
		maggie.GetComponent<MobBehaviourController>().engine.frozen = false;
		maggie.GetComponent<MobBehaviourController>().engine.gameInput.paused = false;
		maggie.GetComponent<MobBehaviourController>().engine.dead = false;
		chaseCamera.GetComponent<SmoothFollow>().target = avatar.transform.Find("look");
		
		// Public flag set only at the very end of the death scene, after control is given back.
		destroyCrystal = true;
	}

	/// <summary>
	/// Betrayal cutscene: it freezes both actors, turns the camera onto the boss, plays the lines
	/// with taunts, makes the gem swell and shatter, then fades, restores control and calls
	/// floatMaggie.
	/// </summary>
	private IEnumerator transformCutscene() {
		// freeze avatar
		GameObject avatar = GameObject.Find("avatar");
		avatar.GetComponent<MobMovementController>().verticalSpeed = 0; 
		avatar.GetComponent<MobMovementController>().horizontalSpeed = 0; 
		avatar.GetComponent<MobAnimationController>().idle();
		
		GameObject maggie = this.gameObject;
		// Freezes the boss's behaviour engine so it does not act during the scripted sequence; it
		// is unfrozen at the end.
		maggie.GetComponent<MobBehaviourController>().engine.frozen = true;
		maggie.GetComponent<MobBehaviourController>().engine.gameInput.paused = true;
		maggie.GetComponent<MobBehaviourController>().engine.dead = true;
		
		// turn maggie towards Avatar
		maggie.GetComponent<MobMovementController>().targetRotation = 
			Quaternion.LookRotation(avatar.transform.position - maggie.transform.position);
		
		// rotate camera
		Vector3 originalChasePos = chaseCamera.transform.position;
		Quaternion originalChaseRotation = chaseCamera.transform.rotation;
		chaseCamera.GetComponent<SmoothFollow>().target = null;
		
		Quaternion lookAtMaggie = Quaternion.LookRotation(
			maggie.transform.position - Vector3.up - (avatar.transform.position + Vector3.up));
		
		// Both camera tweens start after 1 second and run for 3, matching the 3-second wait that
		// follows.
		iTween.RotateTo(
			chaseCamera,
			iTween.Hash(
				"rotation", new Vector3(lookAtMaggie.eulerAngles.x, lookAtMaggie.eulerAngles.y, lookAtMaggie.eulerAngles.z),
				"time", 3f,
				"delay", 1f,
				"easetype", "easeInOutCubic")
			);
		
		// Places the camera 1 unit from the avatar toward the boss and 2 units up, looking over
		// the avatar's shoulder.
		iTween.MoveTo(
			chaseCamera,
			iTween.Hash(
				"position", avatar.transform.position + (maggie.transform.position - avatar.transform.position).normalized * 1f + Vector3.up * 2f,
				"time", 3f,
				"delay", 1f,
				"easeType", "easeInOutCubic")
			);
		
		yield return new WaitForSeconds(3);
		
		// you can never leave
		maggie.GetComponent<MobBehaviourController>().taunt("pointing");
		MessageScreen.post(Strings.MAGGIE_REVENGE[0], 1, 2, 0, false, 0, true);
		SoundPlayer.Play3DSound("Voice/dia_betrayal_theswordwasnt", 1, 1, base.gameObject.transform.position, "maggie_voice_3", 0, true, 0, 0);
		yield return new WaitForSeconds(2);
		maggie.GetComponent<MobBehaviourController>().taunt("lookback");
		yield return new WaitForSeconds(2);
		// time to repay my debts
		maggie.GetComponent<MobBehaviourController>().taunt("yelling");
		MessageScreen.post(Strings.MAGGIE_REVENGE[1], 1, 4, 0, false, 0, true);
		yield return new WaitForSeconds(7);
		
		// until you leave
		SoundPlayer.Play3DSound("Voice/dia_betrayal_youshouldhaveleft", 1, 1, base.gameObject.transform.position, "maggie_voice_3", 0, true, 0, 0);
		maggie.GetComponent<MobBehaviourController>().taunt("gesture");
		MessageScreen.post(Strings.MAGGIE_REVENGE[2], 1, 2, 0, false, 0, true);
		yield return new WaitForSeconds(3);
		
		// started this plan a thousand years ago
		SoundPlayer.Play3DSound("Voice/dia_betrayal_athousandyears", 1, 1, base.gameObject.transform.position, "maggie_voice_3", 0, true, 0, 0);
		maggie.GetComponent<MobBehaviourController>().taunt("pointing");
		MessageScreen.post(Strings.MAGGIE_REVENGE[3], 1, 2, 0, false, 0, true);
		yield return new WaitForSeconds(2);
		maggie.GetComponent<MobBehaviourController>().taunt("gesture");
		yield return new WaitForSeconds(2.5f);
		
		// i know you too well
		SoundPlayer.Play3DSound("Voice/dia_betrayal_simplefool", 1, 1, base.gameObject.transform.position, "maggie_voice_3", 0, true, 0, 0);
		maggie.GetComponent<MobBehaviourController>().taunt("lookback");
		MessageScreen.post(Strings.MAGGIE_REVENGE[4], 1, 6, 0, false, 0, true);
		yield return new WaitForSeconds(5);
		
		// The gem grows to twice its size over 4 seconds after a 1-second delay, in step with the
		// build-up that follows.
		maggie.GetComponent<MobBehaviourController>().taunt("crystal");
		// bump the gem
		iTween.ScaleTo(
			gem.gameObject,
			iTween.Hash(
				"scale", Vector3.one * 2,
				"time", 4f,
				"delay", 1f,
				"easetype", "linear")
			);
		
		yield return new WaitForSeconds(1f);
		
		// steal the gem.. force the boss appraoch
		SoundPlayer.Play2DSound("NewGame/SFX/sfx_gem_buildupexplode_stereo", 1, 1, "default", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0f, false, false, true, true, true);
		gemLight.targetIntensity = 8;
		gem.speedUp = true;
		
		// 1 + 4.25 seconds after the scale tween starts, just past its 5-second end, the inner
		// "gem" child is destroyed.
		yield return new WaitForSeconds(4.25f);
		
		Destroy(gem.transform.Find("gem").gameObject);
		Shake.big();
		
		sparkles.Play();
		
		// The light fades to zero in small steps of 0.025 instead of cutting out.
		gemLight.targetIntensity = 0;
		gemLight.stepSize = 0.025f;
		gem.speedUp = false;
		gem.flare.brightness = 0;
		
		maggie.GetComponent<MobBehaviourController>().taunt("point_forwards");
		
		yield return new WaitForSeconds(1f);
		
		// fade down again
		gui.game.temporaryBlackout(1.2f);
		
		yield return new WaitForSeconds (1f);
		
		// The gem object is destroyed under the blackout and the reference is cleared, so later
		// code must not use gem.
		Destroy(gem.gameObject);
		gem = null;
		
		// reset
		chaseCamera.transform.position = originalChasePos;
		chaseCamera.transform.rotation = originalChaseRotation;
		avatar.GetComponent<Mob>().frozen = false;
		maggie.GetComponent<MobBehaviourController>().engine.frozen = false;
		maggie.GetComponent<MobBehaviourController>().engine.gameInput.paused = false;
		maggie.GetComponent<MobBehaviourController>().engine.dead = false;
		chaseCamera.GetComponent<SmoothFollow>().target = avatar.transform.Find("look");
		
		// Waits a short moment after control returns before the float sequence starts.
		yield return new WaitForSeconds (0.2f);
		
		// float away!
		floatMaggie();
	}

	// lift away
	private void floatMaggie() {
		// The second argument to CR.startCoroutine matches the 2-second Invokes below, so the
		// level music stops as the transformation begins.
		CR.getInstance().startCoroutine(killLevelMusic, 2);
		iTween.MoveTo(
			this.gameObject, 
			iTween.Hash(
				"easetype", "easeInOutCubic",
				"delay", 0f,
				"space", "world",
				"y", 1f,
				"time", 6f));
		// Both callbacks fire 2 seconds into the 6-second rise to y 1.
		Invoke("doTransformBoss", 2);
		Invoke("floating", 2);
	}
	
	private IEnumerator killLevelMusic() {
		if (gameState.gameEngine.level.levelMusicPlayer != null) {
			gameState.gameEngine.level.levelMusicPlayer.kill();
		}
		yield return null;
	}
	
	/// <summary>
	/// Plays the floating taunt and the first surprised line while the body is still rising.
	/// </summary>
	private void floating() {
		GetComponent<MobBehaviourController>().taunt("floating");
		
		// huh
		SoundPlayer.Play3DSound("Voice/dia_maggieturn_huh", 1, 1, base.gameObject.transform.position, "maggie_voice", 0, true, 0, 0);
	}
	
	/// <summary>
	/// Lifts every bone that has a rigidbody out of physics and floats it upward, then schedules
	/// the "what" line at 9 seconds and the reassembly at 10.
	/// </summary>
	private void doTransformBoss() {
		CR.getInstance().startCoroutine(Shake.skullRumble, 1.80f);
	
		// /speaking/boss/dia_maggieturn_whatthe.evt
		SoundPlayer.Play3DSound("Voice/dia_maggieturn_whatthe", 1, 1, base.gameObject.transform.position, "maggie_voice", 5, true, 0, 0);	
				
		// float attack
		SoundPlayer.Play2DSound("NewGame/SFX/sfx_maggie_float_s", 1, 1, "skull_stereo", 1.80f, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0f, false, false, true, true, true);
		
		// Bones without a rigidbody are left where they are here and in doTransformBoss2.
		for (int i = 0; i < bones.Length; i++) {
			GameObject bone = bones[i];
			
			// Making bones kinematic with trigger colliders keeps them from pushing each other
			// while tweened.
			if (bone.rigidbody != null) {
				// kill physics
				bone.rigidbody.isKinematic = true;
				bone.transform.Find("collider").gameObject.collider.isTrigger = true;
				
				// launch into air
				iTween.MoveBy(
					bone, 
					iTween.Hash(
						"easetype", "linear",
						"delay", Random.Range(1.8f, 1.8f),
						"space", "world",
						"y", Random.Range(0f, 3f),
						"time", Random.Range(9f, 9f)));
			}
		}
		
		// The MoveBy tweens start after 1.8 seconds and last 9, so they are still running when
		// doTransformBoss2 starts its own tweens at 10 seconds.
		Invoke("what", 9);
		Invoke ("doTransformBoss2", 10);
	}
	
	private void what() {
		// huh
		SoundPlayer.Play3DSound("Voice/dia_maggieturn_whatno", 1, 1, base.gameObject.transform.position, "maggie_voice", 0, true, 0, 0);
	}
	
	/// <summary>
	/// Flies every bone back to the pose stored in Start in 0.5 seconds, staggered by groups of
	/// ten; for example bone 25 starts after floor(2.5) times 0.0175, which is 0.035 seconds.
	/// </summary>
	private void doTransformBoss2() {
		for (int i = 0; i < bones.Length; i++) {
			GameObject bone = bones[i];
			
			if (bone.rigidbody != null) {
				iTween.MoveTo(
					bone, 
					iTween.Hash(
						"easetype", "easeInOutSine",
						"delay", Mathf.Floor(i/10f) * 0.0175f,
						"space", "world",
						"position", bonePositions[bone],
						"time", Random.Range(0.50f, 0.50f)));
				iTween.RotateTo(
					bone, 
					iTween.Hash(
						"easetype", "easeInOutSine",
						"delay", Mathf.Floor(i/10f) * 0.0175f,
						"space", "world",
						"rotation", boneRotations[bone].eulerAngles,
						"time", Random.Range(0.50f, 0.50f)));
			}
		}
		// 0.55 seconds leaves the first groups' 0.5-second tweens just finished when the
		// transformation completes.
		Invoke("transformComplete", 0.55f);
	}
	
	/// <summary>
	/// Ends the float animation with an impact, explosions and a rumble, queues the music, and
	/// calls merge one second later.
	/// </summary>
	private void transformComplete() {
		// stop float
		animation["avatar_floating"].speed = 0;
		
		// impact
		Shake.big();
		
		// The boss playlist starts a tenth of a second after the impact.
		Invoke ("playMaggieMusic", 0.10f);
		
		// edge case! instakill
		if (GameObject.Find("avatar").GetComponent<Avatar>().appearance.dragon && GameObject.Find("avatar").GetComponent<Avatar>().appearance.plusMode) {
			// With both the dragon appearance and plusMode active, the dragon is told to attack
			// the boss.
			GameObject.Find ("dragon").GetComponent<Dragon>().attackMaggie = true;
		}
		
		// Prefab names run from bone_explosion_1 to bone_explosion_3, and each is played at the
		// boss position under the boss's parent.
		for (int i = 1; i <= 3; i++) {
			GameObject explosionParticles = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/bone_explosion_" + i);
			explosionParticles.transform.parent = base.gameObject.transform.parent;
			explosionParticles.transform.position = base.gameObject.transform.position;
			explosionParticles.GetComponent<ParticleSystem>().Play();
		}
		
		SoundPlayer.Play2DSound("NewGame/SFX/sfx_skull_boom_s_r", 2, 2, "skull_boom", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0f, false, false, true, true, true);				
	
		// rumble
		CR.getInstance().startCoroutine(Shake.bumpy2, 0);
		
		// kill animations
		animation.enabled = false;
		
		// Animation is disabled just above, so physics and the spin in LateUpdate take over once
		// merge runs.
		Invoke("merge", 1);
	}
	
	/// <summary>
	/// Turns the assembled bones into one physical boss and starts the fight.
	/// </summary>
	private void merge() {
		// Turning kinematic off lets LateUpdate's angular velocity and homingLoop's forces act.
		rigidbody.isKinematic = false;
		for (int i = 0; i < bones.Length; i++) {
			GameObject bone = bones[i];
			// Parenting the bones and spikes under models makes them turn and move with the body.
			bone.transform.parent = models.transform;
		}
		spikes.transform.parent = models.transform;
		// The collider is cast to CapsuleCollider and shrunk to radius 0.08 and height 0.2.
		CapsuleCollider collider = GetComponent<MobRagdollController>().mobCollider.collider as CapsuleCollider;
		collider.radius = 0.08f;
		collider.height = 0.2f;;
		// Enables the spin control in LateUpdate.
		merged = true;
		
		target = GameObject.Find("avatar");
		
		// manual is set on the movement controller so the boss's position comes from this script,
		// through homingLoop and the tweens.
		GetComponent<MobMovementController>().manual = true;
		
		// The homing loop and the AI loop are started through CR with arguments 0.5 and 2.
		CR.getInstance().startCoroutine(homingLoop, 0.50f);
		CR.getInstance().startCoroutine(aiStateLoop, 2);
		
		// move up in the air
		iTween.MoveTo(
			this.gameObject, 
			iTween.Hash(
				"easetype", "easeInOutSine",
				"delay", 0f,
				"space", "world",
				"y", 0.75f,
				"time", 2f));
	}
	
	/// <summary>
	/// Phase one repeats a spike-spin phase followed by one of three attacks until boneIndex drops
	/// to phase1Bones. If the boss still has hp, phase two then sets it on fire and repeats wall
	/// rushes until every bone is gone or hp reaches 0.
	/// </summary>
	private IEnumerator aiStateLoop() {
		// Phase one lasts while boneIndex is above 29; with 50 bones and 5 per hit, four hits take
		// the index from 49 to 29.
		int phase1Bones = 29;
		int moveIndex = 0;
		
		// Two entries of each move type: shuffling once per cycle of six runs each attack exactly
		// twice per cycle in random order.
		List<int> moves = new List<int>();
		moves.Add(0);
		moves.Add(0);
		moves.Add(1);
		moves.Add(1);
		moves.Add(2);
		moves.Add(2);
		
		// this != null stops the loop after the component has been destroyed, because Unity
		// objects compare equal to null once destroyed.
		while (this != null && boneIndex > phase1Bones) {
			if (moveIndex == 0) {
				// Random.value as the sort key gives a fresh random order at the start of each
				// cycle.
				moves = moves.OrderBy(x => Random.value).ToList();
			}
			
			// Spikes grow out and the boss slowly drifts toward the target: homing 2 and spin
			// target 4 with step 1.
			iTween.ScaleTo(
				spikes,
				iTween.Hash(
					"easetype", "easeInOutSine",
					"delay", 0f,
					"scale", Vector3.one * 0.40f,
					"time", 0.75f));
			SoundPlayer.Play3DSound(
				"NewGame/Enemy/mob_mag_spikes_out", 1, 1, spikes.transform.position, "default", 0.25f, true);
			angularVelocityTarget = 4;
			homingSpeed = 2;
			stepSize = 1;
			// Each boneIndex check after a wait leaves the loop as soon as hits during the wait
			// have ended phase one.
			yield return new WaitForSeconds(Random.Range(6f, 10f));
			
			// Checked after every wait because hit() may have lowered boneIndex in the meantime.
			if (boneIndex <= phase1Bones) {
				break;
			}
			
			SoundPlayer.Play3DSound(
				"NewGame/Enemy/mob_mag_spikes_in", 1, 1, spikes.transform.position, "default", 2, true);
			iTween.ScaleTo(
				spikes,
				iTween.Hash(
					"easetype", "easeInOutSine",
					"delay", 2f,
					"scale", Vector3.zero,
					"time", 1.5f));
			// The spikes pull in after a 2-second delay while homing stops and the spin winds up
			// toward 1000 at one unit per frame.
			homingSpeed = 0;
			angularVelocityTarget = 1000;
			stepSize = 1;
			
			// Move 0 jumps and slams down, move 1 rushes at the nearest outer wall past the
			// player, and move 2 fires homing balls.
			int moveType = moves[moveIndex];
			// wax
			if (moveType == 0) {
				yield return new WaitForSeconds(3);
				
				if (boneIndex <= phase1Bones) {
					break;
				}
				
				// Rises to y 5 over 1 second, waits 1 to 4 seconds, then appears directly above
				// the target's x and z.
				iTween.MoveTo(
					this.gameObject, 
					iTween.Hash(
						"easetype", "easeInBack",
						"delay", 0f,
						"space", "world",
						"y", 5f,
						"time", 1f));
				SoundPlayer.Play3DSound(
					"NewGame/Enemy/mob_mag_move_whoosh_up", 
					1, 1, 
					spikes.transform.position, 
					"default", 
					0.5f, true);
				yield return new WaitForSeconds(1);
				
				if (boneIndex <= phase1Bones) {
					break;
				}
				
				yield return new WaitForSeconds(Random.Range(1f, 4f));
				
				if (boneIndex <= phase1Bones) {
					break;
				}
				
				// charging is true only for the 0.75 seconds of the 1-second fall.
				charging = true;
				this.gameObject.transform.position = 
					new Vector3(target.transform.position.x, this.gameObject.transform.position.y, target.transform.position.z);
				homingSpeed = 0;
				iTween.MoveTo(
					this.gameObject, 
					iTween.Hash(
						"easetype", "easeInOutCubic",
						"delay", 0f,
						"space", "world",
						"y", 0f,
						"time", 1f));
				SoundPlayer.Play3DSound(
					"NewGame/Enemy/mob_mag_move_whoosh_down", 
					1, 1, 
					spikes.transform.position, 
					"default", 
					0, true);
				yield return new WaitForSeconds(0.75f);
				charging = false;
				
				if (boneIndex <= phase1Bones) {
					break;
				}
				
				// knock outside crap
				Collider[] hitColliders = Physics.OverlapSphere(this.gameObject.transform.position, 2f, 
					LayerMaskHelper.OnlyIncluding(
						(int) GlobalLayers.LayerName.Terrain, 
						(int) GlobalLayers.LayerName.Item, 
						(int) GlobalLayers.LayerName.TerrainOutside,
						(int) GlobalLayers.LayerName.SortedItem,
						(int) GlobalLayers.LayerName.SortedEnvironment));
				// Pushes only bodies with a rigidbody that are tagged neither Mob nor Player and
				// have mass of at least 0.2; the impulse is outward times 6 plus 4 upward, scaled
				// by this boss's own rigidbody mass.
				for(int i = 0; i < hitColliders.Length; i++) {
					Collider hitCollider = hitColliders[i];
					if (hitCollider.attachedRigidbody != null) {
				        GameObject body = hitCollider.attachedRigidbody.gameObject;
				        Vector3 forcePosition = this.gameObject.transform.position;
				        Vector3 forceDirection = (hitCollider.transform.position - this.gameObject.transform.position).normalized;
						if (body.tag != "Mob" && body.tag != "Player" && body.rigidbody.mass >= 0.2f) {
							body.rigidbody.AddForceAtPosition((forceDirection * 6 + new Vector3(0f, 4f, 0f)) * rigidbody.mass, forcePosition, ForceMode.Impulse);
						}
					}
				}
				
				Shake.big();
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_furniture_crash", 1, 3, transform.position, "crash", 0);
				
				for (int i = 1; i <= 3; i++) {
					GameObject dirtParticles = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/dirt_explosion_" + i);
					dirtParticles.transform.parent = base.gameObject.transform.parent;
					dirtParticles.transform.position = base.gameObject.transform.position;
					dirtParticles.GetComponent<ParticleSystem>().Play();
				}
			}
			// punti
			else if (moveType == 1) {
				yield return new WaitForSeconds(Random.Range(3f, 4f));
				
				if (boneIndex <= phase1Bones) {
					break;
				}
				
				// The ray is cast at height 1.2 from the boss toward the target and hits only
				// TerrainOutside, so the rush aims at the outer wall behind the player.
				float height = 1.2f;
				Vector3 targetPos = new Vector3(target.transform.position.x, height, target.transform.position.z);
				Vector3 selfPos = new Vector3(this.gameObject.transform.position.x, height, this.gameObject.transform.position.z);
				
				RaycastHit wallHit;
				Physics.Raycast(selfPos, targetPos - selfPos, out wallHit, float.MaxValue, 
				                LayerMaskHelper.OnlyIncluding(((int) GlobalLayers.LayerName.TerrainOutside)));
				
				rigidbody.velocity = Vector3.zero;
				// The crash point is 1 unit short of the wall hit along the ray, lowered to y
				// 0.75; for example a hit 6 units away gives a stop 5 units from the boss.
				Vector3 crashPoint = wallHit.point - ( (wallHit.point - selfPos).normalized * 1);
				crashPoint = new Vector3(crashPoint.x, 0.75f, crashPoint.z);
				iTween.MoveTo(
					this.gameObject,
					iTween.Hash(
						"easetype", "easeInExpo",
						"delay", 0f,
						"space", "world",
						"position", crashPoint,
						"time", 1f));
				SoundPlayer.Play3DSound(
					"NewGame/Enemy/mob_mag_move_rush", 
					1, 2, 
					spikes.transform.position, 
					"default", 
					0.5f, true);
				// The rush deals its damage only after the first 0.2 seconds of the 1-second
				// easeInExpo move.
				yield return new WaitForSeconds(0.2f);
				charging = true;
				yield return new WaitForSeconds(0.8f);
				
				if (boneIndex <= phase1Bones) {
					break;
				}
				
				charging = false;
				Shake.big();
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_furniture_crash", 1, 3, transform.position, "crash", 0);
				
				for (int i = 1; i <= 3; i++) {
					GameObject dirtParticles = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/dirt_explosion_" + i);
					dirtParticles.transform.parent = base.gameObject.transform.parent;
					dirtParticles.transform.position = base.gameObject.transform.position;
					dirtParticles.GetComponent<ParticleSystem>().Play();
				}
			}
			// aloe
			else if (moveType == 2) {
				// Slows the spin for the homing attack.
				angularVelocityTarget = 2;
				yield return new WaitForSeconds(3);
				
				if (boneIndex <= phase1Bones) {
					break;
				}
				
				// Five balls spaced 360 / 5, which is 72 degrees apart, each placed 1 unit out and
				// parented to the boss so they orbit with its spin.
				int numHomers = 5;
				for (int i = 0; i < numHomers; i++) {
					GameObject homer = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/homer");
					homer.transform.position = this.gameObject.transform.position;
					homer.transform.Rotate(Vector3.up, ((360f/(float) numHomers)) * i);
					homer.transform.position += homer.transform.forward * 1f;
					homer.transform.parent = transform;
					
					homer.rigidbody.isKinematic = true;
					homer.GetComponent<AcidBall>().target = target;
					// Release times are staggered by 0.05 seconds, from 4 seconds for the first
					// ball to 4.2 for the fifth.
					homer.GetComponent<AcidBall>().delayedRelease(4 + (0.05f * i));
					homer.GetComponent<AcidBall>().damage = 20;
					
					// Stops the balls from colliding with the boss's own collider.
					Physics.IgnoreCollision(homer.collider, GetComponent<MobRagdollController>().mobCollider.collider, true);
				}
				yield return new WaitForSeconds(2);
				
				if (boneIndex <= phase1Bones) {
					break;
				}
				
				// A small step first ramps the spin up slowly toward 5, then the next step brings
				// it back to 2.
				stepSize = 0.05f;
				angularVelocityTarget = 5;
				yield return new WaitForSeconds(3);
				
				if (boneIndex <= phase1Bones) {
					break;
				}
				
				stepSize = 0.1f;
				angularVelocityTarget = 2;
				yield return new WaitForSeconds(1);
				
				if (boneIndex <= phase1Bones) {
					break;
				}
			}
			
			// Advances the move index, which wraps from 5 back to 0 and so triggers a reshuffle at
			// the top of the loop.
			moveIndex = ++moveIndex % moves.Count;
			iTween.MoveTo(
				this.gameObject, 
				iTween.Hash(
					"easetype", "easeInOutSine",
					"delay", 0f,
					"space", "world",
					"y", 0.75f,
					"time", 1f));
			// Between moves the boss settles at y 0.75 with a slow spin before the next spike
			// phase.
			angularVelocityTarget = 2;
			stepSize = 1;
			yield return new WaitForSeconds(Random.Range(2f, 3f));
			
			if (boneIndex <= phase1Bones) {
				break;
			}
		}
		
		// Reached when boneIndex is 29 or below, or when the component has been destroyed.
		charging = false;
		
		// The boss ignores damage during the transition to phase two and becomes vulnerable again
		// only after the fire starts; if hp is 0 here the block below is skipped.
		GetComponent<MobBehaviourController>().invulnerable = true;
		if (mob.hp > 0) {
			Shake.big();
			SoundPlayer.Play2DSound("NewGame/SFX/sfx_skull_boom_s_r", 2, 2, "skull_boom", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0f, false, false, true, true, true);				
			for (int i = 1; i <= 3; i++) {
				GameObject dirtParticles = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/bone_explosion_" + i);
				dirtParticles.transform.parent = base.gameObject.transform.parent;
				dirtParticles.transform.position = base.gameObject.transform.position;
				dirtParticles.GetComponent<ParticleSystem>().Play();
			}
			CR.getInstance().startCoroutine(Shake.skullRumble, 0);
			
			// Retracts the spikes only if they are still showing.
			if (spikes.transform.localScale.sqrMagnitude > 0) {
				iTween.ScaleTo(
					spikes,
					iTween.Hash(
						"easetype", "easeInOutSine",
						"delay", 0f,
						"scale", Vector3.zero,
						"time", 1.5f));
			}
			
			homingSpeed = 0;
			stepSize = 1;
			angularVelocityTarget = 1000;
			
			iTween.MoveTo(
				this.gameObject, 
				iTween.Hash(
					"easetype", "linear",
					"delay", 0f,
					"space", "world",
					"y", 1.5f,
					"time", 3f));
			
			// huh
			SoundPlayer.Play3DSound("Voice/dia_maggieturn_whatshappeninghelp_bones", 1, 1, base.gameObject.transform.position, "maggie_voice_bones", 2, true, 0, 0);
			
			yield return new WaitForSeconds(4);
			
			SoundPlayer.Play3DSound("Voice/dia_scream_bones", 1, 1, base.gameObject.transform.position, "maggie_voice_bones", 0, true, 0, 0);
			
			SoundPlayer.Play3DSound(
				"NewGame/Enemy/mob_mag_fire_start", 
				1, 1, 
				transform.position, 
				"default", 
				0, true);
			Shake.big();
			// The fire prefab is attached to the boss 0.3 units up; hit() later stops its emitters
			// and detaches it when the last bone falls.
			maggieBossFireParticles = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/maggie_boss_fire");
			maggieBossFireParticles.transform.parent = base.transform;
			maggieBossFireParticles.transform.localPosition = Vector3.zero + Vector3.up * 0.30f;
			
			yield return new WaitForSeconds(1.5f);
			GetComponent<MobBehaviourController>().invulnerable = false;
			// Phase two repeats wall rushes with no homing until hit() takes boneIndex below 0.
			while (this != null && boneIndex >= 0) {
				if (boneIndex < 0) {
					break;
				}
				
				angularVelocityTarget = 1000;
				stepSize = 1;
				homingSpeed = 0;
				
				float height = 1.2f;
				Vector3 targetPos = new Vector3(target.transform.position.x, height, target.transform.position.z);
				Vector3 selfPos = new Vector3(this.gameObject.transform.position.x, height, this.gameObject.transform.position.z);
				
				RaycastHit wallHit;
				Physics.Raycast(selfPos, targetPos - selfPos, out wallHit, float.MaxValue, 
				                LayerMaskHelper.OnlyIncluding(((int) GlobalLayers.LayerName.TerrainOutside)));
				
				rigidbody.velocity = Vector3.zero;
				Vector3 crashPoint = wallHit.point - ( (wallHit.point - selfPos).normalized * 1);
				crashPoint = new Vector3(crashPoint.x, 0.75f, crashPoint.z);
				iTween.MoveTo(
					this.gameObject,
					iTween.Hash(
						"easetype", "easeInExpo",
						"delay", 0f,
						"space", "world",
						"position", crashPoint,
						"time", 1f));
				yield return new WaitForSeconds(0.2f);
				
				// Stops rushing as soon as hp reaches 0 instead of turning on damage.
				if (mob.hp > 0) {
					charging = true;
				} else {
					break;
				}
				yield return new WaitForSeconds(0.8f);
				
				if (boneIndex < 0) {
					break;
				}
				
				charging = false;
				Shake.big();
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_furniture_crash", 1, 3, transform.position, "crash", 0);
				
				for (int i = 1; i <= 3; i++) {
					GameObject dirtParticles = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/dirt_explosion_" + i);
					dirtParticles.transform.parent = base.gameObject.transform.parent;
					dirtParticles.transform.position = base.gameObject.transform.position;
					dirtParticles.GetComponent<ParticleSystem>().Play();
				}
				
				yield return new WaitForSeconds(1f);
				
				if (boneIndex < 0) {
					break;
				}
			}
			// Clears charging on every way out of phase two.
			charging = false;
		}
	}

	/// <summary>
	/// Starts the boss playlist only when the main object's enableMusic is set.
	/// </summary>
	private void playMaggieMusic() {
		if (GameObject.Find("+Main").GetComponent<_TinyKeepMain>().enableMusic) {
			maggieMusic.PlayPlaylist();
		}
	}
	
	/// <summary>
	/// Runs only after merge and applies the spin only while the body is not kinematic.
	/// </summary>
	void LateUpdate() {
		if (merged) {
			// There is no equal case, so once the value reaches the target it swings by one step
			// around it; target 4 with step 1 goes 0, 1, 2, 3, 4, 3, 4 and so on.
			if (angularVelocityCurrent < angularVelocityTarget) {
				angularVelocityCurrent += stepSize;
			} else {
				angularVelocityCurrent -= stepSize;
			}
			if (!rigidbody.isKinematic) {
				rigidbody.angularVelocity = Vector3.up * angularVelocityCurrent;
			}
		}
	}
	
	/// <summary>
	/// Every half second it adds a velocity change of homingSpeed toward the target, so homing
	/// strength depends on the AI loop's current value.
	/// </summary>
	private IEnumerator homingLoop() {
		while (this != null) {
			if (!rigidbody.isKinematic) {
				rigidbody.AddForce((target.transform.position - transform.position).normalized * homingSpeed, ForceMode.VelocityChange);
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// Called from outside when the boss is hit: it knocks loose the next batch of bones from the
	/// end of the array and, once none remain, finishes the fight and spawns the crystal.
	/// </summary>
	public void hit() {
		int oldBoneIndex = boneIndex;
		// Five bones per hit, or fifteen once fewer than 15 are left, so the last few go at once.
		int breakNum = 5;
		
		// maggie's leftover
		if (boneIndex < 15) {
			breakNum = 15;
		}
		
		GameObject puffParticles = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/crash_puff");
		puffParticles.transform.parent = base.gameObject.transform.parent;
		puffParticles.transform.position = base.gameObject.transform.position;
		puffParticles.GetComponent<ParticleSystem>().Play();
		GameObject fragmentParticles = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/crash_fragments");
		fragmentParticles.transform.parent = base.gameObject.transform.parent;
		fragmentParticles.transform.position = base.gameObject.transform.position;
		fragmentParticles.GetComponent<ParticleSystem>().Play();
		
		int i;
		// Releases indices oldBoneIndex down to boneIndex - breakNum + 1; for example 40 releases
		// 40 to 36 and leaves i at 35, while 3 releases 3 to 0 and leaves i at -1.
		for (i = oldBoneIndex; i > boneIndex - breakNum; i--) {
			if (i >= 0) {
				GameObject bone = bones[i];
				bone.rigidbody.isKinematic = false;
				GameObject boneColl = bone.transform.Find("collider").gameObject;
				boneColl.collider.isTrigger = false;
				Physics.IgnoreCollision(boneColl.collider, 
					GetComponent<MobRagdollController>().mobCollider.collider, true);
					
				// Detached bones become free physics bodies under the boss's parent, thrown upward
				// with random sideways speed and spin, and never collide with the boss collider.
				bone.transform.parent = transform.parent;
				bone.rigidbody.AddForce(
					new Vector3(Random.Range(-2f,2f), 3.5f, Random.Range (-2f,2f)), ForceMode.VelocityChange);
				bone.rigidbody.AddTorque(
					new Vector3(Random.Range(-50f,50f), Random.Range(-50f,50f), Random.Range(-50f,50f)), ForceMode.VelocityChange);
			} else {
				break;
			}
		}
		// i is the first index not released, which becomes the next bone to drop.
		boneIndex = i;
		
		// The crystal check makes this final block run only once, even if hit() is called again
		// after the last bone.
		if (boneIndex < 0 && crystal == null) {
			// do damage flash
			GetComponent<MobBehaviourController>().hit(Vector3.zero, gameObject.transform.position, target, 
				int.MaxValue, true, "metal", false, true);
			
			// destroy spikes
			Destroy(spikes);
			
			// kill music
			SoundPlayer.AutomateVolume(0, 8, "maggie_boss_music");
			
			// fade out fire
			if (maggieBossFireParticles) {
				maggieBossFireParticles.GetComponent<ParticleEmitter>().emit = false;
				maggieBossFireParticles.GetComponent<LightFader>().targetIntensity = 0;
				maggieBossFireParticles.transform.Find("fire_particles_trail").GetComponent<ParticleEmitter>().emit = false;
				maggieBossFireParticles.transform.parent = base.transform.parent;
			}
			
			// spawn crystal
			crystal = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Lair/Preset/dungeon_crystal");
			// The crystal appears half a unit above the boss, ready for breakCrystal.
			crystal.transform.position = gameObject.transform.position + Vector3.up * 0.5f;
			charging = false;
		}
	}
	
	/// <summary>
	/// Set true by deathScene at its end; public so other code can read it.
	/// </summary>
	public bool destroyCrystal = false;
	public int hitCrystal = 0;
	
	/// <summary>
	/// Called from outside to damage the target with 100 points; knockback is 8 units toward the
	/// target only when the boss is at or below y 0.75, and none while it is higher in the air.
	/// </summary>
	public void charged() {
		target.GetComponent<MobBehaviourController>().hit(
				gameObject.transform.position.y > 0.75f ? 
				Vector3.zero : (target.transform.position - gameObject.transform.position).normalized * 8,
				target.transform.position, gameObject, 100, true, "wood", true, false);
	}
}
