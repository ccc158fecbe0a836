/*
 * A spinning key pickup that fades its light beam in and becomes collectable 1 second after it
 * appears. A touch before then schedules `collect` 0.9 seconds later instead of ignoring the
 * player. The `collected` flag limits the effect to one pickup, which grants `prisonKey`, plays
 * sounds, posts a message and removes the model.
 */
using UnityEngine;

public class KeyDrop : MonoBehaviour {

	public GameObject keyModel;
	public GameObject lightbeam;

	private bool collected;
	private GameObject avatar;
	private bool collectable;

	// Use this for initialization
	void Start () {	
		avatar = GameObject.Find("avatar");
		iTween.FadeTo(lightbeam, iTween.Hash("time", 1f, "delay", 0f, "alpha", 1f));
		Invoke("makeCollectable", 1f);
	}

	void FixedUpdate () {
		if (keyModel != null && _TimeManager.getNormalizedTimescale() > 0) {
			keyModel.transform.Rotate(Vector3.up, 1);
		}
	}

	void makeCollectable () {
		collectable = true;
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player" && !collected) {
			if (collectable) {
				collect();
			} else {
				// This delayed call collects the key even if the player has left the trigger by
				// then.
				Invoke("collect", 0.9f);
			}
		}
	}

	void collect () {
		// The guard handles several queued `collect` calls from repeated early touches.
		if (!collected) {
			Avatar avatarComponent = avatar.GetComponent<Avatar> ();
			collected = true;
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_key_pickup", 1, 1, this.gameObject.transform.position, "default", 0);
			SoundPlayer.Play2DSound("NewGame/SFX/sfx_exit_bell", 1, 1, "bell", 0.5, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0);
			MessageScreen.post(Strings.LOOT_KEY, 1, 2, 0.5f, false, 0, false, 1);
			avatarComponent.prisonKey = true;
			Destroy(keyModel);
			keyModel = null;
			iTween.FadeTo(lightbeam, iTween.Hash("time", 0.75f, "delay", 0f, "alpha", 0f));
		}
	}
}
