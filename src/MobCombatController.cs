/*
 * Runs a mob's sword, bow, staff and exploder attacks as chains of timed coroutines that share the
 * state flags isAttackingState and prepareAttackAction, which other components read. Each public
 * action sets the flags and schedules later steps. Those steps check overrideSword, which block
 * and cancel set, so a pending swing, arrow draw or spell spawn is dropped once it is interrupted.
 * The stop coroutines are the only places in this class that clear isAttackingState, so every
 * action has to end by reaching one of them. The exploder runs as its own chain: explode,
 * explode2, then explode3, which damages everything nearby and then kills the mob.
 */
using UnityEngine;
using System.Collections;

public class MobCombatController : MonoBehaviour
{
	/// <summary>
	/// Speed below this on both axes counts as standing still, so the attack is not flagged as a
	/// moving attack.
	/// </summary>
	private const float MIN_SPEED_FOR_ANIMATION = 0.1f;
	
	/// <summary>
	/// Divides every sword timing, so 2 makes swings resolve twice as fast.
	/// </summary>
	public float reactionMultiplier = 1.0f;
	
	public bool isAttackingState;
	public bool isMovingAttackState;
	public bool isHitState;
	public bool isBlockingState;
	public bool isStunnedState;
	
	public GameObject sword;
	public GameObject shield;
	public GameObject bow;
	public GameObject staff;
	
	public bool prepareAttackAction;
	
	public bool unblockAction;
	
	public bool blockedAction;
	public bool knockbackAction;
	public bool parriedAction;
	public bool tauntAction;
	private MobMovementController movement;
	
	public string tauntAnimationName = string.Empty;
	
	private MobBehaviourController behaviour;
	public GameObject leftHandShieldHolder;
	public GameObject rightHandSwordHolder;
	/// <summary>
	/// Set by block and cancel to stop scheduled swing, draw and spell steps from acting. Each new
	/// attack resets it.
	/// </summary>
	private bool overrideSword;
	/// <summary>
	/// The arrow currently nocked on the bow; shoot refuses to start while one is held.
	/// </summary>
	private GameObject arrow;
	public float bowReleaseTime = 4f;
	
	public bool flamingBowType;
	
	public GameObject shootTarget;
	public string arrowName = "arrow";
	
	private Sound drawBowSound;
	
	public bool bowHeadHack;
	
	private GameEngine engine;
	
	private bool bowHeadActivated;
	
	public GameObject bowHead;
	
	private MobRagdollController ragdoll;
	
	public string currentSpellName = string.Empty;	
	public ParticleSystem spellParticles;
	public ParticleSystem healParticles;
	public ParticleSystem summonParticles;
	public ParticleSystem explosionParticles;
	
	private GameObject homer;
	
	public string swingName = "NewGame/Player/player_sword_swing";
	public int swingLower = 1;
	public int swingUpper = 5;
	public float swingDelay;
	public float criticalChance;
	public float arrowDodgeChance;
	public int superCombo;
	public float executionerChance;
	
	public bool boneCruncher;
	
	
	private Mob mob;
	
	/// <summary>
	/// Seconds from castSpell until the spell state is cleared.
	/// </summary>
	private float spellReleaseTime = 3f;
	
	private bool hasGodSword;
	
	
	
	public void attack()
	{
		// A new swing cannot start while one is running or while unblockAction is set after
		// lowering the shield.
		if (sword != null && isAttackingState == false && unblockAction == false)
		{
			isAttackingState = true;
			prepareAttackAction = true;
			overrideSword = false;
			isMovingAttackState = Mathf.Abs(movement.verticalSpeed) >= MIN_SPEED_FOR_ANIMATION || Mathf.Abs(movement.horizontalSpeed) >= MIN_SPEED_FOR_ANIMATION;
			
			Sword swordComponent = sword.GetComponent<Sword>();
	
            // This is the time at which the swing has reached the halfway mark and the hit detection can start.
			CR.getInstance().startCoroutine(startAttacking, swordComponent.attackStart / (swordComponent.attackSpeed * reactionMultiplier), false);
			
			// This is the time at which the swing has ended and the hit detection must stop.
			CR.getInstance().startCoroutine(stopAttacking, swordComponent.attackFinish / (swordComponent.attackSpeed * reactionMultiplier), false);			
		}
	}
	
