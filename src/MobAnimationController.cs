/*
 * Drives a mob's legacy Animation component from flags and speeds set by its sibling combat,
 * movement and jump components. Start tunes clip speeds and layers once, looking each clip up by
 * prefix. FixedUpdate then runs every physics step. It consumes one-shot combat flags by clearing
 * each before playing its clip, then picks one locomotion clip by priority: jump, forward/back,
 * right/left, then turn or idle. Attack, spell and emote clips sit on layer 1 above locomotion.
 * They are masked to the upper body while the mob moves, so the legs keep running. The
 * addedUpperBodyMixingTransform flag is the shared state that addUpperBodyMixing and
 * removeUpperBodyMixing toggle.
 */
using UnityEngine;

public class MobAnimationController : MonoBehaviour {
	/// <summary>
	/// Prepended with an underscore to every clip name; for example, prefix "orc" and name
	/// "idle_unarmed" give the clip "orc_idle_unarmed".
	/// </summary>
	public string animationNamePrefix;
	/// <summary>
	/// Added recursively as a mixing transform, so masked clips animate this bone and all its
	/// children.
	/// </summary>
	public GameObject upperBody;
	/// <summary>
	/// Added non-recursively alongside upperBody, so masked clips also drive the root bone itself
	/// but none of its other children.
	/// </summary>
	public GameObject root;
	public GameObject leftHand;
	public GameObject rightHand;
	/// <summary>
	/// When set, each bow shot sets behaviour.invincible for the length of the bow_shoot clip.
	/// </summary>
	public bool invincibleBow;
	
	/// <summary>
	/// Dead zone for movement speeds: values from -0.1 to 0.1 count as standing still.
	/// </summary>
	private const float MIN_SPEED_FOR_ANIMATION = 0.1f;
	
	// Components
	private Mob mob;
	/// <summary>
	/// Fetched in Start and dereferenced later without null checks, so each component must sit on
	/// the same GameObject.
	/// </summary>
	private MobBehaviourController behaviour;
	private MobMovementController movement;
	private MobJumpController jumping;
	private MobCombatController combat;
	
	// Attack animation
	private bool addedUpperBodyMixingTransform;
	/// <summary>
	/// Holds the state returned by the last queued play. addUpperBodyMixing masks it separately
	/// because it is its own state object, apart from the named clips.
	/// </summary>
	private AnimationState currentUpperBodyAnimationState;

	/// <summary>
	/// Seconds over which every play fades the new clip in.
	/// </summary>
	public float crossfadeTime = 0.3f;
	/// <summary>
	/// Multiplier for forward run (1.0×) and forward sprint (1.3×) clip speeds; for example, 1.2
	/// gives 1.2 and 1.56.
	/// </summary>
	public float runForwardSpeed = 1.0f;
	
	// AI
	private float lastRotation = -1;
	
	// Attack
	private int currentAttackIndex = -1;
	/// <summary>
	/// Time.time at which the current attack chain started; -1 lets the first attack always open a
	/// new chain.
	/// </summary>
	private float lastAttackedTime = -1;
	
