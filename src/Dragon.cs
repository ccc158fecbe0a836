/*
 * Runs a companion dragon that follows the avatar, picks mobs to hunt and shoots projectiles at
 * them. Each Update replays the flapping sound whenever the idle clip wraps, turns the dragon
 * toward the avatar or the current hostile, eases its position toward a point beside the avatar,
 * and fires once the dragon is low and facing its target. Two flags, hostileCooldown and
 * shootCooldown, are set here and cleared later by Invoke timers, and they decide when a new scan
 * or a shot may happen. Start must run first, because it wires up colliders and starts the chatter
 * loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
	
public class Dragon : MonoBehaviour
{
	public GameObject avatar;
	public Vector3 targetOffset = Vector3.zero;
	public Vector3 targetPosition;
	public float rotateLerp = 5f;
	public bool attackMaggie = true;
	/// <summary>
	/// Starting at float.MaxValue makes the wrap test in the first Update pass, so the flapping
	/// sound starts on that frame too.
	/// </summary>
	private float lastAnimationTime = float.MaxValue;
	
	/// <summary>
	/// While true, the mob scan is skipped and the chosen hostile is kept; it is set for 3 s when a
	/// target is picked.
	/// </summary>
	private bool hostileCooldown;
	private GameObject hostile;
	private Collider ceilingCollider;
	private Collider gameObjectCollider;

	/// <summary>
	/// Blocks firing while true; it is set for 2 s on a new target and for 5 s after each shot.
	/// </summary>
	private bool shootCooldown;
	public GameObject dragonballHolder;

	void Start ()
	{
		// Find requires objects named exactly "Ceiling Collider" and a child "collider"; ignoring
		// their contact lets the dragon pass through the ceiling.
		ceilingCollider = GameObject.Find ("Ceiling Collider").collider;
		
		gameObjectCollider = transform.Find ("collider").gameObject.collider;
		
		Physics.IgnoreCollision(ceilingCollider, gameObjectCollider);
		
		// Layer 1 lets the bite play over the idle clip without stopping it.
		gameObject.animation["dragon_bite"].layer = 1;
		
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_dragon_fapping_loop", 1, 1, gameObject.transform.position, "dragon", 0, true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
		
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(chatterLoop));
	}
	
	IEnumerator chatterLoop()
	{
		// Unity's overloaded null check turns false once this component is destroyed, which ends
		// the loop.
		while (this != null) {
			yield return new WaitForSeconds(UnityEngine.Random.Range (8f, 12f));
		
			SoundPlayer.Play3DSound("NewGame/Enemy/mob_dragon_chatter", 1, 12, gameObject.transform.position, "dragon", 0, true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
		}
	}

	void Update ()
	{
		// Detects a new idle cycle: with a 2 s clip, going from 1.95 to 0.03 makes the current
		// time smaller than the last, so the flap sound plays.
		float currentAnimationTime = (animation["dragon_idle"].time % animation["dragon_idle"].length);
		if(currentAnimationTime<lastAnimationTime) {
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_dragon_fapping_loop", 1, 1, gameObject.transform.position, "dragon", 0, true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
		}
		lastAnimationTime = currentAnimationTime;
		
		//Dragon follows the avatar
		if (avatar != null) {
			// Aims at a point 1 unit up and 0.5 to the avatar's right, not at its feet.
			Quaternion rotation = Quaternion.LookRotation (avatar.transform.position + Vector3.up + avatar.transform.right * 0.5f - gameObject.transform.position);
			
			// Mathf.Min caps the pitch Euler component at 15 degrees.
			rotation = Quaternion.Euler (Mathf.Min (rotation.eulerAngles.x, 15f), rotation.eulerAngles.y, rotation.eulerAngles.z);
			
			if (!hostileCooldown) {
				// Cleared before scanning, so if no mob qualifies the dragon turns back toward the
				// avatar.
				hostile = null;
				
				Collider[] colliders = Physics.OverlapSphere (gameObject.transform.position, 10f, LayerMaskHelper.OnlyIncluding(new int[] {Layers.MOB}));

				//Find mobs to hunt, except for an apparently live avatar!
				foreach (Collider collider in colliders) {
					// Skips the avatar, any name containing "prisoner", and colliders without a
					// rigidbody.
					if (collider.attachedRigidbody != null && collider.attachedRigidbody.gameObject.name != "avatar" && !collider.attachedRigidbody.gameObject.name.Contains ("prisoner")) {
						// Same as attackMaggie || !name.Contains("maggie").
						if ((!attackMaggie && !collider.attachedRigidbody.gameObject.name.Contains ("maggie")) || attackMaggie) {
							// The target counts only if no wall or floor lies between the dragon
							// and a point 1 unit above the mob; the first such mob wins, because
							// of the break.
							if (!Physics.Linecast (gameObject.transform.position, collider.transform.position + Vector3.up,
				                       	LayerMaskHelper.OnlyIncluding (new int[] {Layers.Wall, Layers.Floor}))) {

								hostileCooldown = true;
								hostile = collider.attachedRigidbody.gameObject;
								// Invoke calls by method name, so renaming either release method
								// silently stops the cooldown from clearing.
								Invoke ("releaseHostileCooldown", 3f);
								
								//Faciliates a fireball just after the player recognizes a new hostile.
								if (!shootCooldown) {
									// Sets a 2 s delay before the first shot at a newly seen
									// hostile, unless a cooldown is already running.
									shootCooldown = true;
									Invoke("releaseShootCooldown", 2f);								
								}
								
								break;
							}
						} 
					}
				}
			}
			
			//Track hostiles
			if (hostile != null) {
				rotation = Quaternion.LookRotation (hostile.transform.position - gameObject.transform.position);
				
				rotation = Quaternion.Euler (Mathf.Min (rotation.eulerAngles.x, 15f), rotation.eulerAngles.y, rotation.eulerAngles.z);
			}
			
			gameObject.transform.rotation = Quaternion.Slerp (gameObject.transform.rotation, rotation, Time.deltaTime * rotateLerp);
			
			float lerpSpeed = 1f;
							
			//determine if avatar is in the air
			if (!Physics.Linecast (gameObject.transform.position, avatar.transform.position + Vector3.up,
			                       LayerMaskHelper.OnlyIncluding (new int[] {Layers.Wall}))) {
				// targetPosition is updated only while no wall blocks the view; otherwise the
				// dragon hovers 3.5 units above the last seen position.
				targetPosition = avatar.transform.position;
				targetOffset = avatar.transform.forward * -1 + Vector3.up + avatar.transform.right * 0.5f;	
				
				//slow down a bit when close if closer than some height so the dragon doesn't pop out near the ground.
				if (gameObject.transform.position.y > 2f) {
					lerpSpeed = 0.5f;
				}
			} else {	
				targetOffset = new Vector3 (0, 3.5f, 0);
				lerpSpeed = 1f;
			}
			
			// The step is a fraction of the remaining gap: at 60 fps with lerpSpeed 1, about 1.7%
			// per frame.
			gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, targetPosition + targetOffset, Time.deltaTime * lerpSpeed);
			
			//Fires a fireball if the dragon is close enough to the ground and a hostile is already oriented.
			if (!shootCooldown && hostileCooldown && hostile != null && hostile.GetComponent<Mob>().hp > 0) {
				if (gameObject.transform.position.y < 1.5f) {
					// The shot is skipped if anything on the PLAYER layer lies in the line of
					// fire.
					if (!Physics.Linecast(gameObject.transform.position, hostile.transform.position + Vector3.up*0.5f, 
						LayerMaskHelper.OnlyIncluding(new int[] {Layers.PLAYER}))) {
						
						Vector3 direction = (hostile.transform.position - gameObject.transform.position).normalized;
						
						// Compares only the horizontal direction: forward (0,1) against (0.6,0.8)
						// gives about 36.9 degrees and fires, while (0.7,0.7) gives 45 and does
						// not.
						float angle = Vector2.Angle(new Vector2(gameObject.transform.forward.x, gameObject.transform.forward.z), new Vector2(direction.x, direction.z));
						
												
						if (angle <= 37.5f) {
							SoundPlayer.Play3DSound("NewGame/SFX/sfx_dragon_fireball", 1, 1, gameObject.transform.position, "dragonball", 0, true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
							
							gameObject.animation.Play ("dragon_bite");
	
							shootCooldown = true;
							Invoke("releaseShootCooldown", 5f);
								
							GameObject dragonball = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/dragonball");

							// Parenting to the holder at the local origin copies its pose; moving
							// the ball to the container afterwards keeps that world pose.
							dragonball.transform.parent = dragonballHolder.transform;
							dragonball.transform.localPosition = new Vector3(0, 0, 0);
							dragonball.transform.localRotation = Quaternion.Euler(new Vector3(0, 0,0));
														
							dragonball.transform.parent = GameObject.Find("Dynamic Dungeon Container").transform;
						
							
							dragonball.rigidbody.isKinematic = false;
							
							// Stops the projectile from hitting the avatar's body and head
							// colliders.
							Physics.IgnoreCollision(dragonball.collider, avatar.GetComponent<MobRagdollController>().mobCollider.collider);
							Physics.IgnoreCollision(dragonball.collider, avatar.GetComponent<MobRagdollController>().head.collider);
							
							Arrow arrow = dragonball.GetComponent<Arrow>();
	
							arrow.released = true;
							
							arrow.owner = this.gameObject;
	
							Shake.small();
	
							float multiplier = 0;
							
							// multiplier is 0, so the ball flies at speed 5 straight at the
							// hostile's origin.
							dragonball.rigidbody.velocity = (hostile.transform.position + new Vector3(0, multiplier, 0) - dragonball.transform.position).normalized * 5f;
						}
					}
				}
			}
		}
	}
	
	void releaseHostileCooldown ()
	{
		hostileCooldown = false;
	}
	
	void releaseShootCooldown () {
		shootCooldown = false;
	}
}
