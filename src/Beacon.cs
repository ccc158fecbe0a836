/*
 * Runs a beacon. A Player who comes near gets an examine prompt, or on mobile an immediate
 * interaction. Interacting while holding the lost manuscript lights the beacon and raises its top
 * over seven seconds. lift, called from a separate trigger, freezes the avatar, parents it to the
 * top and lowers it. It then sets the level's win index and shop flag and spawns an exit trigger
 * at the avatar. Two timers cleared through Invoke limit repeats: a one second prompt cooldown and
 * a two second interact cooldown.
 */
using UnityEngine;
using System.Collections;
using pumpkin.text;
using pumpkin.display;
using pumpkin.events;

public class Beacon : Interactor {
	
	bool cooldown = false;
	bool activated = false;
	public LightFader fader;
	public LensFlare flare;
	public GameObject top;
	/// <summary>
	/// Holds the last posted prompt, so it can be faded out on exit or on activation.
	/// </summary>
	private DisplayObjectContainer interactMessage = new DisplayObjectContainer();

	public void lift() {
		GameObject avatar = GameObject.Find("avatar");
		avatar.GetComponent<Mob>().frozen = true;
		avatar.rigidbody.isKinematic = true;
		
		// Parenting to top makes the avatar ride the top's iTween movement in liftDown.
		avatar.transform.parent = top.transform;
		
		avatar.GetComponent<MobMovementController>().verticalSpeed = 0;
		avatar.GetComponent<MobMovementController>().horizontalSpeed = 0;
		avatar.GetComponent<MobAnimationController>().idle();
		avatar.GetComponent<MobBehaviourController>().engine.frozen = true;
		avatar.GetComponent<MobBehaviourController>().engine.gameInput.paused = true;
		avatar.GetComponent<MobBehaviourController>().engine.dead = true;
		
		
		CR.getInstance().startCoroutine(liftDown);
	}
	
	IEnumerator liftDown() {
		iTween.MoveTo(top, iTween.Hash("time", 5f, "z", -0.3092024f, "isLocal", true, "easetype", "linear"));
		Shake.smaller();	
		CR.getInstance().startCoroutine(Shake.bumpy3);
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_beacon_stonemove", 1, 1, gameObject.transform.position, "beacon", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
		// Waits for the 5 second move to finish before the lock sound and the level changes.
		yield return new WaitForSeconds(5);
		Shake.medium();
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_skull_lock", 1, 1, gameObject.transform.position, "beacon_lock", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
		
		GameObject avatar = GameObject.Find("avatar");
		avatar.GetComponent<MobBehaviourController>().engine.level.winIndex = 4;
		avatar.GetComponent<MobBehaviourController>().engine.level.shop = true;
		
		GameObject exit = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Mayan/Furniture/exit_trigger");
		exit.transform.position = avatar.transform.position;
		
		_Steam.setSimpleAchievement("ACH_LIFT");
	}
	
	void OnTriggerEnter(Collider other) {
		// On mobile a Player entering calls interact directly. Otherwise a Player gets the prompt,
		// and a Player or Mob registers this beacon as its interactor.
		if (other.tag == "Player" && _TinyKeepMain.isMobile()) {
			interact();
		} else {
			if (other.tag == "Player"  && !cooldown && !activated) {
			
				cooldown = true;
				Invoke("releaseCooldown", 1f);
				interactMessage = MessageScreen.post("(E)" + Strings.BEACON_EXAMINE, 0.5f, 0, 0, true, 200, false, 1);
			
			}
		
			if (other.tag == "Player" || other.tag == "Mob") {
				// The collider is expected on a child of the object that carries the Mob.
				other.transform.parent.gameObject.GetComponent<Mob>().interactor = this;
			}
		}
	}
	
	void Update() {
		if (activated) {
			// Brightness rises by 0.01 each frame and is clamped at 1.
			flare.brightness += 0.01f;
			if (flare.brightness > 1) {
				flare.brightness = 1;
			}
		}
	}
	
	void releaseCooldown() {
		cooldown = false;	
	}
	
	void releaseInteractCooldown() {
		interactCooldown = false;
	}

	bool interactCooldown = false;
	public override void interact() {
		base.interact();
		if (!interactCooldown) {
			interactCooldown = true;
			Invoke("releaseInteractCooldown", 2f);
			GameObject avatar = GameObject.Find("avatar");
			// Without the manuscript, a locked sound and a message play. With it, activation runs
			// once, because activated is never reset.
			if (avatar.GetComponent<MobBehaviourController>().lostManuscript) {
				if (!activated) {
					activated = true;
					MessageScreen.post(Strings.BUFF_USE[4], 1f, 2f, 0f, false, 0, true, 1);
					CR.getInstance().startCoroutine(activate);
				}
			} else {
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_magic_door_lock", 1, 1, transform.position, "default", 0, true, -1, 0, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
				MessageScreen.post(Strings.BUFF_USE[3], 1f, 2f, 0.5f, false, 0, false, 1);
			}
		}
	}
	
	/// <summary>
	/// Brightens the light, waits 2 seconds, then moves top over 5 seconds to its raised local z.
	/// </summary>
	IEnumerator activate() {
		Tween.to(interactMessage, 0.5f, "alpha", 0f, "delay", 0f);

		fader.targetIntensity = 8;
		
		SoundPlayer.Play2DSound("NewGame/SFX/sfx_beacon_magic_s", 1, 1, "beacon", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, false, false, true, true, true);
		
		yield return new WaitForSeconds(2);
		Shake.smaller();	
		CR.getInstance().startCoroutine(Shake.bumpy3);
		iTween.MoveTo(top, iTween.Hash("time", 5f, "z", 0.01363638f, "isLocal", true, "easetype", "linear"));
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_beacon_stonemove", 1, 1, gameObject.transform.position, "beacon", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
		yield return new WaitForSeconds(5);
		Shake.medium();
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_skull_lock", 1, 1, gameObject.transform.position, "beacon_lock", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
	}
	
	void OnTriggerExit(Collider other) {
		// On mobile a Player entering calls interact directly, so no prompt was posted for it.
		if (!_TinyKeepMain.isMobile()) {
			if (other.tag == "Player" || other.tag == "Mob") {
				other.transform.parent.gameObject.GetComponent<Mob>().interactor = null;
				Tween.to(interactMessage, 0.5f, "alpha", 0f, "delay", 0f);
			}
		}
	}
}