	// Use this for initialization
	void Start () {
		// These lookups must run before refreshAttackSpeed at the end of Start, which reads
		// combat.
		mob = gameObject.GetComponent<Mob>();
		behaviour = gameObject.GetComponent<MobBehaviourController>();
		movement = gameObject.GetComponent<MobMovementController>();
		jumping = gameObject.GetComponent<MobJumpController>();
		combat = gameObject.GetComponent<MobCombatController>(); 
		
		// Indexing a clip name that is not on the component returns null, so optional clips are
		// only tuned if present.
		if (animation[animationNamePrefix + "_run_forward_sword"] != null)
			animation[animationNamePrefix + "_run_forward_sword"].speed = 1.0f * runForwardSpeed;
		if (animation[animationNamePrefix + "_run_backward_sword"] != null)
			animation[animationNamePrefix + "_run_backward_sword"].speed = 0.75f;
		
		if (animation[animationNamePrefix + "_run_forward_unarmed"] != null)
			animation[animationNamePrefix + "_run_forward_unarmed"].speed = 1.0f * runForwardSpeed;
		if (animation[animationNamePrefix + "_run_backward_unarmed"] != null)
			animation[animationNamePrefix + "_run_backward_unarmed"].speed = 0.75f;
		
		if(animation[animationNamePrefix + "_sneak_forward"] != null)
			animation[animationNamePrefix + "_sneak_forward"].speed = 1.0f;
		if(animation[animationNamePrefix + "_sneak_backward"] != null)
			animation[animationNamePrefix + "_sneak_backward"].speed = 0.9f;
		
		// Sprint clips are set without a null check, so every prefix must supply sprint_forward
		// and sprint_backward or Start throws.
		animation[animationNamePrefix + "_sprint_forward"].speed = 1.3f * runForwardSpeed;
		animation[animationNamePrefix + "_sprint_backward"].speed = 1.15f;
		
		if(animation[animationNamePrefix + "_bow_shoot"] != null) animation[animationNamePrefix + "_bow_shoot"].speed = 2.0f;
		
		if (animation[animationNamePrefix + "_cast_spell"] != null) animation[animationNamePrefix + "_cast_spell"].speed = 1.0f;
		if (animation[animationNamePrefix + "_cast_heal"] != null) animation[animationNamePrefix + "_cast_heal"].speed = 1.0f;
		if (animation[animationNamePrefix + "_cast_summon"] != null) animation[animationNamePrefix + "_cast_summon"].speed = 1.0f;
		
		if(animation[animationNamePrefix + "_screaming"] != null) animation[animationNamePrefix + "_screaming"].speed = 1.0f;
		if(animation[animationNamePrefix + "_fall"] != null) animation[animationNamePrefix + "_fall"].speed = 1.0f;
		
		if(animation[animationNamePrefix + "_summon"] != null) animation[animationNamePrefix + "_summon"].speed = 1.0f;
		
		if(animation[animationNamePrefix + "_cry1"] != null) animation[animationNamePrefix + "_cry1"].speed = 1.0f;
		if(animation[animationNamePrefix + "_cry2"] != null) animation[animationNamePrefix + "_cry2"].speed = 1.0f;
		if(animation[animationNamePrefix + "_yawn"] != null) animation[animationNamePrefix + "_yawn"].speed = 1.0f;
		
		if(animation[animationNamePrefix + "_block"] != null) animation[animationNamePrefix + "_block"].speed = 2.0f;
		if(animation[animationNamePrefix + "_unblock"] != null) animation[animationNamePrefix + "_unblock"].speed = 2.0f;
		if(animation[animationNamePrefix + "_front_hit"] != null) animation[animationNamePrefix + "_front_hit"].speed = 1.5f;
		if(animation[animationNamePrefix + "_front_hit_2"] != null) animation[animationNamePrefix + "_front_hit_2"].speed = 1.25f;
		if(animation[animationNamePrefix + "_parried"] != null) animation[animationNamePrefix + "_parried"].speed = 1.0f;
		
		// Clips on layer 1 take blend weight ahead of layer 0 locomotion while they play, then
		// hand weight back when they end.
		if(animation[animationNamePrefix + "_bow_shoot"] != null) animation[animationNamePrefix + "_bow_shoot"].layer = 1;
		
		if (animation[animationNamePrefix + "_cast_spell"] != null) animation[animationNamePrefix + "_cast_spell"].layer = 1;
		if (animation[animationNamePrefix + "_cast_heal"] != null) animation[animationNamePrefix + "_cast_heal"].layer = 1;
		if (animation[animationNamePrefix + "_cast_summon"] != null) animation[animationNamePrefix + "_cast_summon"].layer = 1;
		
		if(animation[animationNamePrefix + "_screaming"] != null) animation[animationNamePrefix + "_screaming"].layer = 1;
		if(animation[animationNamePrefix + "_floating"] != null) animation[animationNamePrefix + "_floating"].layer = 1;
		if(animation[animationNamePrefix + "_cast_spell"] != null) animation[animationNamePrefix + "_cast_spell"].layer = 1;
		if(animation[animationNamePrefix + "_dismiss"] != null) animation[animationNamePrefix + "_dismiss"].layer = 1;
		if(animation[animationNamePrefix + "_gesture"] != null) animation[animationNamePrefix + "_gesture"].layer = 1;
		if(animation[animationNamePrefix + "_point_forwards"] != null) animation[animationNamePrefix + "_point_forwards"].layer = 1;
		if(animation[animationNamePrefix + "_pointing"] != null) animation[animationNamePrefix + "_pointing"].layer = 1;
		if(animation[animationNamePrefix + "_lookback"] != null) animation[animationNamePrefix + "_lookback"].layer = 1;
		if(animation[animationNamePrefix + "_yelling"] != null) animation[animationNamePrefix + "_yelling"].layer = 1;
		if(animation[animationNamePrefix + "_crystal"] != null) animation[animationNamePrefix + "_crystal"].layer = 1;
		if(animation[animationNamePrefix + "_fall"] != null) animation[animationNamePrefix + "_fall"].layer = 1;
		if(animation[animationNamePrefix + "_summon"] != null) animation[animationNamePrefix + "_summon"].layer = 1;
		
		if(animation[animationNamePrefix + "_cry1"] != null) animation[animationNamePrefix + "_cry1"].layer = 1;
		if(animation[animationNamePrefix + "_cry2"] != null) animation[animationNamePrefix + "_cry2"].layer = 1;
		if(animation[animationNamePrefix + "_yawn"] != null) animation[animationNamePrefix + "_yawn"].layer = 1;
		
		// Dance clips play on layer 1 at 0.85 speed.
		if(animation[animationNamePrefix + "_dance1"] != null) {
			animation[animationNamePrefix + "_dance1"].layer = 1;
			animation[animationNamePrefix + "_dance1"].speed = 0.85f;
		}
		if(animation[animationNamePrefix + "_dance2"] != null) {
			animation[animationNamePrefix + "_dance2"].layer = 1;
			animation[animationNamePrefix + "_dance2"].speed = 0.85f;
		}
		if(animation[animationNamePrefix + "_dance3"] != null) {
			animation[animationNamePrefix + "_dance3"].layer = 1;
			animation[animationNamePrefix + "_dance3"].speed = 0.85f;
		}
		if(animation[animationNamePrefix + "_dance4"] != null) {
			animation[animationNamePrefix + "_dance4"].layer = 1;
			animation[animationNamePrefix + "_dance4"].speed = 0.85f;
		}
		
		// Numbered clips are found by counting up from 1 until a name is missing; slash1, slash2,
		// slash4 would stop after slash2.
		for(int i = 1; animation[animationNamePrefix + "_slash" + i] != null; i++) {
			animation[animationNamePrefix + "_slash" + i].layer = 1;
		}
		for(int i = 1; animation[animationNamePrefix + "_punch" + i] != null; i++) {
			animation[animationNamePrefix + "_punch" + i].layer = 1;
		}
		// Block and unblock are masked to the upper body permanently here, unlike the attack
		// clips, whose mask is toggled at runtime.
		if(animation[animationNamePrefix + "_block"] != null) {
			animation[animationNamePrefix + "_block"].layer = 1;
			animation[animationNamePrefix + "_block"].AddMixingTransform(upperBody.transform, true);
		}
		if(animation[animationNamePrefix + "_unblock"] != null) {
			animation[animationNamePrefix + "_unblock"].layer = 1;
			animation[animationNamePrefix + "_unblock"].AddMixingTransform(upperBody.transform, true);
		}
		if(animation[animationNamePrefix + "_front_hit"] != null) {
			animation[animationNamePrefix + "_front_hit"].layer = 1;
		}
		if(animation[animationNamePrefix + "_front_hit_2"] != null) {
			animation[animationNamePrefix + "_front_hit_2"].layer = 1;
		}
		// Layer 2 lets blocked and parried override layer 1 attacks that are still playing.
		if(animation[animationNamePrefix + "_blocked"] != null) {
			animation[animationNamePrefix + "_blocked"].layer = 2;
		}
		if(animation[animationNamePrefix + "_parried"] != null) {
			animation[animationNamePrefix + "_parried"].layer = 2;
		}
		
		// Applies the sword's attack speed to the numbered slash and punch clips; this needs
		// combat fetched above.
		refreshAttackSpeed();
	}
	
