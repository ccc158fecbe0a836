// Stand-in for the uniSWF-style Flash GUI library: the camera behaviour that owns the stage. The stage is sized to
// the screen and dispatches CEvent.RESIZE when the screen size changes. A new stage starts with no ENTER_FRAME
// listeners or tweens left from an old one. Nothing is drawn.
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class MovieClipOverlayCameraBehaviour : MonoBehaviour {
	public static MovieClipOverlayCameraBehaviour instance;

	public Stage stage;
	public bool enableKeyboard = true;
	public bool enableMouse = true;
	public bool enableMouseOver = true;

	private int screenWidth;
	private int screenHeight;

	void Awake() {
		instance = this;
		EnterFrame.clear();
		stage = new Stage();
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		stage.setSize(screenWidth, screenHeight);
	}

	void Update() {
		if (Screen.width != screenWidth || Screen.height != screenHeight) {
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			stage.setSize(screenWidth, screenHeight);
			stage.dispatchEvent(new CEvent(CEvent.RESIZE));
		}
	}
}
