/*
 * Owns the game HUD's display container and the parts inside it. init builds the FPS counter,
 * close prompt, HP bar, message screen, chapter caption, gems and, on mobile without a joystick,
 * the touch controls. Coins, buffs, compass and timer are created only by their show methods, so
 * each must run before its hide method, exit, or the add and update calls that forward to them.
 * Show and hide methods slide or fade parts in and out with tweens. die schedules the death
 * caption and time-taken messages through CR coroutines.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;
using pumpkin.utils;
using pumpkin.swf;
using System;
using System.Collections;

public class GameHUD {

	/// <summary>
	/// Set to null by exit(true) or reset, which is why reposition checks it first.
	/// </summary>
	public MessageScreen messages;
	public DisplayObjectContainer container = new DisplayObjectContainer();

	// Owner
	private TinyKeepGUIManager gui;

	// Components
	private FPSCounter fps;
	private ProgressBar hp;
	private Gems gems;
	private Coins coins;
	public Buffs buffs;
	public Compass compass;
	private MovieClip closePrompt;
	private DisplayObjectContainer captionMessage;
	private bool isIntro;
	private MovieClip timer;
	private Appearance avatarAppearance;
	private string deathMessageText = string.Empty;
	public double timeTaken;
	private DisplayObjectContainer timeTakenMessage;
	private DisplayObjectContainer timeTakenMessage2;
	private Dpad dpad;
	private MovieClip touchAttack;
	private MovieClip touchBlock;
	private MovieClip touchJump;
	private TinyKeepButton touchMenu;
	/// <summary>
	/// Looked up lazily from the "+Main" object on the first touch event, then reused by every
	/// handler.
	/// </summary>
	private GameInput input;

	public GameHUD() {}

	public void init(Level level, TinyKeepGUIManager gui) {
		this.gui = gui;
		// FPS
		fps = gui.gameObject.AddComponent<FPSCounter>();
		fps.asset = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "FpsCounterAsset");
		fps.asset.x = 21;
		fps.asset.y = 3;
		// The FPS asset is not added to the HUD container here and starts hidden; reset hides it
		// again.
		fps.asset.visible = false;
		// Close prompt
		closePrompt = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ClosePromptAsset");
		closePrompt.alpha = 0;
		container.addChild(closePrompt);
		// Frame 1 is the default prompt and frame 2 is used when a joystick is present.
		closePrompt.gotoAndStop(1);
		if (GameInput.isJoystick()) {
			closePrompt.gotoAndStop(2);
		}
		// Progress Bars
		hp = new ProgressBar(
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ProgressBarAsset"),
			206,
			35.7f,
			0, "progressFill");
		// The bar starts off screen to the left by its own width and is set full without
		// animation; showHP later slides it to x = 20.
		hp.asset.x = -hp.asset.width;
		hp.asset.y = 30.7f;
		hp.setProgress(1, false);
		// Message screen
		messages = new MessageScreen(container);
		// Caption message
		captionMessage = MessageScreen.post(level.chapterText, 2, 0, 0.5f, true, Screen.height * 0.5f - 40, false, 1);
		// The 5f passed to CR is the same kind of wait value that die computes for its coroutines;
		// hideCaptionMessage then fades out the chapter caption.
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(this.hideCaptionMessage), 5f);
		// Gems
		gems = new Gems();
		container.addChild(gems.container);
		// Centred horizontally and placed at the bottom edge; hideGems moves it 50 px lower.
		gems.container.x = Screen.width * 0.5f - gems.container.width * 0.5f;
		gems.container.y = Screen.height;
		// IGNORE FOR JOYSTICK - Touch buttons
		if (_TinyKeepMain.isMobile() && !GameInput.isJoystick()) {
			// Dpad
			dpad = new Dpad();
			// Touch controls are built only on mobile without a joystick; otherwise these fields
			// stay null.
			container.addChild(dpad.container);
			dpad.container.x = 0;
			dpad.container.y = 0;
			dpad.container.alpha = 0;
			// Attack
			touchAttack = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "TouchAttackAsset");
			touchAttack.x = Screen.width - 115;
			touchAttack.y = Screen.height - 280;
			touchAttack.alpha = 0;
			// Every touch control starts invisible and not clickable until showTouchButtons
			// enables it.
			touchAttack.mouseEnabled = false;
			touchAttack.mouseChildrenEnabled = false;
			// The handlers only raise flags on GameInput and change nothing else here.
			touchAttack.addEventListener(MouseEvent.MOUSE_DOWN, delegate(CEvent e) {
				if (input == null) {
					input = GameObject.Find("+Main").GetComponent<GameInput>();
				}
				input.didTouchAttack = true;
			});
			TouchButton.makeButton(touchAttack);
			container.addChild(touchAttack);
			// Block
			touchBlock = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "TouchBlockAsset");
			touchBlock.x = Screen.width - 200;
			touchBlock.y = Screen.height - 175;
			touchBlock.alpha = 0;
			touchBlock.mouseEnabled = false;
			touchBlock.mouseChildrenEnabled = false;
			touchBlock.addEventListener(MouseEvent.MOUSE_DOWN, delegate(CEvent e) {
				if (input == null) {
					input = GameObject.Find("+Main").GetComponent<GameInput>();
				}
				input.didTouchBlockDown = true;
			});
			touchBlock.addEventListener(MouseEvent.MOUSE_UP, delegate(CEvent e) {
				if (input == null) {
					input = GameObject.Find("+Main").GetComponent<GameInput>();
				}
				input.didTouchBlockUp = true;
			});
			// Leaving the button also counts as a release, so blocking ends when a finger slides
			// off without a mouse-up.
			touchBlock.addEventListener(MouseEvent.MOUSE_LEAVE, delegate(CEvent e) {
				if (input == null) {
					input = GameObject.Find("+Main").GetComponent<GameInput>();
				}
				input.didTouchBlockUp = true;
			});
			TouchButton.makeButton(touchBlock);
			container.addChild(touchBlock);
			// Jump
			touchJump = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "TouchJumpAsset");
			touchJump.x = Screen.width - 65;
			touchJump.y = Screen.height - 145;
			touchJump.alpha = 0;
			touchJump.mouseEnabled = false;
			touchJump.mouseChildrenEnabled = false;
			touchJump.addEventListener(MouseEvent.MOUSE_DOWN, delegate(CEvent e) {
				if (input == null) {
					input = GameObject.Find("+Main").GetComponent<GameInput>();
				}
				input.didTouchJump = true;
			});
			TouchButton.makeButton(touchJump);
			container.addChild(touchJump);
			// Menu
			MovieClip asset = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "TinyKeepButtonAsset");
			asset.x = 235;
			asset.y = 23;
			asset.alpha = 0;
			asset.mouseEnabled = false;
			asset.mouseChildrenEnabled = false;
			touchMenu = new TinyKeepButton(asset, "grey", 100, 50, "Menu", -13, null);
			// The menu reacts to a full click rather than a press and sets the pause flag.
			asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				if (input == null) {
					input = GameObject.Find("+Main").GetComponent<GameInput>();
				}
				input.didTouchPause = true;
			});
			container.addChild(asset);
		}
	}

	public void showTouchButtons() {
		if (!GameInput.isJoystick()) {
			// Attack
			touchAttack.mouseEnabled = true;
			touchAttack.mouseChildrenEnabled = false;
			Tween.to(touchAttack, 1, "alpha", 1f, "delay", 1f);
			// Block
			touchBlock.mouseEnabled = true;
			touchBlock.mouseChildrenEnabled = false;
			Tween.to(touchBlock, 1, "alpha", 1f, "delay", 1f);
			// Jump
			touchJump.mouseEnabled = true;
			touchJump.mouseChildrenEnabled = false;
			Tween.to(touchJump, 1, "alpha", 1f, "delay", 1f);
			// Menu
			touchMenu.asset.mouseEnabled = true;
			touchMenu.asset.mouseChildrenEnabled = false;
			Tween.to(touchMenu.asset, 1, "alpha", 1f, "delay", 1f);
		}
	}

	public void hideTouchButtons() {
		if (!GameInput.isJoystick()) {
			// Attack
			touchAttack.mouseEnabled = false;
			touchAttack.mouseChildrenEnabled = false;
			Tween.to(touchAttack, 1, "alpha", 0f, "delay", 0f);
			// Block
			touchBlock.mouseEnabled = false;
			touchBlock.mouseChildrenEnabled = false;
			Tween.to(touchBlock, 1, "alpha", 0f, "delay", 0f);
			// Jump
			touchJump.mouseEnabled = false;
			touchJump.mouseChildrenEnabled = false;
			Tween.to(touchJump, 1, "alpha", 0f, "delay", 0f);
			// Menu
			touchMenu.asset.mouseEnabled = false;
			touchMenu.asset.mouseChildrenEnabled = false;
			Tween.to(touchMenu.asset, 1, "alpha", 0f, "delay", 0f);
			// Dpad
			Tween.to(dpad.container, 1, "alpha", 0f, "delay", 0f);
		}
	}

	public void showDpad(float padX, float padY, float nubX, float nubY) {
		if (!GameInput.isJoystick()) {
			dpad.container.alpha = 1;
			dpad.dpad.x = padX;
			// The caller's y values are measured from the bottom and are flipped here; on a 720 px
			// screen, padY = 100 gives y = 620.
			dpad.dpad.y = Screen.height - padY;
			dpad.nub.x = nubX;
			dpad.nub.y = Screen.height - nubY;
		}
	}

	public void hideDpad() {
		if (!GameInput.isJoystick()) {
			dpad.container.alpha = 0;
		}
	}

	public void showTimer(GameObject avatar) {
		avatarAppearance = avatar.GetComponent<Avatar>().appearance;

		timer = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "OutlinedRegularMessagePartAsset");
		timer.x = Screen.width + 10;
		timer.y = 150;
		if (!avatarAppearance.skipLevel) {
			timer.getChildByName<TextField>("copy").text = "00:00:00";
		} else {
			// With skipLevel, this text stays because enterFrameHandler never overwrites it.
			timer.getChildByName<TextField>("copy").text = Strings.TIMER_DISABLED;
		}

		container.addChild(timer);
		timer.addEventListener(CEvent.ENTER_FRAME, enterFrameHandler);
		// The final x is 123 px from the right edge for touch layouts and 100 px otherwise;
		// reposition uses the same values.
		Tween.to(timer, 0.5f, "x", _TinyKeepMain.isMobile() && !GameInput.isJoystick() ? Screen.width - 123f : Screen.width - 100f, "delay", 0.5f);
	}

	private void enterFrameHandler(CEvent e) {
		if (!avatarAppearance.skipLevel) {
			TimeSpan t = TimeSpan.FromSeconds(avatarAppearance.timePlayed);
			// TimeSpan.Hours wraps at 24, so 3725 s shows "01:02:05" but 90000 s shows "01:00:00".
			string timerFormatted = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
			timer.getChildByName<TextField>("copy").text = timerFormatted;
		}
	}

	public void hideTimer() {
		Tween.to(timer, 0.5f, "x", Screen.width + 10f);
	}

	public void showCompass(GameObject avatar) {
		compass = new Compass(new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "CompassAsset"), avatar);
		compass.asset.x = Screen.width + 150;
		compass.asset.y = 70;
		container.addChild(compass.asset);
		Tween.to(compass.asset, 0.5f, "x", Screen.width - 80f, "delay", 0.5f);
	}

	public void hideCompass() {
		Tween.to(compass.asset, 0.5f, "x", Screen.width + 150f);
	}

	public void hideGems() {
		Tween.to(gems.container, 0.5f, "y", Screen.height + 50f);
	}

	public void showHP() {
		// The bar is added to the container on each call.
		container.addChild(hp.asset);
		Tween.to(hp.asset, 0.5f, "x", 20f, "delay", 0.5f);
	}

	public void showCoins() {
		coins = new Coins();
		coins.asset.x = Screen.width + coins.asset.width;
		coins.asset.y = Screen.height - coins.asset.height - 30;
		container.addChild(coins.asset);
		Tween.to(coins.asset, 0.5f, "x", Screen.width - 20f, "delay", 1f);
	}

	public void showBuffs() {
		buffs = new Buffs();
		buffs.container.x = -60;
		buffs.container.y = Screen.height - 15;
		container.addChild(buffs.container);
		Tween.to(buffs.container, 0.5f, "x", 20f, "delay", 1f);
	}

	public void hideBuffs() {
		Tween.to(buffs.container, 0.5f, "x", -500f, "delay", 0f);
	}

	public void hideHP() {
		Tween.to(hp.asset, 0.5f, "x", -hp.asset.width);
	}

	public void hideCoins() {
		Tween.to(coins.asset, 0.5f, "x", Screen.width + coins.asset.width);
	}

	public void setHP(int hpVal, int maxHp, bool animate = true) {
		// Converting to float avoids integer division, so 7 of 10 gives 0.7 rather than 0; a maxHp
		// of 0 gives Infinity, or NaN when hpVal is also 0.
		float progress = (float)hpVal;
		float max = (float)maxHp;
		hp.setProgress(progress / max, animate);
	}

	public void toggleClosePrompt(bool show, float delay, string text = "", bool intro = false) {
		if (show) {
			// Text and position are set only without touch controls; hiding still fades the prompt
			// on every setup.
			if (!_TinyKeepMain.isMobile() || GameInput.isJoystick()) {
				closePrompt.getChildByName<TextField>("closeText").text = text;
				Tween.to(closePrompt, 0.25f, "alpha", 1f, "delay", delay);
				// Stored so reposition can restore the same layout after a screen change.
				isIntro = intro;
				if (isIntro) {
					closePrompt.x = Mathf.Round(Screen.width - closePrompt.width - 30);
					closePrompt.y = Mathf.Round(Screen.height - closePrompt.height - 30);
	
				} else {
					closePrompt.x = Mathf.Round(Screen.width - closePrompt.width - 25);
					closePrompt.y = Mathf.Round(Screen.height - closePrompt.height - 80);
				}
			}
		} else {
			Tween.to(closePrompt, 0.25f, "alpha", 0f, "delay", delay);
		}
	}

	public void setDeathMessage(string message) {
		deathMessageText = message;
	}

	public void die(bool slow, double timeTaken = 0) {
		this.timeTaken = timeTaken;
		// The death caption waits 3.5 s, plus 2 s when a time is shown, scaled by 0.3 when slow;
		// for example, slow with a time gives 1.65 s, while the time-taken messages always wait
		// 3.5 s.
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(this.deathMessage), (3.5f + (timeTaken > 0 ? 2f : 0)) * (slow ? 0.3f : 1));
		if (timeTaken > 0) {
			CR.getInstance().startCoroutine(new CR.CoroutineMethod(this.showTimeTakenMessage), 3.5f);
		}
	}

	public void exit(bool removeMessages) {
		hideHP();
		hideCoins();
		hideBuffs();
		hideCompass();
		hideTimer();
		// Touch buttons
		if (_TinyKeepMain.isMobile() && !GameInput.isJoystick()) {
			hideTouchButtons();
		}
		hideGems();
		if (removeMessages) {
			messages.clear();
			// Here the message layer is removed from the HUD container, while reset removes it
			// from whatever parent it has.
			container.removeChild(messages.messages);
			messages = null;
		}
	}

	public void reset() {
		fps.asset.visible = false;
		// Message screen
		if (messages != null) {
			messages.clear();
			messages.messages.parent.removeChild(messages.messages);
			messages = null;
		}
	}

	/// <summary>
	/// Every part is null-checked so this can run before the optional parts have been created.
	/// </summary>
	public void reposition() {
		// Reposition HUD elements
		if (closePrompt != null) {
			if (isIntro) {
				closePrompt.x = Mathf.Round(Screen.width - closePrompt.width - 30);
				closePrompt.y = Mathf.Round(Screen.height - closePrompt.height - 30);
			} else {
				closePrompt.x = Mathf.Round(Screen.width - closePrompt.width - 25);
				closePrompt.y = Mathf.Round(Screen.height - closePrompt.height - 80);
			}
		}
		if (compass != null) {
			compass.asset.x = Screen.width - 80;
		}
		if (messages != null) {
			messages.reposition();
		}
		if (gems != null) {
			gems.container.x = Screen.width * 0.5f - gems.container.width * 0.5f;
			gems.container.y = Screen.height;
		}
		if (coins != null) {
			coins.asset.x = Screen.width - 20;
			coins.asset.y = Screen.height - coins.asset.height - 30;
		}
		if (buffs != null) {
			buffs.container.x = 20;
			buffs.container.y = Screen.height - 15;
		}
		if (timer != null) {
			timer.x = _TinyKeepMain.isMobile() && !GameInput.isJoystick() ? Screen.width - 123 : Screen.width - 100;
		}
	}

	public void showGem(string zoneName) {
		gems.showGem(zoneName);
	}

	public void updateCoins(int numCoins) {
		coins.updateCoins(numCoins);
	}

	public void addBuff(Buff buff) {
		buffs.addBuff(buff);
	}

#region COROUTINES
	private IEnumerator deathMessage() {
		bool complete = timeTaken > 0;
		captionMessage = MessageScreen.post(
			deathMessageText,
			2, 0, 0.5f, true, complete ? Screen.height * 0.5f - 40 : Screen.height * 0.5f - 40, false, 1
		);
		// The caption is hidden after 3.5 s while the avatar still has hp, or after 2 s otherwise.
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(this.hideCaptionMessage), GameObject.Find("avatar").GetComponent<Mob>().hp > 0 ? 3.5f : 2f);
		yield return null;
	}

	private IEnumerator hideCaptionMessage() {
		// captionMessage is reassigned by deathMessage, so this fades whichever caption was posted
		// last, along with the time-taken messages if they exist.
		Tween.to(captionMessage, 3, "alpha", 0f, "delay", 0f);
		if (timeTakenMessage != null) {
			Tween.to(timeTakenMessage, 3, "alpha", 0f, "delay", 0f);
			Tween.to(timeTakenMessage2, 3, "alpha", 0f, "delay", 0f);
		}
		yield return null;
	}

	private IEnumerator showTimeTakenMessage() {
		// Message 1
		TimeSpan t = TimeSpan.FromSeconds(timeTaken);
		string timerFormatted = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
		// The two time messages sit 160 and 120 px above the screen middle, above the caption at
		// 40 px.
		timeTakenMessage = MessageScreen.post(
			Strings.TIME_TAKEN + timerFormatted,
			2, 0, 0.5f, true, Screen.height * 0.5f - 160, false, 1
		);
		// Message 2
		t = TimeSpan.FromSeconds(avatarAppearance.timePlayed);
		timerFormatted = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
		if (avatarAppearance.skipLevel) {
			// With skipLevel, the total played time is replaced by the disabled text.
			timerFormatted = Strings.TIMER_DISABLED_2;
		}
		timeTakenMessage2 = MessageScreen.post(
			Strings.TIME_TAKEN_2 + timerFormatted,
			2, 0, 0.5f, true, Screen.height * 0.5f - 120, false, 1
		);
		yield return null;
	}

	public IEnumerator showCreditsTimeTaken() {
		// Replays die with the stored timeTaken and slow set to false.
		die(false, timeTaken);
		yield return null;
	}
#endregion
}