	/// <summary>
	/// Nothing plays while the mob is inactive or frozen. Flags set by other components during that
	/// time stay pending until it resumes.
	/// </summary>
	void FixedUpdate() {
		if(mob.activated && !mob.frozen) {
			// Attack animations
			if(combat.prepareAttackAction && !combat.isHitState) {
				combat.prepareAttackAction = false;
				attack();
			}
			
			// Block animations
			if(combat.isBlockingState && !combat.isHitState) {
				block();
			}
			if(combat.unblockAction && !combat.isHitState) {
				combat.unblockAction = false;
				unblock();
			}
			
			// Knockback animations
			if(combat.isHitState && combat.knockbackAction) {
				combat.knockbackAction = false;
				hit();
			}
			
			// Status animations
			if(combat.blockedAction) {
				combat.blockedAction = false;
				blocked();
			}
			
			if(combat.parriedAction) {
				combat.parriedAction = false;
				parry();
			}
			
			// Combined animations (attack before because of attack blocked animations)
			if(combat.tauntAction) {
				combat.tauntAction = false;
				play(combat.tauntAnimationName, false);
			}
			
			// Jump animation
			if(jumping.didJump) {
				// Attack animations
				if(!combat.isMovingAttackState) {
					addUpperBodyMixing();
				}
		
				jump();
			}
			
			// Directional animations
			else if(movement.verticalSpeed > MIN_SPEED_FOR_ANIMATION) {
				// Attack animations
				if(!combat.isMovingAttackState) {
					addUpperBodyMixing();
				}
		
				if(movement.isSneaking)
					sneakForward();
				else if(movement.isSprinting)
					sprintForward();
				else
					runForward();
				}
			else if(movement.verticalSpeed < -MIN_SPEED_FOR_ANIMATION) {
				// Attack animations
				if(!combat.isMovingAttackState) {
					addUpperBodyMixing();
				}
		
				if(movement.isSneaking)
					sneakBackward();
				else if(movement.isSprinting)
					sprintBackward();
				else
					runBackward();
				}
			else if(movement.horizontalSpeed > MIN_SPEED_FOR_ANIMATION) {
				// Attack animations
				if(!combat.isMovingAttackState) {
					addUpperBodyMixing();
				}
		
				if(movement.isSneaking)
					sneakRight();
				else if(movement.isSprinting)
					sprintRight();
				else
					strafeRight();
				}
			else if(movement.horizontalSpeed < -MIN_SPEED_FOR_ANIMATION) {
				// Attack animations
				if(!combat.isMovingAttackState) {
					addUpperBodyMixing();
				}
				
				if(movement.isSneaking)
					sneakLeft();
				else if(movement.isSprinting)
					sprintLeft();
				else
					strafeLeft();
				}
			else {
				// Direction change detection
				if(lastRotation != -1 && Mathf.Abs(gameObject.transform.rotation.eulerAngles.y - lastRotation) >= 0.25f) {
					runBackward();
				}
				else {
					idle();
				}
				
				// Save rotation
				lastRotation = gameObject.transform.rotation.eulerAngles.y;
			}
		}
	}
	
