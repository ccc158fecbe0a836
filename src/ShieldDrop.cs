/*
 * A shield pickup that, on first touch or interaction, equips a shield prefab in the avatar's
 * left-hand holder. It also sets appearance flags, grants an achievement and raises
 * `maxConcurrentMobs` by `levelIncrement`. It then freezes the game and shows letter 1 with a
 * fixed voiceover. Closing it with SkipOrClose unfreezes the game, and only the first close starts
 * the shield tutorial coroutine.
 */
using UnityEngine;

public class ShieldDrop : Interactor {

	public GameObject shieldModel;
	public GameObject lightbeam;
	
	private bool collected;
	private bool opened;
	private GameEngine engine;
	private TinyKeepGUIManager gui;
	private GameState gameState;

	/// <summary>
	/// Cleared on the first close, so the tutorial coroutine starts only once.
	/// </summary>
	private bool tutorial = true;

	// Use this for initialization
	void Start () {
		gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		engine = GameObject.Find("+Main").GetComponent<GameEngine>();
		gameState = GameObject.Find("Game World").GetComponent<GameState>();
	}

	void FixedUpdate () {
		if (shieldModel != null && _TimeManager.getNormalizedTimescale() > 0) {
			shieldModel.transform.Rotate(Vector3.up, 1);
		}
	}

	void LateUpdate () {
		if (opened && cInput.GetKeyDown("SkipOrClose")) {
			gui.game.toggleLetter(false, null, null, 0, true, true, -1);
			opened = false;
			engine.unfreezeGame();
			if (tutorial) {
				tutorial = false;
				CR.getInstance().startCoroutine(Tutorial.shield, 0);
			}
			
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			interact();
		} 
	}

	void playVoiceover () {
		if (opened) {
		}
	}

	public override void interact () {
		base.interact();
		if (!opened && !collected) {
			if (!collected) {
				collected = true;
				GameObject avatar = GameObject.Find("avatar");
				GameObject shieldItem = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/shield");
				// Reparenting through `transform.parent` keeps the world pose. The prefab's local
				// position, rotation and scale are therefore saved first and reapplied relative to
				// the holder.
				Vector3 shieldLocalPosition = shieldItem.transform.localPosition;
				Vector3 shieldLocalRotation = shieldItem.transform.localRotation.eulerAngles;
				Vector3 shieldScale = shieldItem.transform.localScale;
				shieldItem.transform.parent = avatar.GetComponent<MobCombatController>().leftHandShieldHolder.transform;
				shieldItem.transform.localPosition = shieldLocalPosition;
				shieldItem.transform.localRotation = Quaternion.Euler(shieldLocalRotation);
				shieldItem.transform.localScale = shieldScale;
				avatar.GetComponent<MobCombatController>().shield = shieldItem;
				avatar.GetComponent<MobRagdollController>().leftHandItem = shieldItem;
				avatar.GetComponent<Avatar>().appearance.gotShield = true;
				avatar.GetComponent<Avatar>().appearance.didShield = true;
				_Steam.setSimpleAchievement("ACH_SHIELD");
				Destroy(shieldModel);
				shieldModel = null;
				Destroy(lightbeam);
				lightbeam = null;
				// Picking up the shield lets more mobs be active at once.
				gameState.maxConcurrentMobs += gameState.levelIncrement;
			}
			engine.freezeGame();
			opened = true;
			Invoke("playVoiceover", 0.75f);
			gui.game.toggleLetter(true, Strings.LETTERS[1], "dia_prison1_aguardfell", 0.8f, true, true, 0);
			
		}
	}
}
