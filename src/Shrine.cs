/*
 * Sells random buffs for coins at one of five fixed tiers. On desktop, entering the trigger posts
 * the tier's price and makes this shrine the Mob's interactor. interact then starts the pay
 * coroutine, and only one of those runs at a time. Start builds the static tier-to-buff table
 * once, for every shrine, and drops one-only buffs the avatar already has. pay charges the cost,
 * rains coins, flashes the light, grants a random buff from the tier and updates the avatar's
 * stacks, then reposts the price if the player is still inside.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

public class Shrine : Interactor {

	private bool cooldown;
	/// <summary>
	/// Set in interact and cleared near the end of pay, so a second payment cannot start while one
	/// is running.
	/// </summary>
	private bool payCooldown;

	public TinyKeepGUIManager gui;
	
	/// <summary>
	/// True while the player is inside the trigger; pay reads it to decide whether to post the
	/// price prompt again.
	/// </summary>
	private bool shrineActive;
	
	public LightFader fader;
	
	/// <summary>
	/// Index into shrineTiers and coinDropCounts, so it must be in 0..4; it picks the cost, the
	/// buff list and the coin count.
	/// </summary>
	public int tierIndex;
	
	DisplayObjectContainer interactMessage = new DisplayObjectContainer();
	
	/// <summary>
	/// Each cost is a key of tierBuffs, and coinDropCounts lines up with it by index, so the 500
	/// tier drops 20 coins.
	/// </summary>
	private static List<int> shrineTiers = new List<int>() {15, 100, 500, 750, 1000};
	private static List<int> coinDropCounts = new List<int>() {10, 15, 20, 25, 30};
	
	/// <summary>
	/// Static, so every Shrine shares one table for as long as the process runs, and a one-only
	/// buff taken at one shrine is gone from all of them.
	/// </summary>
	public static Dictionary<int, List<Buff>> tierBuffs = new Dictionary<int, List<Buff>>();
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player" && _TinyKeepMain.isMobile()) {
			interact();
		} else {
			if (other.tag == "Player" && !cooldown) {
				shrineActive = true;
				
				cooldown = true;
				Invoke("releaseCooldown", 1);
				
				int held = GameObject.Find("avatar").GetComponent<Avatar>().appearance.numCoins;
				int cost = shrineTiers[tierIndex];
				float a = 1f;
				if (cost > held) {
					a = 1f;
				}
				
				// Removes the previous prompt before posting a new one, so repeated entries do not
				// stack prompts.
				if (interactMessage != null && interactMessage.parent != null) {
					interactMessage.parent.removeChild(interactMessage);
				}
				
				interactMessage = MessageScreen.post("(E)" + Strings.SHRINE_PAY + "[W] " + cost + " (Coin)", 0.5f, 0, 0, true, 200, true, a);
			}
			
			if (other.tag == "Player" || other.tag == "Mob") {
				other.transform.parent.gameObject.GetComponent<Mob>().interactor = this;
			}
		}
	}
	
	void Start() {
		gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		Avatar avatar = GameObject.Find("avatar").GetComponent<Avatar>();
		Appearance appearance = avatar.appearance;
		
		fader.stepSize = 0.05f;
		
		// Only the first Shrine to run Start with an empty table fills it, so the plusMode and
		// mobile checks use the appearance seen at that moment.
		if (tierBuffs.Count == 0) {
			foreach (int tier in shrineTiers) {
				tierBuffs.Add(tier, new List<Buff>());
			}
			
			int tier1 = shrineTiers[0];
			
			if (!appearance.plusMode) {
				tierBuffs[tier1].Add(new Buff(25, 0, false));
			}
			tierBuffs[tier1].Add(new Buff(79, 1, false));
			tierBuffs[tier1].Add(new Buff(120, 3, false));
			tierBuffs[tier1].Add(new Buff(97, 4, false));
			tierBuffs[tier1].Add(new Buff(14, 5, false));
			tierBuffs[tier1].Add(new Buff(15, 6, false));
			tierBuffs[tier1].Add(new Buff(95, 7, false));
			tierBuffs[tier1].Add(new Buff(119, 10, false));
			
			int tier2 = shrineTiers[1];
			
			if (!appearance.plusMode) {
				tierBuffs[tier2].Add(new Buff(124, 9, true));
			}
			
			tierBuffs[tier2].Add(new Buff(32, 11, true));
			tierBuffs[tier2].Add(new Buff(17, 12, true));
			if (!appearance.plusMode) {
				tierBuffs[tier2].Add(new Buff(6, 13, true));
			}
			tierBuffs[tier2].Add(new Buff(18, 15, true));
			tierBuffs[tier2].Add(new Buff(102, 16, true));
			tierBuffs[tier2].Add(new Buff(103, 17, true));
			
			int tier3 = shrineTiers[2];
			
			tierBuffs[tier3].Add(new Buff(56, 18, true));
			
			int tier4 = shrineTiers[3];
			
			tierBuffs[tier4].Add(new Buff(16, 20, true));
			
			if (!_TinyKeepMain.isMobile()) {
				tierBuffs[tier4].Add(new Buff(128, 21, true));
			}
			
			int tier5 = shrineTiers[4];
			
			tierBuffs[tier5].Add(new Buff(125, 19, true));
			
			
			// remove those present
			foreach (Buff avaBuff in appearance.buffs) {
				if (avaBuff.oneOnly) {
					Debug.Log("Buff to remove: " + avaBuff.graphicIndex);
					foreach (int key in tierBuffs.Keys) {
						Debug.Log("Tier search: " + key);
						List<Buff> buffs = tierBuffs[key];
						for (int i = buffs.Count-1; i >=0; i--) {
							Buff iterBuff = buffs[i];
							if (iterBuff.graphicIndex == avaBuff.graphicIndex) {
								buffs.Remove(iterBuff);
								Debug.Log("Removed buff: " + iterBuff.graphicIndex);
								break;
							}
						}
						
					}
				}
			}
			
		}
		
	}
	
	public override void interact() {
		base.interact();
		
		// Extra presses while a payment runs are ignored, not queued.
		if (!payCooldown) {
			payCooldown = true;			
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(pay), 0f, false);
		}
	}
	
	IEnumerator pay() {
		Tween.to(interactMessage, 0.5f, new object[] {"alpha", 0f, "delay", 0f});
		
		GameObject avatar = GameObject.Find("avatar");
		int heldCoins = avatar.GetComponent<Avatar>().appearance.numCoins;
		int availableTier = shrineTiers[tierIndex];
		int paid = 0;
		
		// ACH
		
		if (heldCoins >= availableTier && tierBuffs[availableTier].Count > 0) {
			avatar.GetComponent<Avatar>().appearance.numCoins -= availableTier;
	
			gui.game.hud.updateCoins(avatar.GetComponent<Avatar>().appearance.numCoins);

			paid = availableTier;
			
			_Steam.setSimpleAchievement("ACH_SHRINE");
			// Any tier from 100 coins up also grants the second achievement.
			if (paid >= 100) {
				_Steam.setSimpleAchievement("ACH_SPENDER");
			}
		} 

		// If no buffs available
		
		if (tierBuffs[availableTier].Count <= 0) {
			SoundPlayer.Play2DSound ("NewGame/SFX/sfx_shrine_nomoney_stereo", 1, 2, "shrine_error", 0, -1, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, false, false, true, true, true);

			MessageScreen.post(Strings.SHRINE_EMPTY, 1, 2, 0, false, 0, false, 1);
			yield return new WaitForSeconds(2);
		} else if (paid > 0) {
			avatar.GetComponent<Avatar>().appearance.didShrine = true;
			
			MessageScreen.post(Strings.SHRINE_PAID + paid + " (Coin)" + Strings.SHRINE_PAID2, 1, 2, 0, false, 0, false, 1);
			
			Shake.tiny();
			
			// paid equals shrineTiers[tierIndex] and the costs are distinct, so IndexOf gives back
			// tierIndex; paid 750 gives index 3 and 25 coins.
			int dropCount = coinDropCounts[shrineTiers.IndexOf(paid)];
			
			List<GameObject> coins = new List<GameObject>();
			
			for (int i = 0; i < dropCount; i++) {
				// The integer Random.Range excludes its upper bound, so one of the two prefab
				// variants, 0 or 1, is used.
				GameObject coin = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/gold_coin_pay_" + Random.Range(0, 2));
				Rigidbody coinBody = coin.rigidbody;
			
				coin.transform.parent = transform;
				coin.transform.position = transform.position + new Vector3(Random.Range(-0.25f, 0.25f), Random.Range(1f, 1.5f), Random.Range(-0.25f, 0.25f));
				coinBody.AddTorque(new Vector3(UnityEngine.Random.Range(-100f,100f), UnityEngine.Random.Range(-100f,100f), UnityEngine.Random.Range(-100f,100f)), ForceMode.VelocityChange);
				
				coins.Add(coin);
				
				// Waiting 0.01 s per coin staggers them, so 15 coins take at least 0.15 s.
				yield return new WaitForSeconds(0.01f);
			}
			
			yield return new WaitForSeconds(1);
			
			SoundPlayer.Play2DSound ("NewGame/SFX/sfx_shrine_s", 1, 1, "shrine", 0, -1, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, false, false, true, true, true);
			fader.targetIntensity = 8f;
			
			yield return new WaitForSeconds(1);
			
			fader.targetIntensity = 0f;
			
			// Each coin's inner collider is removed and the coin shrinks to zero over 0.5 s; the
			// coins stay parented to the shrine.
			foreach (GameObject coin in coins) {
				GameObject coinInner = coin.transform.Find("coin").gameObject;
				Destroy(coinInner.collider);
				iTween.ScaleTo(coinInner, iTween.Hash("delay", 0f, "scale", Vector3.zero, "time", 0.5f));
			}
			
			avatar.transform.Find("buff_particles").GetComponent<ParticleSystem>().Play();
			
			// pick a random buff from tier
			Buff buff = tierBuffs[availableTier][Random.Range(0, tierBuffs[availableTier].Count)];
			gui.game.hud.addBuff(buff);
			// One-only buffs leave the shared list, so no shrine offers them again; other buffs
			// can be bought repeatedly and stack.
			if (buff.oneOnly) {
				tierBuffs[availableTier].Remove(buff);
			}
			
			// add it to the avatar
			Appearance appearance = avatar.GetComponent<Avatar>().appearance;
			
			// The first purchase registers the buff with stack 1 and records its graphicIndex.
			// Buying the same shared Buff instance again only raises the stack, for example from 1
			// to 2.
			if (!appearance.buffs.Contains(buff)) {
				appearance.buffs.Add(buff);
				appearance.buffStacks.Add(buff, 1);
				appearance.buffIndexes.Add(buff.graphicIndex);
			} else {
				appearance.buffStacks[buff] = appearance.buffStacks[buff] + 1;
			}
			
			// apply its effect
			avatar.GetComponent<MobBehaviourController>().activateBuff(buff);
			
			SoundPlayer.Play3DSound ("NewGame/Player/player_buff", 2, 2, avatar.transform.position, "default", 0, true, 0, 0, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
			
			
			yield return new WaitForSeconds(2);
		} else {
			SoundPlayer.Play2DSound ("NewGame/SFX/sfx_shrine_nomoney_stereo", 1, 2, "shrine_error", 0, -1, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, false, false, true, true, true);
			
			MessageScreen.post("[W] " + availableTier + Strings.SHRINE_ERROR, 1, 2, 0, false, 0, false, 1);
			
			yield return new WaitForSeconds(2);
		}
		
		// Released after the result messages and their 2 s wait, before the prompt is refreshed.
		payCooldown = false;
		
		// Reposts the price only if OnTriggerExit has not cleared shrineActive in the meantime.
		if (shrineActive) {
			heldCoins = avatar.GetComponent<Avatar>().appearance.numCoins;
			availableTier = shrineTiers[tierIndex];
			
			float shrineAlpha = 1f;
			if (availableTier > heldCoins) {
				shrineAlpha = 1f;
			}
			
			if (interactMessage != null) {
				interactMessage.parent.removeChild(interactMessage);
			}
			
			interactMessage = MessageScreen.post("(E)" + Strings.SHRINE_PAY + "[W] " + availableTier + " (Coin)", 0.5f, 0, 0, true, 200, true, shrineAlpha);
		}
		
		yield return new WaitForSeconds(1);
		
		// The buff particles stop about one second after payCooldown is released.
		avatar.transform.Find("buff_particles").GetComponent<ParticleSystem>().Stop();
		
		yield return null;
	}
	
	void OnTriggerExit(Collider other) {
		if (!_TinyKeepMain.isMobile()) {
			if (other.tag == "Player" || other.tag == "Mob") {
				// Clearing this keeps a running pay from posting a fresh prompt after the player
				// has left.
				shrineActive = false;
				
				other.transform.parent.gameObject.GetComponent<Mob>().interactor = null;
				Tween.to(interactMessage, 0.5f, new object[] {"alpha", 0f, "delay", 0f});
			}
		}
	}
	
	void releaseCooldown() {
		cooldown = false;
	}
	
	void releasePayCooldown() {
		payCooldown = false;
	}
	
}