	/// <summary>
	/// Queued mode uses CrossFadeQueued with PlayNow, which starts at once and returns a new state.
	/// That state's speed is copied from the named clip so values set in Start or
	/// refreshAttackSpeed apply. Non-queued mode uses CrossFade, which fades out the other clips on
	/// the same layer.
	/// </summary>
	private void play(string animationName, bool queued = false) {
		if(queued) {
			currentUpperBodyAnimationState = animation.CrossFadeQueued(animationNamePrefix + "_" + animationName, crossfadeTime, QueueMode.PlayNow);
			currentUpperBodyAnimationState.speed = animation[animationNamePrefix + "_" + animationName].speed;
		}
		else
			animation.CrossFade(animationNamePrefix + "_" + animationName, crossfadeTime);
	}
	
	/// <summary>
	/// Stops the prefixed clip immediately, with no fade.
	/// </summary>
	private void stop(string animationName) {
		animation.Stop(animationNamePrefix + "_" + animationName);
	}
	
	/// <summary>
	/// The flag makes repeated per-step calls cheap and stops duplicate adds. It covers bow,
	/// spells, emotes and the numbered slash and punch clips. Block and unblock are masked in
	/// Start; dances are not masked.
	/// </summary>
	private void addUpperBodyMixing() {
		if(!addedUpperBodyMixingTransform) {
			if(animation[animationNamePrefix + "_bow_shoot"] != null) {
				animation[animationNamePrefix + "_bow_shoot"].AddMixingTransform(upperBody.transform, true);
				animation[animationNamePrefix + "_bow_shoot"].AddMixingTransform(root.transform, false);
			}
			
			if(animation[animationNamePrefix + "_cast_spell"] != null) {
				animation[animationNamePrefix + "_cast_spell"].AddMixingTransform(upperBody.transform, true);
				animation[animationNamePrefix + "_cast_spell"].AddMixingTransform(root.transform, false);
			}
			if(animation[animationNamePrefix + "_cast_heal"] != null) {
				animation[animationNamePrefix + "_cast_heal"].AddMixingTransform(upperBody.transform, true);
				animation[animationNamePrefix + "_cast_heal"].AddMixingTransform(root.transform, false);
			}
			if(animation[animationNamePrefix + "_cast_summon"] != null) {
				animation[animationNamePrefix + "_cast_summon"].AddMixingTransform(upperBody.transform, true);
				animation[animationNamePrefix + "_cast_summon"].AddMixingTransform(root.transform, false);
			}
		
			if(animation[animationNamePrefix + "_screaming"] != null) {
				animation[animationNamePrefix + "_screaming"].AddMixingTransform(upperBody.transform, true);
				animation[animationNamePrefix + "_screaming"].AddMixingTransform(root.transform, false);
			}
			if(animation[animationNamePrefix + "_fall"] != null) {
				animation[animationNamePrefix + "_fall"].AddMixingTransform(upperBody.transform, true);
				animation[animationNamePrefix + "_fall"].AddMixingTransform(root.transform, false);
			}
			if(animation[animationNamePrefix + "_summon"] != null) {
				animation[animationNamePrefix + "_summon"].AddMixingTransform(upperBody.transform, true);
				animation[animationNamePrefix + "_summon"].AddMixingTransform(root.transform, false);
			}
		
			if(animation[animationNamePrefix + "_yawn"] != null) {
				animation[animationNamePrefix + "_yawn"].AddMixingTransform(upperBody.transform, true);
				animation[animationNamePrefix + "_yawn"].AddMixingTransform(root.transform, false);
			}
			if(animation[animationNamePrefix + "_cry1"] != null) {
				animation[animationNamePrefix + "_cry1"].AddMixingTransform(upperBody.transform, true);
				animation[animationNamePrefix + "_cry1"].AddMixingTransform(root.transform, false);
			}
			if(animation[animationNamePrefix + "_cry2"] != null) {
				animation[animationNamePrefix + "_cry2"].AddMixingTransform(upperBody.transform, true);
				animation[animationNamePrefix + "_cry2"].AddMixingTransform(root.transform, false);
			}
			
			for(int i = 1; animation[animationNamePrefix + "_slash" + i] != null; i++) {
				animation[animationNamePrefix + "_slash" + i].AddMixingTransform(upperBody.transform, true);
				animation[animationNamePrefix + "_slash" + i].AddMixingTransform(root.transform, false);
			}
			for(int i = 1; animation[animationNamePrefix + "_punch" + i] != null; i++) {
				animation[animationNamePrefix + "_punch" + i].AddMixingTransform(upperBody.transform, true);
				animation[animationNamePrefix + "_punch" + i].AddMixingTransform(root.transform, false);
			}
		
			// Mix queued state as well
			if(currentUpperBodyAnimationState != null) {
				currentUpperBodyAnimationState.AddMixingTransform(upperBody.transform, true);
				currentUpperBodyAnimationState.AddMixingTransform(root.transform, false);
			}
		
			addedUpperBodyMixingTransform = true;
		}
	}
	
