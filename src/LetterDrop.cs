/*
 * A letter pickup that opens on touch or interaction. It removes its model and beam the first
 * time, freezes the game and shows `Strings.LETTERS[letterTextIndex]` with the voiceover and
 * `sketchIndex`. `LateUpdate` closes the letter and unfreezes the game when SkipOrClose is
 * pressed. Once collected, it cannot be opened again.
 */
using UnityEngine;

public class LetterDrop : Interactor {

	public GameObject letterModel;
	public GameObject lightbeam;
	public int letterTextIndex;
	public string letterVoiceoverPath;
	/// <summary>
	/// Passed through to `toggleLetter`; the close call passes -1.
	/// </summary>
	public int sketchIndex = -1;

	private bool collected;
	private bool opened;
	private GameEngine engine;
	private TinyKeepGUIManager gui;

	// Use this for initialization
	void Start () {
		gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		engine = GameObject.Find("+Main").GetComponent<GameEngine>();
	}

	void FixedUpdate () {
		if (letterModel != null && _TimeManager.getNormalizedTimescale() > 0) {
			letterModel.transform.Rotate(Vector3.up, 1);
		}
	}

	void LateUpdate () {
		if (opened && cInput.GetKeyDown("SkipOrClose")) {
			Debug.Log ("close letter");
			gui.game.toggleLetter(false, null, null, 0, true, true, -1);
			opened = false;
			engine.unfreezeGame();
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			interact();
		} 
	}

	public override void interact () {
		base.interact();
		// While the letter is open or already collected, later touches do nothing.
		if (!opened && !collected) {
			if (!collected) {
				collected = true;
				Destroy(letterModel);
				letterModel = null;
				Destroy(lightbeam);
				lightbeam = null;
			}
			engine.freezeGame();
			opened = true;
			gui.game.toggleLetter(true, Strings.LETTERS[letterTextIndex], letterVoiceoverPath, 0.8f, true, true, sketchIndex);
		}
	}
}
