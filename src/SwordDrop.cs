/*
 * Gives the player the sword when the player enters its trigger or interacts with it. The first
 * interaction equips the sword on the avatar, removes the display model and light beam, and raises
 * the concurrent mob limit. It then freezes the game and opens a letter. Closing that letter with
 * the skip key unfreezes the game and, the first time, starts the sword tutorial. Until it is
 * removed, the display model spins one degree per physics step while time is running.
 */
using UnityEngine;

public class SwordDrop : Interactor {
	public GameObject swordModel;
	public GameObject lightbeam;
	private bool collected;
	private bool opened;
	private GameEngine engine;
	private TinyKeepGUIManager gui;
	private GameState gameState;

	private bool tutorial = true;

	void Start() {
		this.gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		this.engine = GameObject.Find("+Main").GetComponent<GameEngine>();
		this.gameState = GameObject.Find("Game World").GetComponent<GameState>();
	}

	void FixedUpdate () {
		if (swordModel != null && _TimeManager.getNormalizedTimescale() > 0.0f) swordModel.transform.Rotate(Vector3.up, 1.0f);
	}
	
	void LateUpdate() {
		if (opened && cInput.GetKeyDown("SkipOrClose")) {
			this.gui.game.toggleLetter(false, null, null, 0.0f, true, true);
			opened = false;
			this.engine.unfreezeGame();	
			if (this.tutorial) { 
				this.tutorial = false;
				CR.getInstance().startCoroutine(Tutorial.sword);
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			interact();
		}
	}

	void playVoiceover() {
		if (opened) {
		}
	}

	public override void interact() {
		base.interact();
		// Because collected stays true afterwards, later calls only run the base interact.
		if (!this.opened && !this.collected) {
			if (!this.collected) {
				this.collected = true;
				GameObject avatar = GameObject.Find("avatar");
				GameObject sword = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/player_sword");
				// Setting the parent keeps the world pose, so the prefab's local position,
				// rotation and scale are saved first and reapplied under the hand holder.
				Vector3 position = sword.transform.localPosition;
				Vector3 rotation = sword.transform.localRotation.eulerAngles;
				Vector3 scale = sword.transform.localScale;
				sword.transform.parent = avatar.GetComponent<MobCombatController>().rightHandSwordHolder.transform;
				sword.transform.localPosition = position;
				sword.transform.localRotation = Quaternion.Euler(rotation);
				sword.transform.localScale = scale;
				sword.GetComponent<Sword>().owner = avatar;
				sword.GetComponent<Sword>().target = avatar.transform.Find("target").gameObject;
				avatar.GetComponent<MobCombatController>().sword = sword;
				avatar.GetComponent<Avatar>().appearance.gotSword = true;
				_Steam.setSimpleAchievement("ACH_SWORD");
				avatar.GetComponent<MobAnimationController>().refreshAttackSpeed();
				GameObject.Destroy(this.swordModel);
				this.swordModel = null;
				GameObject.Destroy(this.lightbeam);
				this.lightbeam = null;
				this.gameState.maxConcurrentMobs += this.gameState.levelIncrement;
			}
			this.engine.freezeGame();
			opened = true;
			Invoke("playVoiceover",0.75f);
			this.gui.game.toggleLetter(true, Strings.LETTERS[2], "dia_prison1_ihadtouseit", 0.8f, true, true, (int) TinyKeepMetadata.OMEN.SWORD);
		}
	}
}
