/*
 * Opens a door when a Player whose lowercased name is on a fixed list enters the trigger, and
 * plays a denial sequence for anyone else. The first granted entry switches the shared security
 * light to allowed and awards an achievement. That entry also opens the door after a one second
 * delay; later granted entries open it at once. On exit the door closes only while the light is
 * allowed.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.text;

public class BlastDoor : MonoBehaviour {

	public GameObject door;
	
	private SecurityLight securityLight;
	private Sound deniedSound;
	
	/// <summary>
	/// Compared with appearance.playerName.ToLower(), so entries must be lowercase to match.
	/// </summary>
	private List<string> staffNames = new List<string>{
		"alex carter",
		"sam rivers",
		"jo palmer",
		"max holden",
		"robin ashby",
		"casey lowell",
		"jamie fenwick",
		"morgan tully",
		"drew qa"
	};

	// Use this for initialization
	void Start () {
		securityLight = GameObject.Find("security_light").GetComponent<SecurityLight>();	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider collider) {
		if (collider.tag == "Player") {
			Appearance appearance = GameObject.Find("avatar").GetComponent<Avatar>().appearance;
			if (staffNames.Contains(appearance.playerName.ToLower())) {
				// allowed stays true once set, so the grant sequence runs only on the first
				// granted entry.
				if (securityLight.allowed) {
					iTween.MoveTo(door, iTween.Hash("y", 0.01575893f, "islocal", true, "time", 1f));
					SoundPlayer.Play3DSound("NewGame/SFX/sfx_secretdoor_open", 1, 1, gameObject.transform.position, "default", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
				} else {
					_Steam.setSimpleAchievement("ACH_DEVELOPER");
					securityLight.allow();
					// Opens after a one second delay, unlike the immediate open in the branch
					// above.
					iTween.MoveTo(door, iTween.Hash("y", 0.01575893f, "islocal", true, "time", 1f, "delay", 1f));
					MessageScreen.post(Strings.BLAST_DOOR_GRANT, 1f, 2, 1, false, 0, true, 1);
					Shake.smaller();
					SoundPlayer.Play3DSound("NewGame/SFX/sfx_buzzer_granted", 1, 1, gameObject.transform.position, "default", 0, true, 0, 0, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
					SoundPlayer.Play3DSound("NewGame/SFX/sfx_secretdoor_open", 1, 1, gameObject.transform.position, "default", 1.0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
					SoundPlayer.Play2DSound("Voice/dia_access_granted_s", 1, 1, "access_voice", 1.0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, false, false, true, true, true);
				}
			} else {
				Shake.smaller();
				securityLight.deny();
				MessageScreen.post(Strings.BLAST_DOOR_DENY, 1f, 2, 0f, false, 0, true, 1);
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_buzzer_denied", 1, 1, gameObject.transform.position, "default", 0, true, 0, 0, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
				
				// Starts the spoken denial only when none is playing, so repeated entries do not
				// stack it.
				if (deniedSound == null || !deniedSound.audio.isPlaying) {
					deniedSound = SoundPlayer.Play2DSound("Voice/dia_access_denied_s", 1, 1, "access_voice", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, false, false, true, true, true);
				}
				
			}
		}
	}
	
	void OnTriggerExit(Collider collider) {
		// Closes only when allowed, since a denied player never opened it.
		if (collider.tag == "Player" && securityLight.allowed) {
			iTween.MoveTo(door, iTween.Hash("y", 0f, "islocal", true, "time", 1f));
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_secretdoor_close", 1, 1, gameObject.transform.position, "default", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
		}
	}
}