	/// <summary>
	/// Returns the listed clips to full-body animation, as used by attacks made while standing.
	/// </summary>
	private void removeUpperBodyMixing() {
		if(addedUpperBodyMixingTransform) {
			// Clear root mix on movement animations
			if(animation[animationNamePrefix + "_bow_shoot"] != null) {
				animation[animationNamePrefix + "_bow_shoot"].RemoveMixingTransform(upperBody.transform);
				animation[animationNamePrefix + "_bow_shoot"].RemoveMixingTransform(root.transform);
			}
			
			if(animation[animationNamePrefix + "_cast_spell"] != null) {
				animation[animationNamePrefix + "_cast_spell"].RemoveMixingTransform(upperBody.transform);
				animation[animationNamePrefix + "_cast_spell"].RemoveMixingTransform(root.transform);
			}
			if(animation[animationNamePrefix + "_cast_heal"] != null) {
				animation[animationNamePrefix + "_cast_heal"].RemoveMixingTransform(upperBody.transform);
				animation[animationNamePrefix + "_cast_heal"].RemoveMixingTransform(root.transform);
			}
			if(animation[animationNamePrefix + "_cast_summon"] != null) {
				animation[animationNamePrefix + "_cast_summon"].RemoveMixingTransform(upperBody.transform);
				animation[animationNamePrefix + "_cast_summon"].RemoveMixingTransform(root.transform);
			}
		
			if(animation[animationNamePrefix + "_screaming"] != null) {
				animation[animationNamePrefix + "_screaming"].RemoveMixingTransform(upperBody.transform);
				animation[animationNamePrefix + "_screaming"].RemoveMixingTransform(root.transform);
			}
			if(animation[animationNamePrefix + "_fall"] != null) {
				animation[animationNamePrefix + "_fall"].RemoveMixingTransform(upperBody.transform);
				animation[animationNamePrefix + "_fall"].RemoveMixingTransform(root.transform);
			}
			if(animation[animationNamePrefix + "_summon"] != null) {
				animation[animationNamePrefix + "_summon"].RemoveMixingTransform(upperBody.transform);
				animation[animationNamePrefix + "_summon"].RemoveMixingTransform(root.transform);
			}
		
			if(animation[animationNamePrefix + "_cry1"] != null) {
				animation[animationNamePrefix + "_cry1"].RemoveMixingTransform(upperBody.transform);
				animation[animationNamePrefix + "_cry1"].RemoveMixingTransform(root.transform);
			}
			if(animation[animationNamePrefix + "_cry2"] != null) {
				animation[animationNamePrefix + "_cry2"].RemoveMixingTransform(upperBody.transform);
				animation[animationNamePrefix + "_cry2"].RemoveMixingTransform(root.transform);
			}
			if(animation[animationNamePrefix + "_yawn"] != null) {
				animation[animationNamePrefix + "_yawn"].RemoveMixingTransform(upperBody.transform);
				animation[animationNamePrefix + "_yawn"].RemoveMixingTransform(root.transform);
			}
			
			for(int i = 1; animation[animationNamePrefix + "_slash" + i] != null; i++) {
				animation[animationNamePrefix + "_slash" + i].RemoveMixingTransform(upperBody.transform);
				animation[animationNamePrefix + "_slash" + i].RemoveMixingTransform(root.transform);
			}
			for(int i = 1; animation[animationNamePrefix + "_punch" + i] != null; i++) {
				animation[animationNamePrefix + "_punch" + i].RemoveMixingTransform(upperBody.transform);
				animation[animationNamePrefix + "_punch" + i].RemoveMixingTransform(root.transform);
			}
		
			addedUpperBodyMixingTransform = false;
		}
	}
	
