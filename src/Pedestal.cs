/*
 * Lets the player free a dragon once. Entering the trigger on desktop posts an "(E)" prompt and
 * sets the Mob's interactor to this pedestal, so its interact is the one called; leaving clears
 * the interactor and fades the prompt. On mobile, touching the trigger calls interact at once. The
 * first accepted interact destroys the beam, fades the prompt and starts two coroutines.
 * freeDragon unlocks the dragon for the avatar and flies the model away, while shine flashes the
 * liquid light.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;

public class Pedestal : Interactor {

	/// <summary>
	/// Once true, neither the prompt nor interact does anything again, and nothing shown resets it.
	/// </summary>
	private bool activated = false;
	/// <summary>
	/// Limits reposting the prompt to once a second when the player steps in and out.
	/// </summary>
	private bool cooldown;
	private bool interactCooldown;
	public GameObject beam;
	
	public GameObject dragon;
	public LightFader liquidLight;
	
	/// <summary>
	/// Starts as an empty container, so fading it on exit or interact before any prompt was posted
	/// still has a target.
	/// </summary>
	DisplayObjectContainer interactMessage = new DisplayObjectContainer();
	
	void OnTriggerEnter(Collider other) {
		// On mobile the player interacts on contact, with no prompt and no interactor assignment.
		if (other.tag == "Player" && _TinyKeepMain.isMobile()) {
			interact();
		} else {
			if (other.tag == "Player" && !cooldown && !activated) {
				cooldown = true;
				Invoke("releaseCooldown", 1);
				
				interactMessage = MessageScreen.post("(E)" + Strings.PEDESTAL_RELEASE, 0.5f, 0, 0, true, 200, true, 1);
			}
			
			if (other.tag == "Player" || other.tag == "Mob") {
				// Expects the entering collider's parent to carry a Mob component.
				other.transform.parent.gameObject.GetComponent<Mob>().interactor = this;
			}
		}
	}
	
	public override void interact() {
		base.interact();
		
		// interactCooldown is released after 2 s, but activated set below already blocks any later
		// call.
		if (!interactCooldown && !activated) {
			interactCooldown = true;
			Invoke("releaseInteractCooldown", 2f);
			
			Destroy(beam);
		
			Shake.medium();
			
			Tween.to(interactMessage, 0.5f, new object[] {"alpha", 0f, "delay", 0f});
		
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(freeDragon), 0f, false);
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(shine), 0f, false);
			
			activated = true;
		}
	}
	
	IEnumerator shine() {
		SoundPlayer.Play2DSound ("NewGame/SFX/sfx_shrine_s", 1, 1, "shrine", 0, -1, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, false, false, true, true, true);
		
		liquidLight.targetIntensity = 8f;
		
		yield return new WaitForSeconds(1);
		
		liquidLight.targetIntensity = 0f;
	}
	
	IEnumerator freeDragon() {
		_Steam.setSimpleAchievement("ACH_DRAGON");
		// The stored value is an MD5 of "Dragon", this install's uuid and a fixed suffix, so the
		// flag is tied to this uuid.
		PlayerPrefs.SetString("Dragon", MD5.sum("Dragon" + _TinyKeepMain.uuid + "DRAGON_SALT_PLACEHOLDER"));
		
		GameObject.Find("avatar").GetComponent<Avatar>().appearance.dragon = true;
		
		iTween.MoveTo(dragon, iTween.Hash("y", 1.83f, "islocal", true, "time", 2f));
		dragon.animation.CrossFade("dragon_laugh");

		yield return new WaitForSeconds(2);
	
		dragon.animation.CrossFade("dragon_idle");
		SoundPlayer.Play3DSound("NewGame/Enemy/mob_dragon_escape", 1, 2, gameObject.transform.position, "default", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_dragon_fapping_loop", 1, 1, gameObject.transform.position, "default", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
		yield return new WaitForSeconds(0.5f);
		
		// The direction (0, 7.5, 0) plus 10 units backward has length 12.5. Normalised and scaled
		// by 10, it moves the dragon 6 units up and 8 units back over 3 s.
		iTween.MoveBy(dragon, iTween.Hash("amount", (Vector3.up * 7.5f + dragon.transform.forward * -10f).normalized*10, "time", 3f, "easetype", "easeInCubic", "delay", 0f));
		iTween.RotateTo(dragon, iTween.Hash("x", 25f, "time", 3f, "easetype", "linear", "delay", 0f, "islocal", true));
		
		// Timed 2 + 0.5 + 1.792 s after the coroutine starts, partway through the 3 s flight.
		yield return new WaitForSeconds(1.792f);
		dragon.animation.CrossFade("dragon_idle");
	}
	
	void releaseCooldown() {
		cooldown = false;
	}
	
	void releaseInteractCooldown() {
		interactCooldown = false;
	}
	
	void OnTriggerExit(Collider other) {
		if (!_TinyKeepMain.isMobile()) {
			if (other.tag == "Player" || other.tag == "Mob") {
				other.transform.parent.gameObject.GetComponent<Mob>().interactor = null;
				
				Tween.to(interactMessage, 0.5f, new object[] {"alpha", 0f, "delay", 0f});
			}
		}
	}
}
