/*
 * Drives a minimap compass clip. Every frame it turns the player pin's "fov" child to the avatar's
 * yaw. It also sets the "mapsPrompt" child's frame, label and position depending on whether the
 * game runs on mobile and whether a joystick is in use. On mobile without a joystick, the whole
 * clip becomes a tap target, and each tap sets a flag on the scene's GameInput asking to open or
 * close the map.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public class Compass {

	public MovieClip asset;

	private MovieClip playerPin;
	private GameObject avatar;
	private GameInput input;


	public Compass(MovieClip asset, GameObject avatar) {

		this.asset = asset;
		this.avatar = avatar;

		playerPin = asset.getChildByName<MovieClip>("playerPin");

		asset.addEventListener(CEvent.ENTER_FRAME, enterFrameHandler);
		// populate also moves the prompt by another 8 pixels left on each call on mobile without a
		// joystick, so calling it again adds to the shift.
		this.populate();



		if (_TinyKeepMain.isMobile() && !GameInput.isJoystick()) {
			(asset.getChildByName<MovieClip>("mapsPrompt").getChildByName<TextField>("mapsPromptLabel")).text = Strings.MAP_PROMPT_2;
		}
		else {
			(asset.getChildByName<MovieClip>("mapsPrompt").getChildByName<TextField>("mapsPromptLabel")).text = Strings.MAP_PROMPT;
		}

		asset.getChildByName<MovieClip>("mapsPrompt").x -= 20.023f;
		asset.getChildByName<MovieClip>("mapsPrompt").y += 0.123f;

		if (_TinyKeepMain.isMobile() && !GameInput.isJoystick()) {
			// Children ignore the mouse, so a tap anywhere on the compass reaches the clip's own
			// CLICK listener.
			asset.mouseChildrenEnabled = false;
			asset.mouseEnabled = true;
			asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				if (input == null) {
					// GameInput is found on the first tap and kept in input for later taps.
					input = GameObject.Find("+Main").GetComponent<GameInput>();
				}
				// The flag depends on the current map state: when mapped is false it asks to open
				// the map, otherwise it asks to close it.
				if (!this.input.mapped)
				{
					this.input.didTouchMap = true;
				}
				else if (this.input.mapped)
				{
					this.input.didTouchMapOff = true;
				}


			 });
		}
	}

	private void enterFrameHandler(CEvent e) {
		// eulerAngles.y is the yaw in degrees, from 0 up to 360.
		playerPin.getChildByName<MovieClip>("fov").rotation = avatar.transform.rotation.eulerAngles.y;
	}

	public void populate() {

		// Frame 1 is the default. A joystick gives frame 2, or frame 4 on mobile. Mobile without a
		// joystick gives frame 3.
		this.asset.getChildByName<MovieClip>("mapsPrompt").gotoAndStop(1);

		if (GameInput.isJoystick()) {
			this.asset.getChildByName<MovieClip>("mapsPrompt").gotoAndStop(2);
			if (_TinyKeepMain.isMobile()) {
				this.asset.getChildByName<MovieClip>("mapsPrompt").gotoAndStop(4);
			}
		}
		if (_TinyKeepMain.isMobile() && !GameInput.isJoystick()) {
			this.asset.getChildByName<MovieClip>("mapsPrompt").gotoAndStop(3);
			this.asset.getChildByName<MovieClip>("mapsPrompt").x -= 8;

		}
	}
}