	public void shoot(GameObject target)
	{
		// Only one arrow can be drawn at a time.
		if (bow != null && isAttackingState == false && arrow == null)
		{	
			shootTarget = target;
			isAttackingState = true;
			prepareAttackAction = true;
			overrideSword = false;			
			isMovingAttackState = Mathf.Abs(movement.verticalSpeed) >= MIN_SPEED_FOR_ANIMATION || Mathf.Abs(movement.horizontalSpeed) >= MIN_SPEED_FOR_ANIMATION;
		
			// The arrow is drawn at 0.75 seconds and released at half of bowReleaseTime, 2 seconds
			// with the default of 4.
			CR.getInstance().startCoroutine(drawBow, 0.75f, false);
			CR.getInstance().startCoroutine(releaseBow, bowReleaseTime * 0.5f, false);
		
			// Turns the bow head toward its aiming angle; LateUpdate animates it and stopShooting
			// turns it back.
			if (bowHeadHack == true)
			{
				bowHeadActivated = true;
			}
				
		}
	}
	
	public void castSpell(GameObject target)
	{
		if (staff != null && isAttackingState == false)
		{		
			shootTarget = target;
			currentSpellName = "cast_summon";
			
			isAttackingState = true;
			prepareAttackAction = true;
			overrideSword = false;			
			isMovingAttackState = Mathf.Abs(movement.verticalSpeed) >= MIN_SPEED_FOR_ANIMATION || Mathf.Abs(movement.horizontalSpeed) >= MIN_SPEED_FOR_ANIMATION;
		
			// Spawns the homing ball at 0.75 s, launches it at 1.5 s and clears the casting state
			// at spellReleaseTime (3 s).
			CR.getInstance().startCoroutine(drawSpell, 0.75f, false);
			CR.getInstance().startCoroutine(fireSpell, 1.5f, false);
			CR.getInstance().startCoroutine(releaseSpell, spellReleaseTime, false);
			
			spellParticles.Play();
			
			SoundPlayer.Play3DSound("NewGame/Enemy/mob_skl_mage_buildup", 2, 2, gameObject.transform.position, "skeleton_mage_spells", 0.0, true, -1f, -1f, 0f, -1f, 
				SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, behaviour.maxDistance);
		}
	}
	
	public void heal()
	{
		if (staff != null && isAttackingState == false)
		{		
			currentSpellName = "cast_heal";
			
			isAttackingState = true;
			prepareAttackAction = true;
			overrideSword = false;			
			isMovingAttackState = Mathf.Abs(movement.verticalSpeed) >= MIN_SPEED_FOR_ANIMATION || Mathf.Abs(movement.horizontalSpeed) >= MIN_SPEED_FOR_ANIMATION;
		
			CR.getInstance().startCoroutine(releaseSpell, 2.5f, false);
			
			// Heals 5 points capped at maxHp, e.g. 8 of 10 becomes 10, not 13.
			mob.hp += 5;
			
			if (mob.hp > mob.maxHp)
			{
				mob.hp = mob.maxHp;
			}
			
			healParticles.Play();
			
			// Sound
			SoundPlayer.Play3DSound("NewGame/Enemy/mob_skl_mage_heal", 1, 1, gameObject.transform.position, "default", 0.0, true, -1f, -1f, 0f, -1f, 
				SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, behaviour.maxDistance);
		}
	}
	
	public void explode()
	{
		// Start of the exploder sequence: a cry taunt now, explode2 one second later, explode3
		// about 2.3 seconds after that; each step does nothing once the mob is dead.
		if (mob.hp > 0)
		{
			tauntAction = true;
			tauntAnimationName = "cry1";
			
			Invoke("explode2", 1f);
		}
	}
	