	/// <summary>
	/// Sets every numbered slash and punch clip to the current sword's attackSpeed. With no sword,
	/// both loops stop at once and speeds stay as they were. A queued state already playing keeps
	/// its copied speed, so the change applies from the next queued attack.
	/// </summary>
	public void refreshAttackSpeed() {
		for(int i = 1; animation[animationNamePrefix + "_slash" + i] != null && combat.sword != null; i++) {
			animation[animationNamePrefix + "_slash" + i].speed = combat.sword.GetComponent<Sword>().attackSpeed;
		}
		for(int i = 1; animation[animationNamePrefix + "_punch" + i] != null && combat.sword != null; i++) {
			animation[animationNamePrefix + "_punch" + i].speed = combat.sword.GetComponent<Sword>().attackSpeed;
		}
	}
	
	public void parry() {
	}
	
	public void blocked() {
		play("blocked");
	}
	
	public void hit() {
		// Random.Range with floats includes both ends; a roll of 0.5 or more picks front_hit_2,
		// otherwise front_hit.
		play("front_hit" + (Random.Range(0.0f, 1.0f) >= 0.5f ? "_2" : string.Empty));
	}
	
	// Attack
	public void attack() {
		// Each sword attack plays the attack clip name plus the index, such as "slash" + 2 giving
		// prefix_slash2. A new chain starts when at least 1.0 s (sword object named
		// "player_sword") or 1.5 s (any other) has passed since the chain's start. A reset then
		// returns the index to the lower bound only if sword.resetAnimationIndex is set.
		if(combat.sword != null) {
			Sword sword = combat.sword.GetComponent<Sword>();
			float time = Time.time;
			
			float timeDiff = sword.gameObject.name == "player_sword" ? 1.0f : 1.5f;
			if(time - lastAttackedTime >= timeDiff) {
				if(sword.resetAnimationIndex) {
					currentAttackIndex = sword.attackAnimationLower;
				}
				// Set only when a new chain opens, so the window runs from the chain's first
				// attack, not from the latest one.
				lastAttackedTime = time;
			}
			
			// The very first attack starts at the lower bound even if no chain reset happened.
			if(currentAttackIndex == -1) {
				currentAttackIndex = sword.attackAnimationLower;
			}
			
			play(sword.attackAnimationName + currentAttackIndex, true);
			
			// Advance and wrap after playing; for example, lower 1 and upper 3 give 1, 2, 3, 1 on
			// successive attacks within a chain.
			currentAttackIndex++;
			
			if(currentAttackIndex > sword.attackAnimationUpper) {
				currentAttackIndex = sword.attackAnimationLower;
			}
		}

		// The sword, bow and staff checks are independent, so each equipped one queues its own
		// clip. currentUpperBodyAnimationState ends as the last one queued.
		if(combat.bow != null) {
			play("bow_shoot", true);
			
			if(invincibleBow) {
				behaviour.invincible = true;
				// Invoke calls removeInvincibility by its method name after the clip length in
				// seconds, so renaming that method requires changing this string.
				Invoke("removeInvincibility", animation[animationNamePrefix + "_bow_shoot"].length);
			}
		}
		
		if(combat.staff != null) {
			// An empty spell name plays no staff clip.
			if(combat.currentSpellName.Length > 0) {
				play(combat.currentSpellName, true);
			}
		}
		
		// Runs after the clips are queued. It clears the mask so a standing attack animates the
		// full body, then re-adds it, including the new queued state, only in the moving-attack
		// state.
		removeUpperBodyMixing();
		
		if(combat.isMovingAttackState) {
			addUpperBodyMixing();
		}
	}
	
