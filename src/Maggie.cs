/*
 * Drives the trigger zone around Maggie and its dialogue and betrayal sequence. Entering the
 * trigger posts an interact prompt on desktop, or interacts right away on mobile, and points the
 * entering Mob's interactor here. interact steps through a loop of voiced lines. steal counts
 * attempts, and once every steal warning has been used, the next attempt freezes the avatar and
 * Maggie, moves the chase camera, and starts the maggieBetrayal coroutine. The betrayal flag then
 * shuts off prompts, chat and further steals. interact and steal share chatCooldown, so a call to
 * either blocks both for 1 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using UnityEngine;

public class Maggie : Interactor
{
	public GameObject maggie;
	public Mob maggieMob;
	private bool cooldown;
	private bool chatCooldown;
	public GameObject chaseCamera;
	private int chatIndex;
	private int stealAttempt;
	/// <summary>
	/// Keys 0–9 match the voice branches in interact; an index with no key would throw on lookup,
	/// so MAGGIE_LOOP must not have more than ten entries.
	/// </summary>
	private Dictionary<int, String> chatIndexAnimation = new Dictionary<int, String>();
	public bool betrayal;
	/// <summary>
	/// Holds the most recently posted prompt; Update and both trigger handlers fade it.
	/// </summary>
	private DisplayObjectContainer interactMessage = new DisplayObjectContainer ();
	public Sound maggieInteractSound;

	void Start ()
	{
		chatIndexAnimation.Add (0, "lookback");
		chatIndexAnimation.Add (1, "gesture");
		chatIndexAnimation.Add (2, "lookback");
		chatIndexAnimation.Add (3, "dismiss");
		chatIndexAnimation.Add (4, "gesture");
		chatIndexAnimation.Add (5, "dismiss");
		chatIndexAnimation.Add (6, "lookback");
		chatIndexAnimation.Add (7, "point_forwards");
		chatIndexAnimation.Add (8, "lookback");
		chatIndexAnimation.Add (9, "point_forwards");
		
		maggieMob = maggie.GetComponent<Mob>();
		chaseCamera = GameObject.Find ("Chase Camera");
	}
	
	void Update() {
		// Setting alpha to 0.99 makes the opacity test fail on later frames, so the fade tween
		// starts only once after Maggie dies.
		if (maggieMob.hp <= 0) {
			
			
			if (interactMessage != null && interactMessage.alpha >= 1f) {
				interactMessage.alpha = 0.99f;
				Tween.to(interactMessage, 0.5f, "alpha", 0.0f, "delay", 0f);
			}
			 
		}
	}

	void OnTriggerEnter (Collider other)
	{
		// On mobile, contact itself is the interaction, and the return skips the prompt and the
		// interactor assignment.
		if (other.tag == "Player" && _TinyKeepMain.isMobile()) {
			interact();
			return;
		}
			
		// The 1 s cooldown keeps repeated trigger entries from stacking prompts.
		if (other.tag == "Player" && !cooldown && maggieMob.hp > 0 && !betrayal) {
			cooldown = true;
			Invoke ("releaseCooldown", 1);
			interactMessage = MessageScreen.post ("(E)"+Strings.MAGGIE_INTERACT, 0.5f, 0f, 0, true, 200, true);
		}
			
		if (other.tag == "Player" || other.tag == "Mob") {
			// Assumes the collider is a child of the object that carries the Mob.
			other.transform.parent.gameObject.GetComponent<Mob> ().interactor = this;
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (_TinyKeepMain.isMobile()) {
			return;
		}
		
		// Clears the interactor, so pressing interact after leaving no longer reaches Maggie.
		if (other.tag == "Player" || other.tag == "Mob") {
			other.transform.parent.gameObject.GetComponent<Mob> ().interactor = null;
			Tween.to(interactMessage, 0.5f, "alpha", 0.0f, "delay", 0f);
		}
	}
	
	public override void interact ()
	{
		base.interact ();
		
		if (!chatCooldown && maggieMob.hp > 0 && !betrayal) {
			chatCooldown = true;
			Invoke ("releaseChatCooldown", 1f);
			
			Tween.to(interactMessage, 0.5f, "alpha", 0.0f, "delay", 0f);
			
			// Only branch 0 checks for null; branches 1–9 assume an earlier call already stored a
			// sound here.
			if (chatIndex == 0) {
				if (maggieInteractSound != null) {
					maggieInteractSound.gameObject.audio.Stop();
				}
				maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_reunion_imsoglad", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
			} else if (chatIndex == 1) {
				maggieInteractSound.gameObject.audio.Stop();
				maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_reunion_thedoorleads", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
			} else if (chatIndex == 2) {
				maggieInteractSound.gameObject.audio.Stop();
				maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_reunion_ithinkim", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
			} else if (chatIndex == 3) {
				maggieInteractSound.gameObject.audio.Stop();
				maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_reunion_youhavetogon", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
			} else if (chatIndex == 4) {
				maggieInteractSound.gameObject.audio.Stop();
				maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_reunion_tellthem", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
			} else if (chatIndex == 5) {
				maggieInteractSound.gameObject.audio.Stop();
				maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_reunion_ivegottofind", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
			} else if (chatIndex == 6) {
				maggieInteractSound.gameObject.audio.Stop();
				maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_reunion_theressomethingback", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
			} else if (chatIndex == 7) {
				maggieInteractSound.gameObject.audio.Stop();
				maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_reunion_idontunderstand", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
			} else if (chatIndex == 8) {
				maggieInteractSound.gameObject.audio.Stop();
				maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_reunion_theremustbe", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
			} else if (chatIndex == 9) {
				maggieInteractSound.gameObject.audio.Stop();
				maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_reunion_maybeifi", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
			}
			
			// Text, animation and voice all come from the same chatIndex, which then wraps modulo
			// the list size: with 10 lines, index 9 returns to 0.
			MessageScreen.post( Strings.MAGGIE_LOOP[chatIndex], 1f, 2f, 0, false );
			maggie.GetComponent<MobBehaviourController> ().taunt (chatIndexAnimation [chatIndex]);	
			chatIndex = (chatIndex + 1) % Strings.MAGGIE_LOOP.Count;
		}
	}

	public void steal ()
	{
		// Calls that arrive during chatCooldown, after betrayal or after Maggie dies are ignored
		// without counting an attempt.
		if (!chatCooldown && !betrayal && maggieMob.hp > 0) {
			Shake.smaller();
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_furniture_metal", 1, 11, gameObject.transform.position, "default", 0, true, -1f, -1f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true, false);
			
			chatCooldown = true;
			Invoke ("releaseChatCooldown", 1f);
			
			// With three steal lines, attempts 1–3 warn and the fourth triggers the betrayal.
			if(stealAttempt >= Strings.MAGGIE_STEAL.Count) {
				Shake.doMatrix(false);		
				SoundPlayer.AutomateLowpass(1f, 0f);
				SoundPlayer.AutomateVolume(0f, 2f, "door_music");
				// Setting betrayal blocks later prompts, chat and steals.
				betrayal = true;
				GameObject.Find("escape_opener").GetComponent<DoorOpener>().shutDoor();
				// Requires objects named "escape_opener" and "avatar" in the scene.
				GameObject avatar=GameObject.Find("avatar");
				
				avatar.GetComponent<Mob>().frozen=true;
				avatar.GetComponent<MobMovementController>().verticalSpeed=0;
				avatar.GetComponent<MobMovementController>().horizontalSpeed=0;
				avatar.GetComponent<MobAnimationController>().idle();
				
				maggie.GetComponent<MobBehaviourController>().engine.frozen=true;

				maggie.GetComponent<MobBehaviourController>().engine.gameInput.paused=true;
				maggie.GetComponent<MobBehaviourController>().engine.dead=true;
				
				// Turns Maggie to face the avatar before her input and engine are halted.
				maggie.GetComponent<MobMovementController>().targetRotation = Quaternion.LookRotation(avatar.transform.position - maggie.transform.position);
				
				// Detaching SmoothFollow lets the iTween moves below control the camera without
				// being overridden.
				chaseCamera.GetComponent<SmoothFollow>().target=null;
				
				// Looks from the avatar's eye height, 1 unit up, toward Maggie's chest, 0.7 units
				// up.
				Quaternion rotation=Quaternion.LookRotation(maggie.transform.position + Vector3.up * 0.7f - (avatar.transform.position + Vector3.up));
				
				// Both tweens wait 1 s and then run for 3 s, so the camera settles 4 s after the
				// theft.
				iTween.RotateTo(chaseCamera, iTween.Hash("rotation", new Vector3(rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z), "time", 3f, "delay", 1f, "easetype", "easeInOutCubic"));
				iTween.MoveTo(chaseCamera, iTween.Hash("position", avatar.transform.position + Vector3.up, "time", 3f, "delay", 1f, "easeType", "easeInOutCubic"));

				CR.getInstance().startCoroutine(new CR.CoroutineMethod(maggieBetrayal), 1);
			} else {
				// Voice clips exist only for attempts 0–2; any later attempt before the betrayal
				// shows only text.
				if (stealAttempt == 0) {
					if (maggieInteractSound != null) {
						maggieInteractSound.gameObject.audio.Stop();
					}
				
					maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_touchsword_heyleavethatalone", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
				} else if (stealAttempt == 1) {
					if (maggieInteractSound != null) {
						maggieInteractSound.gameObject.audio.Stop();
					}
				
					maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_touchsword_donttouchthat", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
				} else if (stealAttempt == 2) {
					if (maggieInteractSound != null) {
						maggieInteractSound.gameObject.audio.Stop();
					}
				
					maggieInteractSound = SoundPlayer.Play3DSound("Voice/dia_touchsword_imwarningyou", 1, 1, gameObject.transform.position, "maggie_voice", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
				}
				
				
				MessageScreen.post (Strings.MAGGIE_STEAL [stealAttempt], 1f, 2f, 0, false);
				maggie.GetComponent<MobBehaviourController> ().taunt ("lookback");
				stealAttempt++;
			}
		}
	}
	
	IEnumerator maggieBetrayal ()
	{
		_Steam.setSimpleAchievement("ACH_WRATH");
		(maggie.GetComponent<MobBehaviourController>().engine.level as Maggie1Level).betrayal = true;
		// Maggie's engine level must be a Maggie1Level, or the cast above yields null and throws.
		maggie.GetComponent<MobBehaviourController>().engine.level.winIndex = 5;
		
		maggie.GetComponent<MobBehaviourController> ().taunt ("pointing");
		
		// The waits add up to 19.9 s: the portal opens 18.5 s in and the avatar is released 1.4 s
		// later.
		yield return new WaitForSeconds(3f);
		
		if (maggieInteractSound != null) {
			maggieInteractSound.gameObject.audio.Stop();
		}
		
		SoundPlayer.Play3DSound("Voice/dia_ontakingthesword_whywouldyou", 1, 1, gameObject.transform.position, "maggie_voice_2", 0, true, 0f, 0f, 0f, -1f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, -1f, 0f, false, false, true, true, true, true,false);
		
		// MAGGIE_BETRAYAL must hold at least six lines.
		MessageScreen.post( Strings.MAGGIE_BETRAYAL[0], 1f, 2f, 0, false);
		yield return new WaitForSeconds(2f);
		
		maggie.GetComponent<MobBehaviourController> ().taunt ("yelling");
		
		MessageScreen.post( Strings.MAGGIE_BETRAYAL[1], 1f, 2f, 0, false);
		yield return new WaitForSeconds(3.5f);
		
		MessageScreen.post( Strings.MAGGIE_BETRAYAL[2], 1f, 2f, 0, false);
		yield return new WaitForSeconds(3f);
		
		maggie.GetComponent<MobBehaviourController> ().taunt ("pointing");
		
		MessageScreen.post( Strings.MAGGIE_BETRAYAL[3], 1f, 2f, 0, false);
		yield return new WaitForSeconds(3f);
		
		maggie.GetComponent<MobBehaviourController> ().taunt ("yelling");
		
		MessageScreen.post( Strings.MAGGIE_BETRAYAL[4], 1f, 2f, 0, false);
		yield return new WaitForSeconds(2f);
		
		MessageScreen.post( Strings.MAGGIE_BETRAYAL[5], 1f, 2f, 0, false);
		yield return new WaitForSeconds(1.5f);

		maggie.GetComponent<MobBehaviourController> ().taunt ("cast_spell");
		yield return new WaitForSeconds(0.5f);
		maggie.GetComponent<MobBehaviourController> ().openBetrayalPortal ();
		
		yield return new WaitForSeconds(0.7f);
		
		maggie.GetComponent<MobBehaviourController> ().taunt ("yelling");
		yield return new WaitForSeconds(0.7f);
		GameObject avatar = GameObject.Find ("avatar");
		avatar.GetComponent<Avatar>().appearance.gotMaggieSword = true;
		// Only the avatar is unfrozen; Maggie's engine flags set in steal stay as they are.
		avatar.GetComponent<Mob>().frozen=false;
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it means updating the strings passed to Invoke.
	/// </summary>
	private void releaseCooldown ()
	{
		cooldown = false;
	}

	private void releaseChatCooldown ()
	{
		chatCooldown = false;
	}
}
