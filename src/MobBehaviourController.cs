/*
 * Drives one combat character from outside input: the player's controls when the object is named
 * "avatar", or an AI for any other mob. The public action methods (move, block, sprint, jump,
 * attack, shoot, cast) check the combat and movement state and then pass the request to the
 * sibling movement, jump and combat controllers that Start caches. hit() is the single path for
 * incoming damage, and it resolves blocking, knockback, hit-state timing, health, sounds and gore,
 * and on a kill it handles loot, scoring and the player's restart. The teleportSpawn coroutine
 * opens portals that bring in extra mobs. It is started by the avatar's periodic loop, by a
 * summoning boss, or by the first-demon, cutscene, exit and betrayal triggers, each of which sets
 * a flag that this coroutine reads. activateBuff changes the same fields and controllers that hit,
 * regenLoop and teleportSpawn read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MobBehaviourController : MonoBehaviour
{
	public bool invincible;
	public bool invincibleOthers;
	public bool disableAttack;
	public bool rich;
	public bool heavyBody;
	public bool invulnerable;
	public bool huge;
	public bool summonTeleport;
	/// <summary>
	/// When isWeak is set, Update moves the live mob collider toward this object's local position a
	/// little each frame.
	/// </summary>
	public GameObject replacementCollider;
	public string deathSound = "Enemy/mob_skl_death_0";
	public int numDeathSounds = 1;
	public string deathGroupName = "default";
	public string bodyType = "hmn";
	public int numHitSounds = 9;
	public string deathCry = string.Empty;
	public int numDeathCries = 4;
	public string deathCryGroupName = "default";
	public string blockSound = "NewGame/Combat/cmbt_shield_sword_block";
	public int numBlockSounds = 5;
	public MaggieBoss maggieBoss;
	/// <summary>
	/// Coin drops use coinLower through coinUpper inclusive, because hit() adds one to the
	/// exclusive upper bound before it rolls.
	/// </summary>
	public int coinLower = 3;
	public int coinUpper = 5;
	public List<GameObject> deadCoins = new List<GameObject>();
	public string coinPrefix = "gold";
	public float coinSizeMultiplier = 1.0f;
	public int coinValue = 1;
	public float boneScale = 1.0f;
	/// <summary>
	/// The bone count is drawn with an integer Random.Range, whose upper bound is exclusive, so the
	/// range 3..5 gives 3 or 4 bones.
	/// </summary>
	public int boneCountLower = 3;
	public int boneCountUpper = 5;
	public float boneSpeed = 1.0f;
	/// <summary>
	/// The same roll decides two things in hit(): whether an attack is cancelled, and whether the
	/// hit state lasts 0.33 s. At 1 both always happen; explode() sets it to 0 so both almost never
	/// do.
	/// </summary>
	public float cancelAttackOnHitChance = 1.0f;
	public float bloodScale = 1.0f;
	public bool knockbackOnHit = true;
	/// <summary>
	/// teleportSpawn opens 1 to this many portals inclusive per run. For example, 3 gives 1, 2 or 3
	/// portals.
	/// </summary>
	public int maxNumTeleportSpawn = 3;
	public string bossAlertMusicName = string.Empty;
	public bool enablePatrol = true;
	public float maxDistance = 10.0f;
	/// <summary>
	/// spawnFirstDemonFlag and spawnCutsceneDemonsFlag choose where teleportSpawn places its
	/// portal, and they let it skip the activation check and the mob cap. The cutscene flag is
	/// cleared after each portal.
	/// </summary>
	private bool spawnFirstDemonFlag;
	private bool spawnCutsceneDemonsFlag;
	private bool firstSummon = true;
	public bool betrayalPortal;
	/// <summary>
	/// Counts the mobs this object has teleported in. It does not count those from a summoning
	/// boss, and it limits the avatar's repeating spawn loop against engine.level.maxSpawnDemons.
	/// </summary>
	private int spawnedDemons;
	private MobMovementController movement;
	private MobJumpController jumping;
	private MobCombatController combat;
	private MobRagdollController ragdoll;
	private Mob mob;
	private bool disableMovement;
	private bool magicBlocker;
	private GameState gameState;
	private TinyKeepGUIManager gui;
	public GameEngine engine;
	private bool justHit;
	public bool avatar;
	private Camera chaseCamera;
	/// <summary>
	/// Set on the first lethal hit so the death handling in hit() runs only once, even if more
	/// damage arrives before the ragdoll takes over.
	/// </summary>
	private bool dead;
	public float fireproof;
	private GameObject dynamic;
	private AllSpawner allSpawner;
	private bool isWeak;
	public bool fiveFingerDiscount;
	public bool lostManuscript;
	public bool reincarnate;
	/// <summary>
	/// An index into engine.level.teleportMobs that replaces the random pick for a single portal,
	/// then goes back to -1.
	/// </summary>
	private int overrideTeleportMobIndex = -1;
	private MusicPlayer hellBossMusicPlayer;
	private _TinyKeepMain main;
	public bool bladeOfFire;
	public bool matrix;
	public bool shopOrc;
	private MusicPlayer bossMusicPlayer;
	private bool bossMusicPlaying;
	public int bossDefeatIndex;
	/// <summary>
	/// Spaces out Maggie's hurt lines: set on a hurt reaction, then cleared 2 s later by
	/// releaseHurtCooldown.
	/// </summary>
	private bool hurtCooldown;
	public bool regenerate;
	public float regenerateInterval = 3.3f;
	/// <summary>
	/// Set by openExitPortal, which runs 4 s after a summoning boss dies. From then on
	/// teleportSpawn makes a single exit-style portal at the level exit and spawns no mobs from it.
	/// </summary>
	private bool exitPortal;
	private bool bloodExchange;
	public bool wildfire;
	public bool dragon;
	
	void Start()
	{
		// The player is identified only by the object name, and every avatar check in this class
		// follows from that.
		if (gameObject.name == "avatar")
		{
			avatar = true;
		}
		// Each scene lookup below is by object name, so Start expects these objects to exist in
		// the scene.
		chaseCamera = GameObject.Find("Chase Camera").GetComponent<Camera>();
		main = GameObject.Find("+Main").GetComponent<_TinyKeepMain>();
        movement = gameObject.GetComponent<MobMovementController>();
		if (avatar)
		{
			// Only the avatar turns off movement damping.
			movement.damping = false;
		}
		jumping = gameObject.GetComponent<MobJumpController>();
		combat = gameObject.GetComponent<MobCombatController>(); 
		ragdoll = gameObject.GetComponent<MobRagdollController>();
		mob = gameObject.GetComponent<Mob>();
		mob.avatar = avatar;
		gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		engine = GameObject.Find("+Main").GetComponent<GameEngine>();
		dynamic = GameObject.Find("Dynamic Dungeon Container");
		gameState = GameObject.Find("Game World").GetComponent<GameState>();
		// Music players are looked up and preloaded here so that castSummon and bossAlert can
		// start them without a delay.
		if (summonTeleport)
		{
			hellBossMusicPlayer = GameObject.Find("Hell Boss Music Player").GetComponent<MusicPlayer>();
			hellBossMusicPlayer.Preload();
		}
		if (bossAlertMusicName.Length > 0)
		{
			bossMusicPlayer = GameObject.Find(bossAlertMusicName).GetComponent<MusicPlayer>();
			bossMusicPlayer.Preload();
		}
		// Only the avatar runs the regeneration loop, and it does nothing until the regenerate
		// flag is set by a buff.
		if (avatar)
		{
			CR.getInstance().startCoroutine(regenLoop, 0f);
		}
		// AI mobs other than the shop orc start with the blackboard key set to false. The shop orc
		// has no key until its first hit, and then gets true.
		if (!shopOrc && !avatar)
		{
			transform.Find("ai").GetComponent<BehaviourTree>().blackboard.things.Add("shop_orc", false);
		}
	}
	
	private IEnumerator regenLoop()
	{
		// Unity's overloaded null check makes the loop end once this component is destroyed.
		while (this != null)
		{
			// Healing happens only while the mob is idle: active, alive, not frozen, and not
			// sprinting, jumping, blocking or attacking. Otherwise the tick is skipped and the
			// wait still runs.
			if (!mob.frozen && mob.activated && mob.hp > 0 && regenerate && !movement.isSprinting && !jumping.isJumping && !combat.isBlockingState && !combat.isAttackingState)
			{
				// The integer Random.Range excludes its upper bound, so each tick heals 1 or 2,
				// capped at maxHp.
				mob.hp += Random.Range(1, 3);
				if (mob.hp > mob.maxHp)
				{
					mob.hp = mob.maxHp;
				}
				gui.game.hud.setHP(mob.hp, mob.maxHp, true);
			}
			// The interval is read again on every pass, so a Regeneration buff taken later
			// shortens the ticks that follow.
			yield return new WaitForSeconds(regenerateInterval);
		}
	}
	
	void FixedUpdate()
	{
		if (avatar && engine.level.lava)
		{
			// Below this height the avatar is treated as standing on the floor rather than in the
			// air over lava.
			if (gameObject.transform.position.y < 0.02f)
			{
				// World cells are keyed "x,y" using the floored x and the floored negated z. The
				// same convention is used in teleportSpawn and cellIsFloor.
				int xPos = Mathf.FloorToInt(gameObject.transform.position.x);
				int yPos = Mathf.FloorToInt(-gameObject.transform.position.z);
				WorldCell cell = engine.level.world.grid[xPos + "," + yPos];
				// Lava burns only outside rooms and the core corridor. Setting isBurning first
				// means one fire effect is attached until that flag is cleared elsewhere.
				if (!cell.coreCorridor && cell.room == null && mob.burns && !mob.isBurning)
				{
					mob.isBurning = true;
					SoundPlayer.Play3DSound("NewGame/SFX/sfx_firetrap", 1, 1, gameObject.transform.position, "fire_trap");
					GameObject go = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/mob_fire");
					go.transform.parent = gameObject.transform;
					go.transform.localPosition = new Vector3(0f, 0.5f, 0f);
					MobFire mobFire = go.GetComponent<MobFire>();
					mobFire.mob = mob;
					mobFire.mobGameObject = gameObject;
					mobFire.behaviour = gameObject.GetComponent<MobBehaviourController>();
				}
			}
		}
	}

	void Update()
	{
		// Only a weakened mob's collider is moved here, eased toward replacementCollider's local
		// position at a rate of deltaTime per frame.
		if (isWeak && ragdoll.mobCollider != null)
		{
			ragdoll.mobCollider.transform.localPosition = Vector3.Lerp(ragdoll.mobCollider.transform.localPosition, replacementCollider.transform.localPosition, 1f * Time.deltaTime);
		}
		if (avatar || summonTeleport)
		{
			// The spawner is searched for on every frame until it appears. The first time it is
			// found, the avatar starts the repeating portal loop, and because allSpawner then
			// stays set, the loop is started once.
			if (allSpawner == null)
			{
				GameObject allSpawnerGo = GameObject.Find("all_spawner");
				if (allSpawnerGo != null)
				{
					allSpawner = allSpawnerGo.GetComponent<AllSpawner>();
					if (engine.level.teleportSpawn && avatar)
					{
						CR.getInstance().startCoroutine(teleportSpawn, engine.level.teleportSpawnTime);
					}
				}
			}
		}
		if (avatar && matrix)
		{
			// When the time scale returns to normal, the camera framing is reset and the radial
			// blur turned off. The bumper is looked up once and then cached.
			if (_TimeManager.getNormalizedTimescale() >= 1.0f)
			{
				if (bumper == null)
				{
					bumper = gameObject.transform.FindChild("bumper").GetComponent<CameraBumper>();
				}
				bumper.followHeight = 2.5f;
				bumper.followDistance = 2f;
				chaseCamera.GetComponent<CC_RadialBlur>().enabled = false;
			}
		}
	}
	
	void openExitPortal()
	{
		// A summoning boss's death schedules this call. The flag sends teleportSpawn down its exit
		// branch: one portal at the exit room with no spawns.
		exitPortal = true;
		CR.getInstance().startCoroutine(teleportSpawn);
	}
	
	public void openBetrayalPortal()
	{
		// Called for the betrayal portal: one exit-style portal placed just next to the avatar.
		betrayalPortal = true;
		CR.getInstance().startCoroutine(teleportSpawn);
	}
	
	CameraBumper bumper;
	
	private IEnumerator teleportSpawn()
	{
		// Ambient spawns need an activated mob. The cutscene, exit and betrayal modes run even
		// when it is inactive, and the first-demon mode still needs it active.
		if (mob.activated || spawnCutsceneDemonsFlag || exitPortal || betrayalPortal)
		{
			if (avatar || summonTeleport || spawnFirstDemonFlag || exitPortal || betrayalPortal)
			{
				// numSpawns is the number of portals for this run, and each portal then spawns its
				// own batch of numSpawn mobs.
				int numSpawns = Random.Range(1, maxNumTeleportSpawn + 1);
				int maxRadius = 4;
				int minRadius = 1;
				if (spawnCutsceneDemonsFlag || exitPortal || betrayalPortal)
				{
					numSpawns = 1;
				}
				Vector3 spawnPosition = Vector3.zero;
				for (int j = 0; j < numSpawns; j++)
				{
					// When an override index is set, the random pick is replaced for this one
					// portal and the override is cleared, so later portals are random again.
					TeleportMob teleportMob = engine.level.teleportMobs[Random.Range(0, engine.level.teleportMobs.Count)];
					if (overrideTeleportMobIndex != -1)
					{
						teleportMob = engine.level.teleportMobs[overrideTeleportMobIndex];
						overrideTeleportMobIndex = -1;
					}
					int numSpawn = Random.Range(teleportMob.numSpawnLow, teleportMob.numSpawnHigh + 1);
					// Ambient spawning (the avatar with no special flag) searches near the player
					// for a free floor spot. The branches below use fixed anchor points instead.
					if (!summonTeleport && !spawnFirstDemonFlag && !spawnCutsceneDemonsFlag && !exitPortal && !betrayalPortal)
					{
						int xPos = Mathf.FloorToInt(gameObject.transform.position.x);
						int yPos = Mathf.FloorToInt(-gameObject.transform.position.z);
						int iterations = 0;
						spawnPosition = Vector3.zero;
						// There are at most 20 tries, one per frame. Each try offsets 1 to 4 cells
						// on both axes with a random sign, so the player's own row and column are
						// never picked. If no try works, spawnPosition stays zero and this portal
						// is skipped.
						while (spawnPosition == Vector3.zero)
						{			
							iterations++;
							if (iterations > 20)
							{
								break;
							}
							int x = xPos + Random.Range(minRadius, maxRadius + 1) * (Random.Range(0f, 1f) <= 0.5f ? 1 : -1);
							int y = yPos + Random.Range(minRadius, maxRadius + 1) * (Random.Range(0f, 1f) <= 0.5f ? 1 : -1);
							if (engine.level.world.grid.ContainsKey(x + "," + y))
							{
								WorldCell cell = engine.level.world.grid[x + "," + y];
								if (cell.type == WorldCell.FLOOR || cell.room != null)
								{
									bool roomForCell = true;
									// The whole 3x3 block around the candidate must pass
									// cellIsFloor, so a portal never opens against a wall or in
									// the entrance, exit or a room's centre cell.
									for (int xTemp = x - 1; xTemp <= x + 1; xTemp++)
									{
										for (int yTemp = y - 1; yTemp <= y + 1; yTemp++)
										{
											if (!cellIsFloor(xTemp, yTemp))
											{
												roomForCell = false;
											}
										}
									}
									if (roomForCell)
									{
										// Positions sit at cell centres, with z = -y + 0.5 to undo
										// the grid key. Short portals sit on the ground and others
										// at 1.2 units.
										spawnPosition = new Vector3(x + 0.5f, teleportMob.shortPortal ? 0f : 1.2f, -y + 0.5f);
										Vector3 screenPos = chaseCamera.WorldToScreenPoint(spawnPosition);
										// A spot is kept only if it is in front of the chase
										// camera and inside the screen, so the player sees the
										// portal open. Otherwise it is cleared and searched again.
										if (screenPos.x >= 0 && screenPos.x <= Screen.width && screenPos.y >= 0 && screenPos.y <= Screen.height && screenPos.z >= 0)
										{
											break;
										}
										else
										{
											spawnPosition = Vector3.zero;
										}
									}
								}
								else
								{
									spawnPosition = Vector3.zero;
								}
							}
							yield return null;
						}
					}
					else if (summonTeleport && !exitPortal && !betrayalPortal)
					{
						// A summoning boss places each portal 1 to 3 units in front of itself and
						// up to 2 units to either side.
						spawnPosition = gameObject.transform.position + gameObject.transform.forward * 1f + gameObject.transform.forward * Random.Range(0f, 2f) + gameObject.transform.right * Random.Range(-2f, 2f);
					}
					else if (spawnFirstDemonFlag)
					{
						GameObject endDoor = GameObject.Find("end_door");
						spawnPosition = endDoor.transform.position + endDoor.transform.right * -0.5f;
					}
					else if (spawnCutsceneDemonsFlag)
					{
						GameObject throne = GameObject.Find("throne");
						spawnPosition = new Vector3(throne.transform.position.x, 1f, throne.transform.position.z);
					}
					else if (exitPortal)
					{
						WorldRoom exitRoom = engine.level.world.exit;
						spawnPosition = new Vector3(exitRoom.center.x + 0.5f, 1f, -exitRoom.center.y + 0.5f);
					}
					else if (betrayalPortal)
					{
						GameObject betrayalAvatar = GameObject.Find("avatar");
						spawnPosition = betrayalAvatar.transform.position + Vector3.up * 1f;
						// The betrayal portal takes the avatar's position, moves it 0.2 units
						// toward this object, and pins it at a height of 0.25.
						spawnPosition = spawnPosition + (gameObject.transform.position - betrayalAvatar.transform.position).normalized * 0.2f;
						spawnPosition = new Vector3(spawnPosition.x, 0.25f, spawnPosition.z);
					}
					// A zero vector means "no spot found" here, so an anchor at the world origin
					// would also skip the portal.
					if (spawnPosition != Vector3.zero)
					{
						// The global mob cap limits only ambient spawns. Every special mode spawns
						// whatever the current mob count is.
						if (gameState.numMobs < engine.level.maxMobsForTeleport || summonTeleport || spawnFirstDemonFlag || spawnCutsceneDemonsFlag || exitPortal || betrayalPortal)
						{
							if (exitPortal || betrayalPortal)
							{
								Shake.medium();
							}
							else
							{
								Shake.smaller();
							}
							GameObject particles1 = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/portal_lightning");
							particles1.transform.position = spawnPosition + new Vector3(0f, 0.6f, 0f);
							particles1.GetComponent<ParticleSystem>().Play();
							SoundPlayer.Play3DSound("NewGame/Enemy/mob_teleport_buildup", 2, 2, gameObject.transform.position, !spawnCutsceneDemonsFlag && !betrayalPortal ? "default" : "teleport_cutscene");
							// A 1.5 s wind-up between the small lightning and the burst, with the
							// stronger shake used for exit-style portals.
							yield return new WaitForSeconds(1.5f);
							string prefix = string.Empty;
							// Exit and betrayal portals use the exit_ versions of the burst and
							// big-lightning effects.
							if (exitPortal || betrayalPortal)
							{
								prefix = "exit_";
							}
							GameObject particles2 = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/" + prefix + "portal_explode");
							particles2.transform.position = spawnPosition + new Vector3(0f, 0.6f, 0f);
							particles2.GetComponent<ParticleSystem>().Play();
							
							GameObject particles3 = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/" + prefix + "portal_lightning_big");
							particles3.transform.position = spawnPosition + new Vector3(0f, 0.6f, 0f);
							particles3.GetComponent<ParticleSystem>().Play();				
							SoundPlayer.Play3DSound("NewGame/Enemy/mob_teleport", 1, 3, gameObject.transform.position, !spawnCutsceneDemonsFlag && !betrayalPortal ? "default" : "teleport_cutscene");
							if (exitPortal || betrayalPortal)
							{
								Shake.big();
							}
							else
							{
								Shake.medium();
							}
							yield return new WaitForSeconds(0.1f);
							if (!exitPortal && !betrayalPortal)
							{
								for (int i = 0; i < numSpawn; i++)
								{					
									// Long portals wait while the game is paused, so mobs do not
									// appear behind the pause screen. Short portals carry on.
									while (engine.gameInput != null && (engine.gameInput.paused && !teleportMob.shortPortal))
									{
										yield return null;
									}
									Shake.small();
									if (!teleportMob.shortPortal)
									{
										SoundPlayer.Play3DSound("NewGame/Enemy/mob_teleport_small_short", 1, 3, gameObject.transform.position, "default");
									}
									// Each spawned mob is rotated, flat on the ground, to face the
									// avatar. In the cutscene it copies the throne's rotation
									// instead.
									GameObject mobGo = allSpawner.spawnMob(spawnPosition, teleportMob.name, teleportMob.weapon, teleportMob.shield, teleportMob.counted);
									if (teleportMob.disableRich)
									{
										mobGo.GetComponent<MobBehaviourController>().rich = false;
									}
									if (teleportMob.shortPortal)
									{
										// A short-portal mob starts with its AI off, and the AI is
										// turned back on after the 0.1 s wait below.
										mobGo.transform.FindChild("ai").GetComponent<BehaviourTree>().disabled = true;
									}
									// Mobs summoned by a boss drop no coins and do not patrol.
									// Other spawns count toward spawnedDemons.
									if (summonTeleport)
									{
										mobGo.GetComponent<MobBehaviourController>().rich = false;
									}
									else
									{
										spawnedDemons++;
										Debug.Log("Spawned demons: " + spawnedDemons);
									}
									if (!spawnCutsceneDemonsFlag)
									{
										mobGo.transform.rotation = Quaternion.LookRotation(GameObject.Find("avatar").transform.position - mobGo.transform.position);
										mobGo.transform.rotation = Quaternion.Euler(0, mobGo.transform.rotation.eulerAngles.y, 0);
									}
									else if (spawnCutsceneDemonsFlag)
									{
										mobGo.transform.rotation = GameObject.Find("throne").transform.rotation;
									}
                                    if (summonTeleport)
                                    {
                                        mobGo.GetComponent<MobBehaviourController>().enablePatrol = false;
                                    }
									yield return new WaitForSeconds(teleportMob.shortPortal ? 0.1f : 0f);
									while (engine.gameInput != null && (engine.gameInput.paused && !teleportMob.shortPortal))
									{
										yield return null;
									}
									mobGo.transform.FindChild("ai").GetComponent<BehaviourTree>().disabled = false;
									// A short-portal mob that arrives during pause is frozen and
									// set idle by hand, which is what the existing note refers to.
									if (engine.gameInput != null && engine.gameInput.paused && teleportMob.shortPortal)
									{
										mobGo.GetComponent<Mob>().frozen = true;
										mobGo.GetComponent<MobMovementController>().verticalSpeed = 0f;
										mobGo.GetComponent<MobMovementController>().horizontalSpeed = 0f;
										mobGo.GetComponent<MobAnimationController>().idle(); //Hack - because frozen doesn't apply in teleportation.
									}
									if (!teleportMob.shortPortal)
									{
										yield return new WaitForSeconds(Random.Range(0.4f, 0.5f));
									}
								}
								// The portal closes with a closing sound and a pause (1.3 s for
								// short portals, 0.5 s for long), after which its three effects
								// are destroyed.
								if (teleportMob.shortPortal)
								{
									SoundPlayer.Play3DSound("NewGame/Enemy/mob_teleport_end", 2, 2, gameObject.transform.position, !spawnCutsceneDemonsFlag && !betrayalPortal ? "default" : "teleport_cutscene", 0.8f);
									yield return new WaitForSeconds(1.3f);
								}
								else
								{
									SoundPlayer.Play3DSound("NewGame/Enemy/mob_teleport_end", 2, 2, gameObject.transform.position, !spawnCutsceneDemonsFlag && !betrayalPortal ? "default" : "teleport_cutscene");
									yield return new WaitForSeconds(0.5f);
								}
								Destroy(particles1);
								Destroy(particles2);
								Destroy(particles3);
							}
						}
					}
					// Clearing the cutscene flag after the first portal sends any later portals in
					// this run down the ambient path.
					spawnCutsceneDemonsFlag = false;
					yield return new WaitForSeconds(Random.Range(0f, 1f));
				}
			}
		}
		// For the avatar's ambient mode only, the coroutine starts itself again with the level's
		// teleportSpawnTime, and keeps doing so until spawnedDemons reaches the level's limit.
		if (avatar && !summonTeleport && !spawnFirstDemonFlag && !spawnCutsceneDemonsFlag && !exitPortal && !betrayalPortal && spawnedDemons < engine.level.maxSpawnDemons)
		{ //Hack
			CR.getInstance().startCoroutine(teleportSpawn, engine.level.teleportSpawnTime);
		}
	}

	/// <summary>
	/// A cell counts as open floor if it exists and is either a floor tile or part of a room. Cells
	/// in the entrance room, the exit room, or any room whose centreCell is set are rejected.
	/// </summary>
	private bool cellIsFloor(int x, int y)
	{
		if (engine.level.world.grid.ContainsKey(x + "," + y))
		{
			WorldCell cell = engine.level.world.grid[x + "," + y];
			if (cell.type == WorldCell.FLOOR || cell.room != null)
			{
				if (cell.room != null)
				{
					if (cell.room == engine.level.world.entrance || cell.room == engine.level.world.exit || cell.room.centerCell)
					{
						return false;
					}
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// hitDone is called through Invoke from hit(). It ends the hit state that blocks movement and
	/// most actions.
	/// </summary>
	void hitDone()
	{
		combat.isHitState = false;
	}
	
	void stunDone()
	{
		combat.isStunnedState = false;
	}
	
	/// <summary>
	/// The attacker's direction is measured only in the horizontal plane. A hit counts as in front
	/// when it lies within 37.5° either side of forward, a 75° cone. An arrow's owner is used in
	/// place of the arrow itself.
	/// </summary>
	bool isFacing(Collider c)
	{
		GameObject hitter = c.gameObject;
		if (c.gameObject.name.Contains("arrow"))
		{
			hitter = c.gameObject.GetComponent<Arrow>().owner;
		}
		Vector3 vectorToTarget = (hitter.transform.position - gameObject.transform.position).normalized;
		float angle = Vector2.Angle(new Vector2(gameObject.transform.forward.x, gameObject.transform.forward.z), new Vector2(vectorToTarget.x, vectorToTarget.z));
		if (angle <= 37.5f)
		{
			return true;
		}
		return false;
	}
	
	public void updateShootTarget(GameObject target)
	{
		combat.shootTarget = target;
	}
	
	public void cancelAttack()
	{
		// The cancel is sent only when a sword or bow is equipped, because those are the actions
		// it can stop.
		if (combat.sword != null || combat.bow != null)
		{
			combat.cancel();
		}
	}
	
	public void block()
	{
		// Raising the shield needs a shield, no block already up, and no parry in progress. It
		// also ends sneaking and sprinting so the movement flags stay exclusive.
		if (combat.shield != null && !combat.isBlockingState && !combat.parriedAction)
		{
			movement.isBlocking = true;
            movement.isSneaking = false;
            movement.isSprinting = false;
            combat.block();
			SoundPlayer.Play3DSound("NewGame/Player/player_shield_up_cloth", 1, 1, gameObject.transform.position, "default", 0, true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, maxDistance, 0f, false, false);
		}
	}
	
	public void unblock()
	{
		if (combat.shield != null && combat.isBlockingState)
		{
			movement.isBlocking = false;
			combat.unblock();
			SoundPlayer.Play3DSound("NewGame/Player/player_shield_down_cloth", 1, 1, gameObject.transform.position, "default", 0, true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, maxDistance, 0f, false, false);
		}
	}
	
	public void sneak()
	{
        movement.isSneaking = true;
        movement.isSprinting = false;
	}

    public void unsneak()
    {
        movement.isSneaking = false;
    }

    public void sprint()
    {
        // Sprinting is refused while blocking. When it is allowed, it clears sneaking.
        if (!combat.isBlockingState)
        {
            movement.isSprinting = true;
            movement.isSneaking = false;
        }
    }

    public void unsprint()
    {
        movement.isSprinting = false;
    }
	
	public void setSpeed(float horizontal, float vertical)
	{	
		// A change of sign on either axis flags a velocity switch for the movement controller.
		// Unity's Mathf.Sign gives 1 for 0, so going from 0 to -0.5 sets the flag and going from 0
		// to 0.5 does not.
		if (Mathf.Sign(vertical) != Mathf.Sign(movement.verticalSpeed) || Mathf.Sign(horizontal) != Mathf.Sign(movement.horizontalSpeed))
		{
			movement.isSwitchVelocity = true;
		}
		// While movement is disabled (after death) or during the hit state, any request is stored
		// as zero speed.
		if (!disableMovement && !combat.isHitState)
		{
			movement.verticalSpeed = vertical;
			movement.horizontalSpeed = horizontal;
		}
		else
		{
			movement.verticalSpeed = 0;
			movement.horizontalSpeed = 0;
		}
	}
	
	/// <summary>
	/// Both single-axis setters go through setSpeed with the other axis unchanged, so they share
	/// its sign check and its zeroing.
	/// </summary>
	public void setVerticalSpeed(float vertical)
	{
		setSpeed(movement.horizontalSpeed, vertical);
	}
	
	public void setHorizontalSpeed(float horizontal)
	{
		setSpeed(horizontal, movement.verticalSpeed);
	}
	
	public void turn(float mouseAmount, float joyAmount)
	{
		movement.mouseRotation = mouseAmount;
		movement.joystickRotation = joyAmount;
	}
	
	public void turnTo(Quaternion rotation)
	{
		movement.targetRotation = rotation;
		movement.useTargetRotation = true;
	}
	
	public void jump()
	{
		// Jumping is refused while blocking, sneaking or stunned. Otherwise it only raises the
		// jump controller's flag.
		if (!combat.isBlockingState && !movement.isSneaking && !combat.isStunnedState)
		{
			jumping.isJumping = true;
		}
	}
	
	public void attack()
	{
		if (combat.sword != null && !disableAttack && !combat.isBlockingState)
		{
			// The avatar may attack while in the hit state, but other mobs may not. No one may
			// attack while stunned, blocking, without a sword, or with disableAttack set.
			if (!combat.isHitState || avatar)
			{
				if (!combat.isStunnedState)
				{
					combat.attack();	
				}
			}
		}
	}
	
	public void taunt(string animationName)
	{
		if (!combat.isBlockingState && !combat.isHitState && !combat.isStunnedState)
		{
			combat.tauntAction = true;
			combat.tauntAnimationName = animationName;
		}
	}
	
	public void shoot(GameObject target)
	{
		if (combat.bow != null && !combat.isBlockingState && !combat.isHitState && !combat.isStunnedState)
		{
			combat.shoot(target);
		}
	}
	
	public void castSpell(GameObject target)
	{
		if (combat.staff != null && !combat.isBlockingState && !combat.isHitState && !combat.isStunnedState)
		{
			combat.castSpell(target);
		}
	}
	
	public void heal()
	{
		if (combat.staff != null && !combat.isBlockingState && !combat.isHitState && !combat.isStunnedState)
		{
			combat.heal();
		}
	}
	
	public void castSummon()
	{
		// Only the first summon switches the music: it fades the hell music, stops the level music
		// through killLevelMusic, and starts the boss playlist if music is enabled.
		if (firstSummon)
		{
			firstSummon = false;
			SoundPlayer.AutomateVolume(0f, 1f, "hell_music");
			CR.getInstance().startCoroutine(killLevelMusic, 2f);
			if (GameObject.Find("+Main").GetComponent<_TinyKeepMain>().enableMusic)
			{
				hellBossMusicPlayer.PlayPlaylist();
			}
		}
		// Each call starts 2 or 3 separate teleportSpawn runs, and each run opens its own portals
		// next to the summoner.
		int numSpawn = Random.Range(2, 4);
		for (int i = 0; i < numSpawn; i++)
		{
			CR.getInstance().startCoroutine(teleportSpawn, 1f);
		}
	}
	
	public void spawnFirstDemon()
	{
		spawnFirstDemonFlag = true;
		CR.getInstance().startCoroutine(teleportSpawn);
	}
	
	public void spawnCutsceneDemons(int overrideIndex)
	{
		// The index picks the mob type for the first cutscene portal, and the flag places that
		// portal at the throne.
		overrideTeleportMobIndex = overrideIndex;
		spawnCutsceneDemonsFlag = true;
		CR.getInstance().startCoroutine(teleportSpawn);
	}
	
	private IEnumerator killLevelMusic()
	{
		if (gameState.gameEngine.level.levelMusicPlayer != null)
		{
			gameState.gameEngine.level.levelMusicPlayer.kill();
		}
		yield return null;
	}
	
	public void explode()
	{
		// A zero cancel chance means later hits almost never cancel the exploding attack or hold
		// the hit state.
		cancelAttackOnHitChance = 0f;
		combat.explode();
	}

	/// <summary>
	/// Returns true when the hit lands or is blocked. Returns false when it is ignored:
	/// invulnerable, paused avatar, the invincibility flag matching the hitter, or an avatar
	/// already in its hit state.
	/// </summary>
	public bool hit(Vector3 forceDirection, Vector3 forcePosition, GameObject hitter, int damage, bool overrideBlock, string type, bool heavy = false, bool overrideMaggie = false)
	{
		if (invulnerable)
		{
			return false;
		}
		if (engine != null && engine.gameInput != null)
		{
			if (engine.gameInput.paused && avatar)
			{
				return false;
			}
		}
		// invincible ignores hits from the avatar only, and invincibleOthers ignores hits from
		// anything else.
		if (hitter.name != "avatar")
		{
			if (invincibleOthers)
			{
				return false;
			}
		} else {
			if (invincible)
			{
				return false;
			}
		}
		if (hitter.name == "homer")
		{
			// With Magic Blocker, a magic projectile can no longer get past a block. If it is
			// blocked, its velocity is reversed further down.
			if (magicBlocker)
			{
				Debug.Log("Magic block!");
				overrideBlock = false;
			}
		}
		if (!combat.isHitState || !avatar)
		{
			Collider collider;
			// The facing test uses the hitter's "collider" child when it has one, and otherwise
			// the hitter's own collider.
			Transform chestCollider = hitter.transform.Find("collider");
			if (chestCollider != null)
			{
				collider = chestCollider.collider;
			}
			else
			{
				collider = hitter.collider;
			}
			// A hit is blocked only when the block is up, the hit does not override blocking, and
			// the hitter is in front. The defender takes half knockback and no damage, and the
			// attacker is parried.
			if (!overrideBlock && combat.isBlockingState && isFacing(collider))
			{
				if (hitter.name == "homer")
				{
					if (magicBlocker)
					{
						_Steam.setSimpleAchievement("ACH_MAGIC_BLOCKER");
						hitter.rigidbody.velocity = hitter.rigidbody.velocity * -1f;
					}
				}
				movement.knockback(forceDirection * 0.5f);
				combat.blockedAction = true;
				MobBehaviourController hitterBehaviourController = hitter.GetComponent<MobBehaviourController>();
				if (hitterBehaviourController != null)
				{
					hitterBehaviourController.parry();
				}
				SoundPlayer.Play3DSound(blockSound, 1, numBlockSounds, gameObject.transform.position, heavy || heavyBody ? "heavy_impact" : "default");
				if (avatar)
				{
					Shake.smaller();
				}
			}
			else
			{
				// A shop orc turns hostile on its first landed hit: its AI object is switched on,
				// any dancing is stopped, and the blackboard key is set to true.
				if (shopOrc)
				{
					transform.FindChild("ai").gameObject.SetActive(true);
					BehaviourTree tree = transform.FindChild("ai").GetComponent<BehaviourTree>();
					if (GetComponent<MobDancer>() != null)
					{
						GetComponent<MobDancer>().deactivate = true;
					}
					if (!tree.blackboard.things.ContainsKey("shop_orc"))
					{
						tree.blackboard.things.Add("shop_orc", true);
					}
				}
				if (maggieBoss != null)
				{
					if (!overrideMaggie)
					{
						maggieBoss.hit();
					}
				}
				// A single roll is used both for cancelling the attack and for the hit-state delay
				// at the end, so the two outcomes always agree.
				float random = Random.Range(0f, 1f);
				// Hits of type "none" give no knockback, no hit state and no hit sound. "generic"
				// hits skip the knockback and the sound but still set the hit state.
				if (type != "none" && knockbackOnHit && type != "generic")
				{
					movement.knockback(forceDirection);
				}
				if (combat.sword != null || combat.bow != null)
				{
					if (type != "none" && random <= cancelAttackOnHitChance)
					{
						combat.cancel();
					}
				}
				if (type != "none")
				{
					combat.isHitState = true;
					combat.knockbackAction = true;
				}
				
				//Hack Mode!!!
				if (!avatar || !main.debugMode)
				{
					mob.hp -= damage;
					if (avatar)
					{
						gameObject.GetComponent<Avatar>().appearance.didHurt = true;
					}
				}
				// Flags the hit for getJustHit, which reads and clears it.
				justHit = true;

				if (mob.hp < 0)
				{
					mob.hp = 0;
				}
		
				// A Maggie who survives says a random hurt line, at most once every 2 s. Any voice
				// line still playing is stopped before the matching new one starts.
				if (mob.hp > 0 && gameObject.name == "maggie" && !hurtCooldown)
				{
					hurtCooldown = true;
					Invoke("releaseHurtCooldown", 2f);
					int index = Random.Range(0, Strings.MAGGIE_HURT.Count);
					MessageScreen.post(Strings.MAGGIE_HURT[index], 1f, 2f, 0f, false, 0f, true);
					Maggie maggie = transform.FindChild("interactor").gameObject.GetComponent<Maggie>();
					if (index == 0)
					{
						if (maggie.maggieInteractSound != null)
						{
							maggie.maggieInteractSound.gameObject.audio.Stop();
						}
						maggie.maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_hurt_oww", 1, 4, gameObject.transform.position, "maggie_voice");
					}
					else if (index == 1)
					{
						if (maggie.maggieInteractSound != null)
						{
							maggie.maggieInteractSound.gameObject.audio.Stop();
						}
						maggie.maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_hurt_stopthat", 1, 1, gameObject.transform.position, "maggie_voice");
					}
					else if (index == 2)
					{
						if (maggie.maggieInteractSound != null)
						{
							maggie.maggieInteractSound.gameObject.audio.Stop();
						}
						maggie.maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_hurt_whatareyoudoing", 1, 1, gameObject.transform.position, "maggie_voice");
					}
					else if (index == 3)
					{
						if (maggie.maggieInteractSound != null)
						{
							maggie.maggieInteractSound.gameObject.audio.Stop();
						}
						maggie.maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_hurt_heythathurt", 1, 1, gameObject.transform.position, "maggie_voice");
					}
				}
				if (gameObject.tag == "Player")
				{
					gui.game.hud.setHP(mob.hp, mob.maxHp, true);
				}
				if (bodyType == "hmn")
				{
					if (type == "metal" || type == "spikes")
					{
						GameObject go = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/Blood_Splash_Cone");
						go.transform.parent = transform;
						go.transform.position = transform.position;
						go.transform.localRotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));
						ParticleSystem particleSystem = go.transform.FindChild("Blood_Main").gameObject.GetComponent<ParticleSystem>();
						particleSystem.startSize *= bloodScale;
					}
				}
				else if (bodyType == "skl")
				{
					if (type != "none")
					{
						// Bone gore appears only above the lowest quality level and not on mobile.
						// The pieces are put under the dynamic container and thrown upward with
						// random spin.
						if (QualitySettings.GetQualityLevel() >= 1 && !_TinyKeepMain.isMobile())
						{
						int numBones = Random.Range(boneCountLower, boneCountUpper);
						for (int i = 0; i < numBones; i++)
						{
							GameObject go = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Prison/Cell/bone_" + Random.Range(2, 16));
							GameObject bone = go.transform.FindChild(go.name).gameObject;
							Rigidbody boneRigidBody = bone.rigidbody;
							go.transform.parent = dynamic.transform;
							go.transform.position = transform.position + new Vector3(0, Random.Range(0.25f, 0.5f), 0);
							go.transform.localScale = Vector3.one * boneScale;
							boneRigidBody.AddForce(new Vector3(Random.Range(-2.0f, 2.0f), 3.5f, Random.Range(-2.0f, 2.0f)), ForceMode.Impulse);
							boneRigidBody.AddTorque(new Vector3(Random.Range(-50f, 50f), Random.Range(-50f, 50f), Random.Range(-50f, 50f)), ForceMode.Impulse);
						}
						}
					}
				}
				if (type != "none" && type != "generic")
				{
					// The hit sound's name is built from the body type and the damage type, for
					// example cmbt_hit_success_skl_metal.
					SoundPlayer.Play3DSound("NewGame/Combat/cmbt_hit_success_" + bodyType + "_" + type, 1, numHitSounds, transform.position, heavy || heavyBody ? "heavy_impact" : "default");
				}
				if (avatar)
				{
					Shake.small();
				}
				// A summoning boss cannot die until weak() has been called: any lethal hit before
				// that leaves it at 9 HP.
				if (!isWeak && summonTeleport && mob.hp <= 0)
				{
					mob.hp = 9;
				}
				if (mob.hp <= 0 && !dead)
				{
					Debug.Log("Mob dead!");
					if (gameObject.name == "maggie")
					{
						engine.maggieDead = true;
						_Steam.setSimpleAchievement("ACH_MURDEROUS");
					}
					// A dying summoning boss fades its music and opens the exit portal 4 s later.
					if (summonTeleport)
					{
						SoundPlayer.AutomateVolume(0f, 8f, "hell_boss_music");
						Invoke("openExitPortal", 4f);
					}
					if (bossMusicPlayer != null)
					{
						SoundPlayer.AutomateVolume(0f, 8f, bossMusicPlayer.groupName);
					}
					if (mob.isBoss)
					{ 
						Debug.Log("Boss dead!");
						// When the last boss falls, a key drops if this boss carries the prison
						// key, and maxConcurrentMobs is set to zero.
						gameState.bossesToKill--;
						_Steam.setSimpleAchievement("ACH_BOSS");
						Transform ring = transform.Find("boss_ring");
						if (ring != null)
						{
							Destroy(ring.gameObject);
						}
						MessageScreen.post(Strings.BOSS_DEFEATS[bossDefeatIndex], 1f, 2f, 0.5f, false, 0f, true);
						if (gameState.bossesToKill <= 0)
						{
							if (mob.dropsPrisonKey)
							{
								GameObject go = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/key_drop");
								go.transform.parent = dynamic.transform;
								go.transform.position = gameObject.transform.position;
								go.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360f);
								SoundPlayer.AutomateVolume(0f, 8f, "boss_music");
							}
							gameState.maxConcurrentMobs = 0;
						}
					}
					if (rich)
					{
						// The exclusive upper bound is raised by one so coinUpper is reachable.
						// For example, coinUpper 5 gives 6, or round(6 × 1.5) = 9 with Five Finger
						// Discount, so 3..5 becomes 3..8 coins.
						int finalCoinUpper = coinUpper + 1;
						if (GameObject.Find("avatar").GetComponent<MobBehaviourController>().fiveFingerDiscount)
						{
							finalCoinUpper = Mathf.RoundToInt(finalCoinUpper * 1.5f);
						}
						int numCoins = Random.Range(coinLower, finalCoinUpper);
						for (int i = 0; i < numCoins; i++)
						{
							GameObject go = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/" + coinPrefix + "_coin_" + Random.Range(0, 2));
							Rigidbody coinRigidBody = go.rigidbody;
							go.transform.parent = dynamic.transform;
							go.transform.position = transform.position + new Vector3(0, Random.Range(0.25f, 0.5f), 0);
							// Coins are thrown with an upward force scaled by boneSpeed over
							// coinSizeMultiplier, so larger coins rise less. Each coin is also
							// kept in deadCoins.
							coinRigidBody.AddForce(new Vector3(Random.Range(-1.5f, 1.5f), 3.5f * boneSpeed / coinSizeMultiplier, Random.Range(-1.5f, 1.5f)), ForceMode.Impulse);
							coinRigidBody.AddTorque(new Vector3(Random.Range(-100f, 100f), Random.Range(-100f, 100f), Random.Range(-100f, 100f)), ForceMode.Impulse);
							coinRigidBody.transform.localScale *= coinSizeMultiplier;
							go.transform.FindChild("coin").gameObject.GetComponent<CoinDrop>().coinValue = coinValue;
							deadCoins.Add(go);
						}
					}
					dead = true;
					if (type != "none")
					{
						SoundPlayer.Play3DSound(deathSound, 1, numDeathSounds, gameObject.transform.position, deathGroupName, 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, maxDistance, 0, false, false);
					}
					if (deathCry.Trim().Length > 0)
					{
						SoundPlayer.Play3DSound(deathCry, 1, numDeathCries, gameObject.transform.position, deathCryGroupName, 0, true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, maxDistance, 0, false, false);
					}
					combat.cancel();
					mob.activated = false;
					disableMovement = true;
					ragdoll.ragdollify(forceDirection, forcePosition, knockbackOnHit);
					gameState.numCorpses++;
					// Only a counted mob lowers the live mob total. Kill credit goes to kills by
					// the avatar, or to other deaths that happen on screen.
					if (gameObject.tag != "Player")
					{
						if (mob.counted)
						{
							gameState.numMobs--;
						}
						if (hitter.name == "avatar")
						{
							hitter.GetComponent<Avatar>().appearance.didKill = true;
							_Steam.setSimpleAchievement("ACH_KILL");
							// Blood Exchange heals the avatar 1 or 2 HP per kill, up to maxHp,
							// except for kills of demon_imp.
							if (hitter.GetComponent<MobBehaviourController>().bloodExchange && gameObject.name != "demon_imp")
							{
								Mob killerMob = hitter.GetComponent<Mob>();
								killerMob.hp += Random.Range(1, 3);
								if (killerMob.hp > killerMob.maxHp)
								{
									killerMob.hp = killerMob.maxHp;
								}
								gui.game.hud.setHP(killerMob.hp, killerMob.maxHp, true);
							}
							// A slow camera shake follows about one kill in five, and every boss
							// or slowDeath kill.
							if (UnityEngine.Random.Range(0f, 1f) > 0.8f || mob.isBoss || mob.slowDeath)
							{
								if (name == "maggie_boss" && !avatar)
								{
									Shake.slowLong();
								}
								else
								{
									Shake.slow();
								}
							}
							gameState.killMob(mob.groupName);
							gameState.mobsKilled += 1;
						}
						else //Killed by trap or something else.
						{
							Vector3 screenPos = chaseCamera.WorldToScreenPoint(gameObject.transform.position);
							Debug.Log(mob.name + " killed by trap/friend at: " + screenPos);
							if (screenPos.x >= 0 && screenPos.x <= Screen.width && screenPos.y >= 0 && screenPos.y <= Screen.height && screenPos.z >= 0)
							{
								gameState.killMob(mob.groupName);
								gameState.mobsKilled += 1;
							}
						}
						if (gameObject.name == "friend_prisoner")
						{
							string name = mob.appearance.playerName;
							if (mob.inPlay)
							{
								MessageScreen.post(Strings.PRISONER_FOLLOWER + name + Strings.PRISONER_SLAIN, 1f, 2f, 0.5f, false, 0f, false);
							}
							Destroy(transform.FindChild("prisoner_ring").gameObject);
						}
					}
					else
					{
						_TinyKeepMain.backButtonDisabled = true;
						gameObject.GetComponent<Avatar>().activated = false;
						// A death with the reincarnate buff is not added to the stored death count
						// and does not trigger the death achievement.
						if (!reincarnate)
						{
							PlayerPrefs.SetInt("deaths", PlayerPrefs.GetInt("deaths") + 1); 
							_Steam.setSimpleAchievement("ACH_DEATH");
						}
						bool skip = false;
						// Reincarnation continues on a new instance of the current level type with
						// the same appearance. Any other death restarts from the first prison
						// level with the appearance reset, and sets skip for engine.die.
						if (reincarnate)
						{
							_Steam.setSimpleAchievement("ACH_BRAINS");
							_TinyKeepMain.continuation = true;
							_TinyKeepMain.continuationLevel = (Level) System.Activator.CreateInstance(engine.level.GetType());
							_TinyKeepMain.continuationAppearance = engine.level.appearance;
							gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[23]);
						}
						else
						{
							skip = true;
							_TinyKeepMain.continuation = true;
							_TinyKeepMain.continuationLevel = new Prison1Level();
							_TinyKeepMain.continuationLevel.emptyCutscene = true;
							Appearance newAppearance = engine.level.appearance;
							newAppearance.continueGame = false;
							newAppearance.level = 1;
							newAppearance.gotSword = false;
							newAppearance.gotShield = false;
							newAppearance.gotMaggieSword = false;
							newAppearance.numCoins = 0;
							newAppearance.buffs = new List<Buff>();
							newAppearance.buffStacks = new Dictionary<Buff, int>();
							newAppearance.buffIndexes = new List<int>();
							newAppearance.wildfire = false;
							newAppearance.timePlayed = 0.0;
							newAppearance.plusModeHp = 27;
							newAppearance.didKill = false;
							newAppearance.didHurt = false;
							newAppearance.didShield = false;
							newAppearance.didFood = false;
							newAppearance.didShield = false;
							newAppearance.skipLevel = false;
							newAppearance.reset = true;
							_TinyKeepMain.continuationAppearance = newAppearance;
							// The death message is chosen from the hitter's name. "pole" and
							// "arrow" match by substring, with burning arrows getting their own
							// note, and any unknown hitter gets the default text.
							if (hitter.name == "spikes")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[0]);
							}
							else if (hitter.name.Contains("pole"))
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[16]);
							}
							else if (hitter.name == "murderous_prisoner")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[1]);
							}
							else if (hitter.name == "prison_guard")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[2]);
							}
							else if (hitter.name.Contains("arrow"))
							{
								if (hitter.GetComponent<Arrow>().burns)
								{
									gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[8]);
								}
								else
								{
									gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[3]);
								}
							}
							else if (hitter.name == "skeleton_warrior")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[4]);
							}
							else if (hitter.name == "mob_fire")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[5]);
							}
							else if (hitter.name == "prison_boss")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[7]);
							}
							else if (hitter.name == "homer")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[9]);
							}
							else if (hitter.name == "demon_bomb")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[10]);
							}
							else if (hitter.name == "skeleton_brute")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[11]);
							}
							else if (hitter.name == "orc_grunt")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[12]);
							}
							else if (hitter.name == "orc_warrior")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[13]);
							}
							else if (hitter.name == "demon_imp")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[14]);
							}
							else if (hitter.name == "demon_grunt")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[15]);
							}
							else if (hitter.name == "rock_monster")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[17]);
							}
							else if (hitter.name == "spike_wall")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[18]);
							}
							else if (hitter.name == "skeleton_king")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[19]);
							}
							else if (hitter.name == "demon_guardian")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[20]);
							}
							else if (hitter.name == "demon_fatty")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[21]);
							}
							else if (hitter.name == "maggie_spikes")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[22]);
							}
							else if (hitter.name == "maggie_boss")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[6]);
							}
							else if (hitter.name == "fireball_hit")
							{
								gui.game.hud.setDeathMessage(Strings.DEATH_NOTES[24]);
							}
							else
							{
								gui.game.hud.setDeathMessage("[W]You died...");
							}
						}
						engine.die(true, false, true, skip);
					}
					// This runs for both mobs and the player, after all the death handling above.
					gameState.deactivateMob(gameObject);
				} 
				else {
					
					// A survivor stays in the hit state for 0.33 s when the roll allowed a cancel,
					// when HP is exactly zero, or when the avatar was not attacking. Otherwise the
					// hit state ends at once.
					Invoke("hitDone", random <= cancelAttackOnHitChance || mob.hp == 0 || (avatar && !combat.isAttackingState) ? 0.33f : 0f);
				}
				return true;
			}	
		}
		return false;
	}
	
	public void weak()
	{
		// Removing the sword stops further attacks. isWeak also lets the summoning boss die and
		// starts the collider movement in Update, and FattyDamage is turned on 3 s later.
		combat.sword = null;
		isWeak = true;
		Invoke("enableFattyDamage", 3f);
	}
	
	void enableFattyDamage()
	{
		GetComponent<FattyDamage>().isEnabled = true;
	}
	
	/// <summary>
	/// Called on an attacker whose hit was blocked. It sets the parry flag and stuns for 0.2 s if
	/// the attacker is the avatar, or 0.6 s for others, and stunDone clears the stun.
	/// </summary>
	public void parry()
	{
		combat.parriedAction = true;
		combat.isStunnedState = true;
		Invoke("stunDone", avatar ? 0.2f : 0.6f);
	}
	
	public void interact()
	{
		if (mob.interactor != null)
		{
			if (!combat.isBlockingState && !combat.isStunnedState)
			{
				mob.interactor.interact();
			}
		}
	}
	
	/// <summary>
	/// Reads and clears the flag, so each hit is reported once to whoever polls it.
	/// </summary>
	public bool getJustHit()
	{
		bool wasJustHit = justHit;
		justHit = false;
		return wasJustHit;
	}
	
	public void bossAlert()
	{
		if (bossMusicPlayer != null) 
		{
			// The boss playlist starts only once, and only if music is enabled. If music is off, a
			// later call can still start it.
			if (!bossMusicPlaying)
			{
				if (GameObject.Find("+Main").GetComponent<_TinyKeepMain>().enableMusic)
				{
					bossMusicPlaying = true;
					bossMusicPlayer.PlayPlaylist();
				}
			}
		}
	}
	
	private void releaseHurtCooldown()
	{
		hurtCooldown = false;
	}
	
	public void getCoin(int numCoins)
	{
		gameObject.GetComponent<Avatar>().appearance.numCoins += numCoins;
		gui.game.hud.updateCoins(gameObject.GetComponent<Avatar>().appearance.numCoins);
	}
	
	public void activateBuff(Buff buff)
	{
		// Each branch applies one buff stack. Most percentage buffs close a set share of the
		// remaining gap to 1: for example, a block multiplier of 0.5 becomes 0.5 + 0.5 × 0.3 =
		// 0.65, then 0.755, so it never goes above 1.
		if (buff.graphicIndex == 25) //+2 HP (was 25)
		{
			mob.maxHp += Random.Range(1, 3);
			mob.hp = mob.maxHp;
			gui.game.hud.setHP(mob.hp, mob.maxHp, true);
		}
		else if (buff.graphicIndex == 79) //+Speed (was 79)
		{
			movement.maxSpeedMultiplier += 0.15f;
		}
		else if (buff.graphicIndex == 136) //Gravity
		{
			// Gravity is taken over by the movement controller, starting from 9.81 and multiplied
			// by 0.85 per stack: 8.34, 7.09, 6.02, 5.12, then clamped at 5. At the clamp, the jump
			// animation speed is set to 5.
			rigidbody.useGravity = false;
			if (movement.overrideGravity == 0f)
			{
				movement.overrideGravity = 9.81f;
			}
			movement.overrideGravity *= 0.85f;
			animation["avatar_jump"].speed *= 0.85f;
			if (movement.overrideGravity < 5f)
			{
				movement.overrideGravity = 5f;
				animation["avatar_jump"].speed = 5f;
			}
		}
		else if (buff.graphicIndex == 120) //Effective Block
		{
			movement.blockMultiplier += (1f - movement.blockMultiplier) * 0.3f;
		}
		else if (buff.graphicIndex == 97) //+Backpedal (was 97)
		{
			movement.backwardsMultiplier += (1f - movement.backwardsMultiplier) * 0.3f;
		}
		else if (buff.graphicIndex == 14) //+Reactions (was 14)
		{
			// Reaction and crit stacks compound: reaction ×1.1 per stack, and crit chance closes
			// 10% of its remaining gap each time.
			combat.reactionMultiplier *= 1.1f;
		}
		else if (buff.graphicIndex == 15) //+Crits (was 15)
		{
			combat.criticalChance += (1f - combat.criticalChance) * 0.1f;
		}
		else if (buff.graphicIndex == 95) //+Arrow Block (was 95)
		{
			combat.arrowDodgeChance += (1f - combat.arrowDodgeChance) * 0.1f;
		}
		else if (buff.graphicIndex == 124) //Regeneration
		{
			regenerate = true;
			// Each Regeneration stack turns regeneration on and shortens the tick by 10%, for
			// example 3.3 s, then 2.97 s, then 2.67 s.
			regenerateInterval *= 0.9f;
		}
		else if (buff.graphicIndex == 119) //Super Combo
		{
			combat.superCombo++;
		}
		else if (buff.graphicIndex == 32) //Magic Blocker
		{
			magicBlocker = true;
		}
		else if (buff.graphicIndex == 17) //Executioner
		{
			combat.executionerChance += (1f - combat.executionerChance) * 0.25f;
		}
		else if (buff.graphicIndex == 6) //Blood Exchange
		{
			bloodExchange = true;
		}
		else if (buff.graphicIndex == 116) //DK Mode
		{
			GetComponent<MobVariantController>().dkMode = true;
		}
		else if (buff.graphicIndex == 18) //Fireproof!
		{
			// Each Fireproof stack adds 10. The second stack reaches 20, and the mob then no
			// longer burns.
			fireproof += 10f;
			if (fireproof >= 20)
			{
				mob.burns = false;
			}
		}
		else if (buff.graphicIndex == 102) //Five Finger Discount
		{
			fiveFingerDiscount = true;
		}
		else if (buff.graphicIndex == 103) //Bone Cruncher
		{
			combat.boneCruncher = true;
		}
		else if (buff.graphicIndex == 56) //Lost Manuscript
		{
			lostManuscript = true;
		}
		else if (buff.graphicIndex == 125) //Little Brain
		{
			reincarnate = true;
		}
		else if (buff.graphicIndex == 16) //Blade of Fire
		{
			bladeOfFire = true;
			// The sword is changed only if one is held now: it is set to burn, and the brightness
			// and colour of both glint lights are changed. Without a sword, only the flag is kept.
			if (combat.sword != null)
			{
				_Steam.setSimpleAchievement("ACH_FLAMING");
				combat.sword.GetComponent<Sword>().burns = true;
				Transform container = combat.sword.transform.Find("maggies_sword_container");
				for (int i = 0; i < 2; i++)
				{
					container.Find("glint" + i).gameObject.GetComponent<LightFader>().targetIntensity = 8f;
					container.Find("glint" + i).gameObject.light.color = Colours.FIRE_BLADE;
				}
			}
		}
		else if (buff.graphicIndex == 128) //Matrix
		{
			_Steam.setSimpleAchievement("ACH_TIME");
			// Matrix sets the flag that Update checks to restore the camera, and starts the
			// tutorial's matrix coroutine.
			matrix = true;
			CR.getInstance().startCoroutine(Tutorial.matrix);
		}
	}
}