	/// <summary>
	/// Called by name through Invoke after a bow shot when invincibleBow is set.
	/// </summary>
	private void removeInvincibility() {
		behaviour.invincible = false;
	}
	
	// Block
	public void block() {
		play("block");
	}
	
	public void unblock() {
		play("unblock");
	}
	
	// Jump
	public void jump() {
		play("jump");
	}
	
	/// <summary>
	/// Uses the equipped sword's idle clip name, or idle_unarmed without a sword.
	/// </summary>
	public void idle() {
		if(combat.sword != null) 
			play(combat.sword.GetComponent<Sword>().idleAnimationName);
		else 
			play("idle_unarmed");
	}
	
	/// <summary>
	/// Uses the sword's forward run clip; without a sword, either branch plays run_forward_unarmed.
	/// </summary>
	public void runForward() {
		if(combat.sword != null) 
			play(combat.sword.GetComponent<Sword>().runForwardAnimationName);
		else if(combat.shield != null)
			play("run_forward_unarmed");
		else
			play("run_forward_unarmed");
	}
	
	/// <summary>
	/// Uses the sword's backward run clip; FixedUpdate also plays this as the turning animation.
	/// </summary>
	public void runBackward() {
		if(combat.sword != null) 
			play(combat.sword.GetComponent<Sword>().runBackwardAnimationName);
		else if(combat.shield != null)
			play("run_backward_unarmed");
		else
			play("run_backward_unarmed");
	}
		
