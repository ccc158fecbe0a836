/*
 * Opens a chest the first time the player enters its trigger. A chest with content runs a timed
 * chain: showContent raises the item, collectItem gives it to the avatar, and sendContentToPlayer
 * shrinks it while FixedUpdate steers it to the avatar. destroyContent then removes it. An empty
 * chest has a 75 percent chance of a coin burst and otherwise posts an empty-loot message.
 */
using UnityEngine;
using System;

public class ChestOpener : MonoBehaviour
{

	public GameObject chest;

    public string openAnimationName;

	/// <summary>
	/// isOpen lives on the Chest component. It is set first so that repeat triggers cannot open the
	/// chest again.
	/// </summary>
	Chest chestState;
		
	bool sendingContent = false;

	GameObject avatar;
	GameState gameState;

	// Use this for initialization
	void Start ()
	{
		chestState = chest.GetComponent<Chest>();
		avatar = GameObject.Find("avatar");
		gameState = GameObject.Find("Game World").GetComponent<GameState>();
	}

	void OnTriggerEnter(Collider collider) 
	{

		if (!chestState.isOpen && collider.tag == "Player")
		{
			chestState.isOpen = true;
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_chest_open", 1, 1, chest.transform.position, "default", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
			// The open animation plays at a third of normal speed.
			chest.animation[openAnimationName].speed = 0.33f;
			chest.animation.Play(openAnimationName);
			Shake.smaller();
			if (chestState.content != null)
			{
				Invoke("showContent", 1f);
			}
			else if (UnityEngine.Random.Range(0f, 1f) <= 0.75f)
			{
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_treasure_open", 1, 1, chest.transform.position, "default", 0.5f, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
				// Integer Random.Range excludes its upper bound, so this gives 5 to 14 coins, each
				// worth 2. The prefab suffix is 0 or 1.
				int coins = UnityEngine.Random.Range(5, 15);
				_Steam.setSimpleAchievement("ACH_TREASURE");
				for (int i = 0; i < coins; i++)
				{
					GameObject coin = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/gold_coin_" + UnityEngine.Random.Range(0, 2));
					Rigidbody body = coin.rigidbody;
					coin.transform.parent = transform;
					coin.transform.position = transform.position;
					// VelocityChange ignores mass, so each coin pops up at 3.5 with up to 1.5
					// sideways and a random spin.
					body.AddForce(new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), 3.5f, UnityEngine.Random.Range(-1.5f, 1.5f)), ForceMode.VelocityChange);
					body.AddTorque(new Vector3(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-100f, 100f)), ForceMode.VelocityChange);
					body.transform.localScale *= 1f;
					coin.transform.Find("coin").gameObject.GetComponent<CoinDrop>().coinValue = 2;
				}
			}
			else
			{
				MessageScreen.post(Strings.LOOT_EMPTY, 1, 2f, 0.5f, false, 0, false);
			}
		}
	}

	void showContent()
	{
		iTween.MoveBy(chestState.content, iTween.Hash("amount", new Vector3(0, 1f, 0), "time", 2f, "easeType", "easeOutSine"));
		SoundPlayer.Play3DSound(chestState.content.GetComponent<Item>().collectSoundName, 1, 1, chest.transform.position, "chest_collect", 0, true, -1, 0, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
		// Counted from the chest opening, the item is collected at 2 s, starts flying to the
		// player at 3 s and is destroyed at 4 s.
		Invoke("sendContentToPlayer", 2f);
		Invoke("collectItem", 1f);
		// Each looted item raises the concurrent mob cap by levelIncrement.
		gameState.maxConcurrentMobs += gameState.levelIncrement;
	}

	void collectItem()
	{
		chestState.content.GetComponent<Item>().collectItem(avatar);
	}

	void sendContentToPlayer()
	{
		sendingContent = true;
		iTween.ScaleTo(chestState.content, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 1f));
		Invoke("destroyContent", 1f);
	}

	void FixedUpdate()
	{
		if (sendingContent)
		{
			Vector3 avatarPosition = avatar.transform.position;
			iTween.MoveUpdate(chestState.content, iTween.Hash("position", new Vector3(avatarPosition.x, 0.3f, avatarPosition.z), "time", 1f));
		}
	}

	void destroyContent()
	{
		sendingContent = false;
		chestState.content.transform.parent = null;
		Destroy(chestState.content);
	}

}
