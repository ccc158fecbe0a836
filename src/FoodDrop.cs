/*
 * A spinning pickup that heals the avatar once on trigger contact, and only when its hp is below
 * max. A potion adds `Random.Range(10, 20)`, 10 to 19, and food adds 8 to 11, both capped at
 * `maxHp`. After healing it updates the HUD, removes the model and fades out the light beam.
 */
using UnityEngine;

public class FoodDrop : MonoBehaviour {

	public GameObject foodModel;
	public GameObject lightbeam;
	public bool isPotion = false;

	private bool collected;
	private GameObject avatar;

	// Use this for initialization
	void Start () {
		avatar = GameObject.Find("avatar");
	}

	void FixedUpdate () {
		// Spins only while the normalized timescale is above zero, so a paused game keeps the
		// model still.
		if (foodModel != null && _TimeManager.getNormalizedTimescale() > 0) {
			foodModel.transform.Rotate(Vector3.up, 1);
		}
	}

	void OnTriggerEnter(Collider other) {
		Mob avatarMob = avatar.GetComponent<Mob>();
		// At full hp nothing is consumed, so the pickup stays for later.
		if (other.tag == "Player" && !collected && avatarMob.hp < avatarMob.maxHp) {
			collected = true;
			if (this.isPotion) {
				avatarMob.hp = Mathf.Min(avatarMob.maxHp, avatarMob.hp + Random.Range(10, 20));
				MessageScreen.post(Strings.FOOD_DROP_2, 1, 2, 0.5f, false, 0, false, 1);
				SoundPlayer.Play3DSound("NewGame/Player/player_health_potion", 1, 4, this.gameObject.transform.position, "potion", 0);
			} else {
				avatar.GetComponent<Avatar>().appearance.didFood = true;
				avatarMob.hp = Mathf.Min(avatarMob.maxHp, avatarMob.hp + Random.Range(8, 12));
				MessageScreen.post(Strings.FOOD_DROP_1, 1, 2, 0.5f, false, 0, false, 1);
				SoundPlayer.Play3DSound("NewGame/Player/player_health_eat", 1, 4, this.gameObject.transform.position, "default", 0);
			}
			GameObject.Find ("Main Camera").GetComponent<TinyKeepGUIManager> ().game.hud.setHP (avatarMob.hp, avatarMob.maxHp, true);
			Destroy(foodModel);
			foodModel = null;
			iTween.FadeTo(lightbeam, iTween.Hash("time", 0.75f, "delay", 0f, "alpha", 0f));
		}
	}
}