	/// <summary>
	/// There is no sideways clip; strafing reuses the forward run clip.
	/// </summary>
	public void strafeLeft() {
		if(combat.sword != null) 
			play(combat.sword.GetComponent<Sword>().runForwardAnimationName);
		else if(combat.shield != null)
			play("run_forward_unarmed");
		else
			play("run_forward_unarmed");
	}
	
	/// <summary>
	/// Same clips as strafeLeft; direction comes only from the movement controller.
	/// </summary>
	public void strafeRight() {
		if(combat.sword != null) 
			play(combat.sword.GetComponent<Sword>().runForwardAnimationName);
		else if(combat.shield != null)
			play("run_forward_unarmed");
		else
			play("run_forward_unarmed");
	}
	
	public void sneakForward() {
		play("sneak_forward");
	}
	
	public void sneakBackward() {
		play("sneak_backward");
	}
	
	/// <summary>
	/// Sideways sneaking reuses sneak_forward.
	/// </summary>
	public void sneakLeft() {
		play("sneak_forward");
	}
	
	public void sneakRight() {
		play("sneak_forward");
	}
	
	public void sprintForward() {
		play("sprint_forward");
	}
	
	public void sprintBackward() {
		play("sprint_backward");
	}
	
	/// <summary>
	/// Sideways sprinting reuses sprint_forward and its runForwardSpeed-scaled speed.
	/// </summary>
	public void sprintLeft() {
		play("sprint_forward");
	}
	
	public void sprintRight() {
		play("sprint_forward");
	}
	
	/// <summary>
	/// Plays the same clip as runBackward.
	/// </summary>
	public void turn() {
		if(combat.sword != null) 
			play(combat.sword.GetComponent<Sword>().runBackwardAnimationName);
		else if(combat.shield != null)
			play("run_backward_unarmed");
		else
			play("run_backward_unarmed");
	}
}