	private void explode2()
	{
		if (mob.hp > 0)
		{
			tauntAction = true;
			tauntAnimationName = "cry2";
			
			// Sound 1
			SoundPlayer.Play3DSound("NewGame/Enemy/mob_dmn_exploder_buildup", 1, 1, gameObject.transform.position, "default", 0.0, true, -1f, -1f, 0f, -1f, 
				SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, behaviour.maxDistance);
			
			// Sound 2
			SoundPlayer.Play3DSound("NewGame/Enemy/mob_dmn_exploder_death", 1, 4, gameObject.transform.position, "demon_voices", 0.0, true, -1f, -1f, 0f, -1f, 
				SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, behaviour.maxDistance);
		
			GetComponent<DemonDeathFader>().lightUp();
			
			// The delay is multiplied by Time.timeScale, so in slowed time the blast comes sooner
			// in scaled time.
			CR.getInstance().startCoroutine(explode3, 2.3f * Time.timeScale, false);
			
			iTween.ShakePosition ( gameObject, iTween.Hash(
				"x", 0.05f, "y", 0.0f , "z", 0.05f, "time", 2.4f, "delay", 0.75f));		
		}
	}
	
	private IEnumerator explode3()
	{
		if (mob.hp > 0)
		{
			// Holds the blast while the game is paused.
			while (engine.gameInput.paused == true)
			{
				yield return null;
			}
			
			// Radius 2 around the mob, limited to the player, mobs, dynamic and sorted environment
			// and sorted items.
			Collider[] hitColliders = Physics.OverlapSphere(gameObject.transform.position, 2f, LayerMaskHelper.OnlyIncluding(new int[] {
				Layers.PLAYER, 
				Layers.DYNAMIC_ENVIRONMENT, 
				(int)GlobalLayers.LayerName.SortedItem, 
				(int)GlobalLayers.LayerName.SortedEnvironment, 
				Layers.MOB
			}));
			
			foreach(Collider hitCollider in hitColliders)
			{
				// Colliders without a rigidbody are ignored.
				if (hitCollider.attachedRigidbody != null)
				{
					var body = hitCollider.attachedRigidbody.gameObject;
					var forcePosition = gameObject.transform.position;
					var forceDirection = (hitCollider.transform.position - gameObject.transform.position).normalized;
		
					if (body.tag != "Mob" && body.tag != "Player")
					{
						// Loose objects lighter than 0.2 are not pushed. Others get an impulse of
						// 6 away from the blast plus 4 upward, scaled by the mass of this mob's
						// own rigidbody.
						if(body.rigidbody.mass >= 0.2f)
						{
							body.rigidbody.AddForceAtPosition((forceDirection * 6f + 
                                (new Vector3(0f, 4f, 0f))) * rigidbody.mass, forcePosition, ForceMode.Impulse);            
						}
					}
					else
					{
						// Mobs and the player take 30 damage with a push of 10 away from the
						// blast; the exploder is skipped here because it kills itself below.
						if (body != gameObject)
						{
							body.GetComponent<MobBehaviourController>().hit(forceDirection * 10f, 
							                                                forcePosition, 
							                                                gameObject, 
							                                                30, 
							                                                true,
							                                                "wood", 
							                                                true);
						}
					}
				}
			}

			Shake.big();
			explosionParticles.Play();
			
			SoundPlayer.Play3DSound("NewGame/Enemy/mob_dmn_exploder_explode", 1, 1, gameObject.transform.position, "explosion", 0.0, true, -1f, -1f, 0f, -1f, 
				SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, 15f);
					
			// Set before the self-hit so the death that follows can tell it was an explosion.
			mob.exploded = true;
			
			behaviour.hit(Vector3.zero, gameObject.transform.position, gameObject, 999, true, "wood", true);
		}
		
		yield return null;
	}

	public void block()
	{
		// Raising the shield cancels any pending swing steps through overrideSword and clears the
		// attack preparation.
		if (shield != null)
		{
		    isBlockingState = true;		
			unblockAction = false;
			overrideSword = true;
			prepareAttackAction = false;
		}
	}	
	
	public void unblock()
	{
		if (shield != null)
		{
			isBlockingState = false;		
			// attack() stays refused while this is set.
			unblockAction = true;
		}
	}
	
