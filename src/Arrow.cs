/*
 * A projectile that flies along its velocity and turns solid once it is at least 0.5 units from
 * its owner. It handles only the first collision after release, then damages the player or a mob,
 * or lands on scenery. While `burns` is set it deals fire damage, can set mobs alight and can
 * start fires on surfaces. `removeFlames` clears `burns` after 7 seconds or on impact, and
 * `removeAll` destroys the flame and trail objects 3 seconds after that.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

	public bool released = false;
	public bool solid = false;
	public GameObject owner;
	public GameObject trail;
	public GameObject flames;
	public bool dragonball = false;

	/// <summary>
	/// Chooses fire damage against the player and lets the arrow ignite targets; `removeFlames`
	/// clears it.
	/// </summary>
	public bool burns = true;

	public int playerDamage = 3;
	public int playerArrowTrapDamage = 4;
	public int playerFireDamage = 4;

	public int mobDamage = 2;
	/// <summary>
	/// Friendly hits roll `Random.Range(0, friendlyDamage + 1)`, which for 1 gives 0 or 1 because
	/// the integer maximum is exclusive.
	/// </summary>
	public int friendlyDamage = 1;

	/// <summary>
	/// Stops emission and removes the light at once, then destroys the flame and trail objects 3
	/// seconds later. If `flames` is null, only `burns` changes and nothing is scheduled.
	/// </summary>
	public void removeFlames() {
		burns = false;
		if (flames != null) {
			flames.GetComponent<ParticleEmitter>().emit = false;
			Destroy(flames.GetComponent<Light>());
			Invoke("removeAll", 3);
		}
	}

	void Start () {
		if(dragonball) {
			// A dragonball passes through the avatar's mob collider and the ceiling collider.
			Physics.IgnoreCollision(GameObject.Find("avatar").GetComponent<MobRagdollController>().mobCollider.collider, this.gameObject.collider);
			Physics.IgnoreCollision(this.gameObject.collider, GameObject.Find("Ceiling Collider").collider);
		}
		// The flames end after 7 seconds even if the arrow is still flying.
		Invoke("removeFlames", 7f);
	}

	void Update () {
		if (released) {
			this.transform.forward = rigidbody.velocity;
			if (!solid) {
				// Compares squared distance with 0.5² = 0.25. The collider stays a trigger, with
				// no physical collisions, until the arrow is 0.5 units from `owner`, so `owner`
				// must be set.
				if ((owner.transform.position - this.gameObject.transform.position).sqrMagnitude >= Mathf.Pow(0.5f, 2)) {
					solid = true;
					collider.isTrigger = false;
				}
			}
		}
	}

	void OnCollisionEnter(Collision collision) {
		if (released) {
			// Clearing `released` makes every later collision a no-op.
			released = false;
			if (this.dragonball) {
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_dragon_fireball_impact", 1, 1, this.gameObject.transform.position, "default", 0);
				GameObject crashPuffNewInstance = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/crash_puff");
				crashPuffNewInstance.transform.position = this.gameObject.transform.position;
				crashPuffNewInstance.GetComponent<ParticleSystem>().Play();
				crashPuffNewInstance = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/crash_fragments");
				crashPuffNewInstance.transform.position = this.gameObject.transform.position;
				crashPuffNewInstance.GetComponent<ParticleSystem>().Play();
				Shake.medium();
			}
			if (collision.transform.tag == "Player") {
				// Damage is 4 when burning, otherwise 4 if the owner is named arrow_trap,
				// otherwise 3. Knockback points from the owner to the hit collider, and the result
				// is taken as whether the target survived.
				bool isNotDead = !collision.collider.attachedRigidbody.gameObject.GetComponent<MobBehaviourController>().hit((collision.collider.transform.position - owner.transform.position).normalized * 1f, this.gameObject.transform.position, this.gameObject, (burns) ? this.playerFireDamage : (owner.name == "arrow_trap") ? playerArrowTrapDamage : playerDamage, false, "metal", false, false);
				burnMob(collision.collider.attachedRigidbody.gameObject);
				// If the target survives, the arrow drops and returns early, so its velocity is
				// not zeroed below.
				if (isNotDead) {
					this.rigidbody.useGravity = true;
					this.removeFlames();
					return;
				} else {
					GameObject mobHead = collision.transform.gameObject.GetComponent<MobRagdollController>().head;
					// On a kill within 0.2 units of the head, the arrow loses its physics and is
					// parented under the head through a new empty object, so it stays stuck there.
					if ((this.gameObject.transform.position - mobHead.transform.position).sqrMagnitude <= Mathf.Pow(0.2f, 2)) {
						Destroy(this.collider);
						Destroy(this.rigidbody);
						var newGO = new GameObject();
						this.transform.parent = newGO.transform;
						newGO.transform.parent = mobHead.transform;
					} else {
						this.rigidbody.useGravity = true;
					}
					Destroy(this.trail);
				}
				
			} else if (collision.transform.tag == "Mob") {
				int damage = mobDamage;
				bool friendlyFire = false;
				Debug.Log(collision.collider.attachedRigidbody.name);
				if (owner.name == "arrow_trap") {
					damage = mobDamage;
				} else if (owner.name != "dragon" && collision.collider.attachedRigidbody.GetComponent<Mob>().groupName == owner.GetComponent<Mob>().groupName) {
					friendlyFire = true;
					damage = Random.Range(0, this.friendlyDamage + 1);
				}
				collision.collider.attachedRigidbody.gameObject.GetComponent<MobBehaviourController>().hit(new Vector3(0,0,0), new Vector3(0,0,0), this.gameObject, damage, false, dragonball ? "none" : "metal", false, false);
				this.rigidbody.useGravity = true;
				// Friendly hits never ignite the target.
				if (!friendlyFire) {
					burnMob(collision.collider.attachedRigidbody.gameObject);
				}
				Destroy(this.trail);
			} else {
				this.rigidbody.useGravity = true;
				
				ImpactSound surface = collision.collider.gameObject.GetComponent<ImpactSound>();
				// Surfaces with an `ImpactSound`, or any surface for a dragonball, play their
				// sound. If the arrow is burning, they also get two oil fires at random offsets
				// within ±0.25 per axis.
				if (surface != null || this.dragonball) {
					if (surface != null) {
						surface.playImpactSound(surface.groupName);
					}
					if (burns) {
						SoundPlayer.Play3DSound("NewGame/SFX/sfx_firetrap", 1, 1, this.gameObject.transform.position, "fire_trap", 0);
						int fireNum = 2;
						float fireSize = 0.25f;
						for (int i = 0; i < fireNum; i++) {
									GameObject flame = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/oil_fire");
									flame.transform.parent = GameObject.Find("Dynamic Dungeon Container").transform;
									flame.transform.position = this.transform.position+new Vector3(Random.Range(-fireSize, fireSize), Random.Range(-fireSize, fireSize), Random.Range(-fireSize, fireSize));
								}
					} 
				
				}
				Destroy(this.trail);
				
				Shake.tiny();
			}
			// Reached for mobs, scenery and killed players: the flames stop and the arrow halts in
			// place.
			removeFlames();
			rigidbody.velocity = rigidbody.velocity * 0;
			
		}
	}

	/// <summary>
	/// Ignites only when burning and the mob accepts arrow fire or the projectile is a dragonball.
	/// `isBurning` stops a second fire from stacking, and the `MobFire` sits 0.5 units up with
	/// references to the mob it burns.
	/// </summary>
	void burnMob (GameObject mobGameObject) {
		if (burns) {
			Mob mob = mobGameObject.GetComponent<Mob>();
			if (mob.burnsArrow || this.dragonball) {
				if (!mob.isBurning) {
					mob.isBurning = true;
					SoundPlayer.Play3DSound("NewGame/SFX/sfx_firetrap", 1, 1, this.gameObject.transform.position, "fire_trap", 0);
					GameObject flame = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/mob_fire");
					flame.transform.parent = mobGameObject.transform;
					flame.transform.localPosition = new Vector3(0, 0.5f, 0);
					MobFire fire = flame.GetComponent<MobFire>();
					fire.mob = mob;
					fire.mobGameObject = mobGameObject;
					fire.behaviour = mobGameObject.GetComponent<MobBehaviourController>();
				}
			}
		}
	}

	/// <summary>
	/// Runs 3 seconds after `removeFlames`, and nulls the fields so later code sees both objects
	/// gone.
	/// </summary>
	void removeAll() {
		Destroy(flames);
		Destroy(trail);
		flames = null;
		trail = null;
	}
}
