using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Sword : MonoBehaviour {
	public GameObject owner;
	public GameObject target;
	public bool heavy;
	public bool invincible;
	public bool invincibleOthers; //This is for the golem fist.
	public bool resetAnimationIndex;
	public bool burns;
	public int blockDamage;
	private bool avatar;

	private MobTargetController targetController;
	private TinyKeepGUIManager gui;

	public string attackAnimationName = "slash1";
	public int attackAnimationLower = 1;
	public int attackAnimationUpper = 1; 
	public string runForwardAnimationName = "run_forward_sword";
	public string runBackwardAnimationName = "run_backward_sword";
	public string idleAnimationName = "idle_sword";
	
	public float hitFurnitureForce = 4.0f;
	public float hitMobForce = 3.0f;
			
	public string type = "metal";
	public float attackSpeed = 1.0f;
	public float instantAttackTime = 0.1f; //This shouldn't be 0 because materials will not be freed if InstantAttack is called immediately.
	public bool blockable = true;
	public int damage = 1;
	public string groupName = "default";
	public float range = 0.5f;
	public float attackStart = 0.50f; //Usually 0.3. For hordelings and jesters, use 0.62.
	public float attackFinish = 0.80f; //Usually 0.65. For hordelings and jesters, use 0.75.
	public string hitParticles = string.Empty;
	public string hitParticles2 = string.Empty;
	public int multiHit = 2;

	//So we register the hit only once per animation per object.
	private Dictionary<Rigidbody,Rigidbody> hitObjects = new Dictionary<Rigidbody,Rigidbody>();
	private Dictionary<Collider,Collider> hitColliders = new Dictionary<Collider,Collider>(); //This is for mobs that have multiple collision children. This is helpful in conjunction with ColliderRelay.

	public float radius = 0.5f;
	/// <summary>
	/// Finds everything hit by one swing, both overlapping the owner and swept forward by range,
	/// and passes each to hitCollider until the hit budget runs out. Runs as a coroutine so it
	/// yields one frame after clearing the per-swing dictionaries.
	/// </summary>
	public IEnumerator instantAttack() {
		RaycastHit[] hits = Physics.SphereCastAll(new Vector3(owner.transform.position.x, owner.transform.position.y + 0.5f, owner.transform.position.z),radius,owner.transform.forward,range,LayerMaskHelper.OnlyIncluding(new int[]{Layers.PLAYER, Layers.MOB, Layers.Wall, Layers.DYNAMIC_ENVIRONMENT})); //Pretty accurate. We're not including obstacle, otherwise the boss loses.

		List<Collider> targets = new List<Collider>();
		// The overlap catches colliders already inside the sphere at the start, which
		// SphereCastAll does not report. A collider found by both calls is added to targets only once.
		Collider[] overlaps = Physics.OverlapSphere(new Vector3(owner.transform.position.x, owner.transform.position.y + 0.5f, owner.transform.position.z),radius,LayerMaskHelper.OnlyIncluding(new int[]{Layers.PLAYER, Layers.MOB, Layers.Wall, Layers.DYNAMIC_ENVIRONMENT})); //Pretty accurate. We're not including obstacle, otherwise the boss loses.
		foreach (Collider overlap in overlaps) {
			targets.Add(overlap);
		}
		foreach (RaycastHit hit in hits) {
			if (!targets.Contains(hit.collider)) targets.Add(hit.collider);
		}

		int didHit = 0;
		bool spawnedParticles = false;
		foreach (Collider c in targets) {
			//Even accurated than a raycast. We're zeroing out the Y coordinate to limit attacks to the horizontal plane.
			Vector3 heading = c.transform.position - owner.transform.position;
			Vector3 headingNormalized = heading.normalized;
			// The angle is taken on the XZ plane only, so height differences never push a target
			// behind the owner. Exactly 90 degrees, directly to the side, still counts.
			float angle = Vector2.Angle(new Vector2(owner.transform.forward.x, owner.transform.forward.z), new Vector2(headingNormalized.x, headingNormalized.z));
			if (angle > 90f) continue; //If the angle is greater than 90, it is behind the owner. Skip this collider.

			// Particles only go to heavy props (mass over 0.6) or things with an ImpactSound,
			// never to coins or the floor. The crash sound plays once per swing, however many
			// props spawn particles.
			if (!c.gameObject.name.Contains("coin")
				&& hitParticles.Length > 0
					&& ((c.attachedRigidbody != null && c.attachedRigidbody.mass > 0.6f) || c.GetComponent<ImpactSound>() != null)
						&& c.gameObject.name != "Floor Collider") {
				GameObject p = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/" + hitParticles);
				p.transform.parent = c.transform;
				if (c.attachedRigidbody != null) {
					p.transform.localPosition = Vector3.zero;
				} else {
					p.transform.position = this.gameObject.transform.position;
				}
				p.GetComponent<ParticleSystem>().Play();
				Shake.medium();
				if (!spawnedParticles) {
					spawnedParticles = true;
					SoundPlayer.Play3DSound("NewGame/SFX/sfx_furniture_crash", 1, 3, this.gameObject.transform.position, "crash", 0, true, -1f, -1f, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, owner.GetComponent<MobBehaviourController>().maxDistance, 0, false, false, true, true, true, true, false);
				}
			}

			if (!c.gameObject.name.Contains("coin")
				&& hitParticles2.Length > 0
					&& ((c.attachedRigidbody != null && c.attachedRigidbody.mass > 0.6f) || c.GetComponent<ImpactSound>() != null)
						&& c.gameObject.name != "Floor Collider") {
				GameObject p = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/" + hitParticles2);
				p.transform.parent = c.transform;
				if (c.attachedRigidbody != null) {
					p.transform.localPosition = Vector3.zero;
				} else {
					p.transform.position = this.gameObject.transform.position;
				}
				p.GetComponent<ParticleSystem>().Play();
				Shake.medium();
			}

			// Only mob hits that return true count towards the budget. With multiHit 2 and
			// superCombo 1, the limit is 2 or 3, chosen again on each counted hit.
			if (hitCollider(c)) {
				didHit++;	
				if (didHit >= multiHit + UnityEngine.Random.Range(0, this.owner.GetComponent<MobCombatController>().superCombo+1)) break;
			}
		}
		// Both maps are cleared after the whole target list, so a body found twice in the same
		// swing is hit once, but the next swing can hit it again.
		hitObjects.Clear();
		hitColliders.Clear(); //Allow further repeat hits.
		yield return null;
	}

	/// <summary>
	/// Needs owner and target assigned before Start runs, and a "Main Camera" object carrying
	/// TinyKeepGUIManager.
	/// </summary>
	void Start() {
		if (owner.name == "avatar") {
			avatar = true;
		}
		this.gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		this.targetController = target.GetComponent<MobTargetController>();
	}

	//This returns true if the object was destroyable, so we can keep searching for objects on the Sword level.
	private bool hitCollider(Collider hitCollider) {
		if (hitCollider != null) { //This happens when you interrupt a swing by a successfully parry.
			Rigidbody hitRigidbody = hitCollider.attachedRigidbody;

			if (hitRigidbody!=null && hitRigidbody.gameObject.name == "white_gem") {
				hitRigidbody.gameObject.GetComponent<Bitgem>().hit++;
				hitRigidbody.gameObject.GetComponent<Bitgem>().rotationSpeed += 2.0f;
				// The first hit only shakes the screen. From the second hit on, every hit also
				// whites out the screen, and the third hit makes the gem rise.
				if (hitRigidbody.gameObject.GetComponent<Bitgem>().hit == 1) {
					Shake.medium();
				} else {
					gui.game.temporaryWhiteout();
					Shake.big();
				}
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_gem_impact", 1, 3, hitRigidbody.gameObject.transform.position, "default", 0, true);
				if (hitRigidbody.gameObject.GetComponent<Bitgem>().hit >= 3) {
					hitRigidbody.gameObject.GetComponent<Bitgem>().rise();
				}
			}

			float massLimitReduction = 1.0f;
			// On mobile, lighter bodies (mass 0.3 and up) can be pushed or damaged.
			if (_TinyKeepMain.isMobile()) massLimitReduction = 0.5f;
			if (hitRigidbody != null && hitRigidbody.mass >= 0.6f * massLimitReduction && !hitRigidbody.isKinematic && !hitCollider.isTrigger
				&& hitRigidbody.gameObject != owner  //Don't hit myself.
				&& !hitObjects.ContainsKey(hitRigidbody) //Prevents dual hits.
			) {
				hitObjects.Add(hitRigidbody,hitRigidbody);
				Vector3 attackerPosition = this.gameObject.transform.position;
				Vector3 heading = hitCollider.transform.position - owner.transform.position;
				Vector3 dir = heading.normalized;

				// An empty hostileNames list means everything tagged Player or Mob is hostile. Any
				// hit body is assumed to carry a Mob component once hostileNames is not empty.
				if ((hitRigidbody.gameObject.tag == "Player" || hitRigidbody.gameObject.tag == "Mob") //Make the MobBehaviourController SendMessages to punch us.
					&& (this.targetController.hostileNames.Length == 0 || System.Array.IndexOf(targetController.hostileNames, hitRigidbody.gameObject.GetComponent<Mob>().groupName) != -1  //If we're targeting a group.
						|| System.Array.IndexOf(targetController.hostileNames, hitRigidbody.gameObject.name) != -1)) { //Or if we're targeting a specific being.

					int d = damage;

					//AVATAR ONLY - CRITICALS.
					bool crit = false;
					// The chances are compared with <=, so a chance of 0 can still fire when Range
					// returns exactly 0. Crit, bone cruncher and execution all stack: damage 1
					// with all three gives 7.
					if (UnityEngine.Random.Range(0f,1f) <= this.owner.GetComponent<MobCombatController>().criticalChance) {
						d+=1;
						crit = true;
						Debug.Log("Critical hit!");
					}

					//AVATAR ONLY - BONE CRUNCHER.
					if (this.owner.GetComponent<MobCombatController>().boneCruncher && hitRigidbody.gameObject.GetComponent<Mob>().groupName == "skeleton") {
						d+=1;
						Debug.Log("Bone cruncher!");
					}

					//AVATAR ONLY - EXECUTIONER.
					bool execution = false;
					if (UnityEngine.Random.Range(0f,1f) <= this.owner.GetComponent<MobCombatController>().executionerChance) {
						d+=4;
						Shake.slow();
						execution = true;
						Debug.Log("Execution!");
					}

					bool didHit = hitRigidbody.gameObject.GetComponent<MobBehaviourController>().hit(dir * hitMobForce, attackerPosition, owner, d, !this.blockable, this.type, this.heavy);
					if (execution && didHit && hitRigidbody.gameObject.GetComponent<Mob>().hp <= 0) {
						MessageScreen.post(Strings.BUFF_USE[2], 1.0f, 2.0f);
					}

					// A failed hit (for example, a block) can still deal blockDamage, since the
					// hit is forced unblockable here.
					if (!didHit && this.blockDamage > 0) { //Block damage here.
						hitRigidbody.gameObject.GetComponent<MobBehaviourController>().hit(Vector3.zero, attackerPosition, owner, this.blockDamage, true, "none");
					}
					if (crit && didHit) {
						MessageScreen.post(Strings.BUFF_USE[0], 1.0f, 2.0f);
					}
					if (burns && didHit) { //This is the only difference between Firebrand and instantAttack(). burns.
						bool wildfire = owner.GetComponent<MobBehaviourController>().wildfire;
						GameObject target = hitRigidbody.gameObject;
						Mob mob = target.GetComponent<Mob>();
						if (mob.burns || wildfire) {
							// isBurning stops more than one fire effect being attached to the same
							// mob.
							if (!mob.isBurning) {
								mob.isBurning = true;
								SoundPlayer.Play3DSound("NewGame/SFX/sfx_firetrap", 1, 1, base.gameObject.transform.position, "fire_trap", 0, true);
								GameObject p = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/mob_fire" + (wildfire? "_green":string.Empty));
								p.transform.parent = target.transform;
								p.transform.localPosition = new Vector3(0,0.5f,0);
								MobFire fireController = p.GetComponent<MobFire>();
								fireController.mob = mob;
								fireController.mobGameObject = target;
								fireController.behaviour = target.GetComponent<MobBehaviourController>();
						    }
						}
					}

					if (avatar) {
						if (heavy) {
							Shake.small();
						} else {
							Shake.smaller();
						}
					}
					if (!hitRigidbody.gameObject.GetComponent<MobBehaviourController>().invulnerable) return true; //Stop the damn wind sword from skipping the player.
				} else {
					// Non-hostile bodies, including friendly mobs, are pushed instead of damaged.
					hitRigidbody.AddForceAtPosition(dir * hitFurnitureForce, attackerPosition, ForceMode.Impulse);

					if (hitRigidbody.gameObject.name == "dungeon_crystal") {
						GameObject boss = GameObject.Find("maggie_boss");
						// Needs a "maggie_boss" object in the scene whenever a dungeon_crystal can
						// be hit. breakCrystal runs only when the count reaches exactly 3, after
						// which destroyCrystal is cleared so later hits do nothing.
						if (boss.GetComponent<MaggieBoss>().destroyCrystal) {
							boss.GetComponent<MaggieBoss>().hitCrystal++;
							Shake.big();
							SoundPlayer.Play3DSound("NewGame/SFX/sfx_gem_impact", 1, 3, this.gameObject.transform.position, "default", 0, true);
							if (boss.GetComponent<MaggieBoss>().hitCrystal == 3) {
								boss.GetComponent<MaggieBoss>().breakCrystal();
								SoundPlayer.Play2DSound("NewGame/SFX/sfx_earthquake_trigger", 2, 2, "earthquake", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ);
								CR.getInstance().startCoroutine(Shake.skullRumble);
								boss.GetComponent<MaggieBoss>().destroyCrystal = false;
							}
						}
					}
				}
			}
			// The rename makes the throne pay out only once. It drops 8 to 11 gold coins, since
			// the upper bound of the int Range is excluded.
			if (hitCollider.name == "throne_collider") {
				//Instantiate money crap at back.
				_Steam.setSimpleAchievement("ACH_PINATA");
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_treasure_open", 1, 1, hitCollider.transform.position, "default", 0, true);
				int c = UnityEngine.Random.Range(8, 12);
				hitCollider.name = "collider";

				for (int i = 0; i < c; i++) {
					GameObject coin = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/gold_coin_" + UnityEngine.Random.Range(0, 2));
					Rigidbody coinRigidBody = coin.rigidbody;
					coin.transform.parent = hitCollider.transform.parent;
					coin.transform.position = hitCollider.transform.position + hitCollider.transform.forward * 0.5f;
					coinRigidBody.AddForce(new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), 3.5f, UnityEngine.Random.Range(-1.5f, 1.5f)) + hitCollider.transform.forward, ForceMode.VelocityChange);
					coinRigidBody.AddTorque(new Vector3(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-100f, 100f)),ForceMode.VelocityChange);
					coinRigidBody.transform.localScale *= 1f;
					coin.transform.Find("coin").gameObject.GetComponent<CoinDrop>().coinValue = 2;
				}
			}

			//HACK: CHANGE THE NAME TO OTHERWISE GETS DESTROYED OVER AND OVER AGAIN. THERE'S PROBABLY A BETTER FIX THAN THIS.
			if (hitCollider.attachedRigidbody != null && ((hitCollider.attachedRigidbody).gameObject.name).Contains("vase")) {
				//Instantiate money crap at back.
				if (UnityEngine.Random.Range(0, 1f) <= 0.5f) {
					int c = 1;
					for (int i = 0; i < c; i++) {
						GameObject coin = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/copper_coin_" + UnityEngine.Random.Range(0, 2));
						Rigidbody coinRigidBody = coin.rigidbody;
						coin.transform.parent = GameObject.Find("Dynamic Dungeon Container").transform; //Outside of vase so we don't get a head rush.
						coin.transform.position = hitCollider.transform.position;
						coinRigidBody.AddForce(new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), 3.5f, UnityEngine.Random.Range(-1.5f, 1.5f)), ForceMode.VelocityChange);
						coinRigidBody.AddTorque(new Vector3(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-100f, 100f)),ForceMode.VelocityChange);
						coinRigidBody.transform.localScale *= 1f;
						coin.transform.Find("coin").gameObject.GetComponent<CoinDrop>().coinValue = 1;
					}
				}
				(hitCollider.attachedRigidbody).gameObject.name = "vas";
			}

			//Because we disabled rigidBody.SweepTest entirely.
			if (hitColliders.Count == 0) {
				ImpactSound i = hitCollider.gameObject.GetComponent<ImpactSound>();
				if (i != null && !this.hitColliders.ContainsKey(hitCollider)) {
					hitColliders.Add(hitCollider, hitCollider);
					i.playImpactSound(heavy?"heavy_impact":i.groupName);
					if (avatar) {
						Shake.tiny();
					}
				}
				CellDoorPart d = hitCollider.gameObject.GetComponent<CellDoorPart>();
				if (d != null) {
					d.opener.GetComponent<CellDoor>().interact();
				}
			}
		}
		return false;
	}
}