	public void cancel()
	{
		// stopAttacking also clears any sword invincibility, so cancelling mid-swing cannot leave
		// the mob invincible.
		if (sword != null)
		{
			overrideSword = true;
            CR.getInstance().startCoroutine(stopAttacking, 0f, false);
		}
		
		if (bow != null)
		{
            // The draw sound is stopped only if the arrow has not yet been released, since
            // releaseBow clears the reference.
            if (drawBowSound != null)
            {
                drawBowSound.audio.Stop();
                drawBowSound = null;
            }
            
			// A nocked arrow is not fired; it becomes a plain physics object that falls into the
			// dungeon container.
			if (arrow != null)
			{
				arrow.GetComponent<Arrow>().removeFlames();
				arrow.rigidbody.isKinematic = false;
                arrow.rigidbody.useGravity = true;
                arrow.collider.isTrigger = false;
                arrow.transform.parent = GameObject.Find("Dynamic Dungeon Container").transform;
                arrow = null;
            }
			overrideSword = true;
			CR.getInstance().startCoroutine(stopShooting, 0f, false);
		}
		
		if (staff != null)
		{
            overrideSword = true;
			CR.getInstance().startCoroutine(stopSpell, 0f, false);
			
			// A spell ball already spawned fades out rather than flying on.
			if (homer != null)
			{
				homer.GetComponent<AcidBall>().fadeOut();
				homer = null;
			}
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		movement = gameObject.GetComponent<MobMovementController>();
		behaviour = gameObject.GetComponent<MobBehaviourController>();
		
		// Computed once: only an object named with avatar in plus mode, on a level that allows it,
		// gets the extra light sound on each swing.
		hasGodSword = Level.godSword() && name.Contains("avatar") && gameObject.GetComponent<Avatar>().appearance.plusMode == true;
		
		engine = GameObject.Find("+Main").GetComponent<GameEngine>();
		
		ragdoll = gameObject.GetComponent<MobRagdollController>();
		
		mob = gameObject.GetComponent<Mob>();
		
		// The explosion and all of its child systems play at three times speed.
		if (explosionParticles != null)
		{
			float speed = 3f;
		
			explosionParticles.playbackSpeed = speed;
		
			foreach(ParticleSystem ps in explosionParticles.GetComponentsInChildren<ParticleSystem>())
			{
				ps.playbackSpeed = speed;
			}
		}
	}
	
	void LateUpdate()
	{
		// Runs after animation each frame, so the extra head turn added here is not overwritten
		// this frame.
		if (bowHead)
		{
			if (mob.hp > 0 && mob.activated)
			{
				if (bowHeadActivated)
			    {
                    // Eases the bow head toward -60 degrees of yaw while aiming, and back to 0
                    // more slowly afterwards.
                    bowHead.transform.localRotation = Quaternion.Slerp(bowHead.transform.localRotation, Quaternion.Euler(0, -60, 0), Time.deltaTime * 5f);
                }
				else
                {
                    bowHead.transform.localRotation = Quaternion.Slerp(bowHead.transform.localRotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 2f);
                }
				
			    // The head is turned by the bow head's current yaw, so a bow head at -60 degrees
			    // turns the ragdoll head the same amount.
			    ragdoll.head.transform.Rotate(Vector3.up, bowHead.transform.localRotation.eulerAngles.y);
			}
		}
	}
	
	private IEnumerator drawBow()
	{
		if (bow != null && overrideSword == false)
		{
			// A leftover arrow from an earlier draw is dropped loose before a new one is nocked.
			if (arrow != null)
			{
				arrow.GetComponent<Arrow>().removeFlames();
				arrow.rigidbody.isKinematic = false;
                arrow.rigidbody.useGravity = true;
                arrow.collider.isTrigger = false;
                arrow.transform.parent = GameObject.Find("Dynamic Dungeon Container").transform;
                arrow = null;
            }
			
			arrow = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/" + arrowName);

			// The new arrow sits at the bow's arrow holder with zero local offset and rotation, so
			// it points where the holder points.
			arrow.transform.parent = bow.GetComponent<Bow>().arrowHolder.transform;

			arrow.transform.localPosition = new Vector3(0f, 0f, 0f);

			arrow.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			
			// Rolls the target's dodge chance, e.g. 0.25 dodges about one shot in four; a dodged
			// arrow ignores the target's body and head colliders but still flies.
			if (Random.Range(0f, 1f) <= shootTarget.GetComponent<MobCombatController>().arrowDodgeChance)
			{
				Debug.Log("Dodge arrow!");
				
				MessageScreen.post(Strings.BUFF_USE[1], 1f, 2f, 0f, false);
				
				Physics.IgnoreCollision(arrow.collider, shootTarget.GetComponent<MobRagdollController>().mobCollider.collider);
				Physics.IgnoreCollision(arrow.collider, shootTarget.GetComponent<MobRagdollController>().head.collider);
			}
			
			if (flamingBowType == false)
			{
				arrow.GetComponent<Arrow>().removeFlames();
			}
			
			// Kept so cancel can stop the draw sound partway.
			drawBowSound = SoundPlayer.Play3DSound("NewGame/Combat/cmbt_bow_draw", 1, 3, gameObject.transform.position, "default", 
			    0.0, true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, behaviour.maxDistance);
		}
		
		yield return null;
	}
	
	private IEnumerator releaseBow()
	{
		// Release waits out a pause, so the arrow is not fired while the game is paused.
		while (engine.gameInput.paused == true)
		{
			yield return null;
		}
		
		if (bow != null)
		{
			drawBowSound = null;
			if (overrideSword == false)
			{
				if (arrow != null && engine.gameInput.paused == false)
				{
					arrow.rigidbody.isKinematic = false;
					
					float arrowSpeed = 15f;
					
					float eyesightHeight = 1.2f; 
					float targetHeight;

					// Line of sight is tested at eye height 1.2 against walls and floors only;
					// other mobs do not block the aimed shot.
					if (!Physics.Linecast(transform.position + (new Vector3(0f, eyesightHeight, 0f)), 
						shootTarget.transform.position + (new Vector3(0f, eyesightHeight, 0f)), LayerMaskHelper.OnlyIncluding(new int[] {
						Layers.Wall, 
						Layers.Floor
					})))
					{
						Vector3 headingNormalized = (shootTarget.transform.position - transform.position).normalized;
						
						float angle = Vector2.Angle(new Vector2(transform.forward.x, transform.forward.z), 
							new Vector2(headingNormalized.x, headingNormalized.z));
						
						// Aims at the target only if it lies within 50 degrees of the mob's facing
						// on the ground plane; a target at 60 degrees gets a shot straight ahead
						// instead.
						if (angle <= 50f)
						{
							// Aims 0.3 to 0.8 above the target's origin so shots spread over the
							// body.
							targetHeight = Random.Range(0.3f, 0.8f);
				        	arrow.rigidbody.velocity = (shootTarget.transform.position + 
				            (new Vector3(0f, targetHeight, 0f)) - arrow.transform.position).normalized * arrowSpeed;
						}
						else
						{
							arrow.rigidbody.velocity = arrow.transform.forward * arrowSpeed;
						}
					}
					else
					{
						arrow.rigidbody.velocity = arrow.transform.forward * arrowSpeed;
					}

					// Unparented from the bow so it flies free. owner lets the arrow know who
					// fired it, and clearing arrow lets shoot run again.
					arrow.transform.parent = GameObject.Find("Dynamic Dungeon Container").transform;
					
					Arrow arrowComp = arrow.GetComponent<Arrow>();
					arrowComp.released = true;
					arrowComp.owner = gameObject;
					
					arrow = null;
				}
				
				SoundPlayer.Play3DSound("NewGame/Combat/cmbt_bow_release", 1, 3, gameObject.transform.position, "default", 0.0, true, -1f, -1f, 0f, -1f, 
					SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, behaviour.maxDistance);
				
				CR.getInstance().startCoroutine(stopShooting, 0f, false);			
			}
		}
		
		yield return null;
	}
	
	private IEnumerator drawSpell()
	{
		if (overrideSword == false)
		{
			// The ball appears one unit in front of the mob at the prefab's own height, under the
			// mob's parent so it does not move with the mob.
			homer = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/homer");
		
			Vector3 forwardPosition = gameObject.transform.position + (gameObject.transform.forward * 1f);
		
			homer.transform.position = new Vector3(forwardPosition.x,
                homer.transform.position.y, forwardPosition.z);
		
			homer.transform.parent = gameObject.transform.parent;
		
			homer.GetComponent<AcidBall>().target = shootTarget;
			homer.GetComponent<AcidBall>().damage = 3;
		}
		
		yield return null;
	}
	
	private IEnumerator fireSpell()
	{
		// Nothing fires if the cast was cancelled, which clears homer, or if the target is gone.
		if (homer != null && shootTarget != null)
		{
			// A velocity change of 2 toward the target; arming it and making the collider solid
			// lets it hit.
			homer.rigidbody.AddForce((shootTarget.transform.position - homer.transform.position).normalized * 2f, ForceMode.VelocityChange);
			homer.GetComponent<AcidBall>().armed = true;
		
			homer.collider.isTrigger = false;
			
			SoundPlayer.Play3DSound("NewGame/Enemy/mob_skl_mage_fire", 2, 2, gameObject.transform.position, "skeleton_mage_spells", 0.0, true, -1f, -1f, 0f, -1f, 
				SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, behaviour.maxDistance);
		
			spellParticles.Stop();
		}
		
		yield return null;
	}	
	
	private IEnumerator releaseSpell()
	{
		if(staff != null)
		{
			currentSpellName = string.Empty;
			
			CR.getInstance().startCoroutine(stopSpell, 0f, false);
		}
		
		yield return null;
	}
	
	private IEnumerator stopSpell()
	{	
		if (staff != null)
		{
			isAttackingState = false;
			prepareAttackAction = false;
			
			spellParticles.Stop();
			healParticles.Stop();
		}
			
		yield return null;
	}
	
	private IEnumerator stopShooting()
	{
		if (bow != null)
		{
			isAttackingState = false;
			prepareAttackAction = false;
			
			if (bowHeadHack == true)
		    {
				bowHeadActivated = false;
			}
		}
			
		yield return null;
	}
	
	/// <summary>
	/// Runs when the hit window opens: plays the swing sounds, schedules the sword's instant hit
	/// and applies the sword's invincibility flags.
	/// </summary>
	private  IEnumerator startAttacking() 
	{
		if (sword != null && overrideSword == false)
		{
			Sword swordComponent = sword.GetComponent<Sword>();
			
			SoundPlayer.Play3DSound(swingName, swingLower, swingUpper, gameObject.transform.position, 
				swordComponent.groupName, 
				swingDelay, 
				true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, behaviour.maxDistance);
			
			if(behaviour.bladeOfFire == true)
			{
				SoundPlayer.Play3DSound("NewGame/Player/player_sword_fire", 1, 4, gameObject.transform.position, "default", 0.0,
					true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, behaviour.maxDistance);
			}
			
			if(hasGodSword == true)
			{
				SoundPlayer.Play3DSound("NewGame/Player/player_sword_light", 1, 4, gameObject.transform.position, "default", 0.0,
					true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, behaviour.maxDistance);
			}	        
			
			// This delay is counted from now, e.g. instantAttackTime 0.1 at speed 1 fires the hit
			// 0.1 s into the open window.
			CR.getInstance().startCoroutine(instantAttack, 
				swordComponent.instantAttackTime / (swordComponent.attackSpeed * reactionMultiplier), false);
			
            if (swordComponent.invincible == true)
			{
                behaviour.invincible = true;
            }
            if (swordComponent.invincibleOthers == true)
			{
                behaviour.invincibleOthers = true;
            }
        }
		
		yield return null;
    }
    
    private IEnumerator stopAttacking() 
	{
		if (sword != null)
		{
			Sword swordComponent = sword.GetComponent<Sword>();
			
            // Only flags the sword itself grants are cleared, so other sources of invincibility
            // are left alone.
            if (swordComponent.invincible == true)
			{
                behaviour.invincible = false;
            }
            if (swordComponent.invincibleOthers == true)
			{
                behaviour.invincibleOthers = false;
            }
			
            isAttackingState = false;
			prepareAttackAction = false;
	    }
		
		yield return null;
    }
    
    private IEnumerator instantAttack ()
	{
		if (sword != null && overrideSword == false)
		{
			CR.getInstance().startCoroutine(sword.GetComponent<Sword>().instantAttack, 0f, false);			
	    }		
		
		yield return null;
    }
}
