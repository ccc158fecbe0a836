/*
 * Builds and runs the in-game pause menu on a Unity overlay. The constructor looks up child clips
 * of the supplied asset, wraps them in buttons and sub-panels, wires their click handlers and
 * starts the fade-in. The main buttons, quit confirmation, options and controls panels take turns
 * being interactive. Each switch zeroes the alpha and mouse flags of the panel being left, raises
 * them on the panel being entered, and repoints _TinyKeepMain.backButton. Callers learn the
 * outcome through returnToGameSignal and exitToMainMenuSignal, and isAnimating stays true until a
 * scheduled coroutine clears it after opening or hide().
 */
using System.IO;
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;

using pumpkin.geom;
using pumpkin.utils;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;

public class PauseScreen
{
	public MovieClip asset;
	private MovieClip blackout;
	/// <summary>
	/// Unscaled blackout width, captured before any scaling so reposition() can divide by it for
	/// both axes.
	/// </summary>
	private float originalBlackoutSize;

	private MovieClip pauseMenuButtons;
	private TitleScreenMenuSubtitle menuSubtitle;

	private TinyKeepButton returnToGameButton, exitToMainMenuButton, quitTinyKeepButton;
	private MovieClip pauseConfirm;
	/// <summary>
	/// The exit button sets this to true and the quit button sets it to false; the yes handler
	/// reads it to choose between exitToMainMenuSignal and Application.Quit.
	/// </summary>
	private bool confirmExitMenu;
	private TinyKeepButton yesButton, noButton;

	private TinyKeepButton optionsButton;
	private PauseOptions pauseOptions;

	public Signal returnToGameSignal = new Signal ();
	public Signal exitToMainMenuSignal = new Signal ();

	/// <summary>
	/// Starts true; finishedAnimating clears it after construction, and hide() sets it again.
	/// </summary>
	public bool isAnimating = true;

	private TinyKeepGUIManager gui;

	private PauseControls pauseControls;

	public PauseScreen (MovieClip asset)
	{
		gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		this.asset = asset;
		blackout = asset.getChildByName<MovieClip> ("blackout");
		blackout.alpha = 0;
		blackout.mouseChildrenEnabled = blackout.mouseEnabled = false;
		// With the extra 20 added in reposition(), this offset of 10 makes the overlay overhang
		// each screen edge by 10 pixels.
		blackout.x = blackout.y = -10;
		Tween.to (blackout, 0.25f, "alpha", 0.4f);
		originalBlackoutSize = blackout.width;

		pauseMenuButtons = asset.getChildByName<MovieClip> ("pauseMenuButtons");
		pauseMenuButtons.alpha = 0;
		// The menu buttons start their fade only after the blackout's 0.25 second fade.
		Tween.to (pauseMenuButtons, 0.25f, "delay", 0.25f, "alpha", 1f);

		pauseConfirm = asset.getChildByName<MovieClip> ("pauseConfirm");
		pauseConfirm.alpha = 0;
		pauseConfirm.mouseChildrenEnabled = pauseConfirm.mouseEnabled = false;

		pauseOptions = new PauseOptions(asset.getChildByName<MovieClip>("options"));
		pauseOptions.asset.alpha = 0;
		pauseOptions.asset.mouseChildrenEnabled = pauseOptions.asset.mouseEnabled = false;

		pauseControls = new PauseControls(asset.getChildByName<MovieClip>("controls"));
		pauseControls.asset.alpha = 0;
		pauseControls.asset.mouseChildrenEnabled = pauseControls.asset.mouseEnabled = false;

		TextField tf = pauseConfirm.getChildByName<TextField>("confirmLabel");
		tf.text = Strings.QUIT_CONFIRM;
		tf.x = 0;

		yesButton = new TinyKeepButton (pauseConfirm.getChildByName<MovieClip> ("noButton"), "red", 200, 54, Strings.QUIT_YES, -14);
		yesButton.asset.addEventListener (MouseEvent.CLICK, delegate(CEvent e)
		{
			// Clearing backButton and all mouse input on the screen keeps further clicks out while
			// the save and exit run.
			_TinyKeepMain.backButton = null;
			asset.mouseChildrenEnabled = asset.mouseEnabled = false;

			// Set the continue flag to true
			BinaryFormatter binaryFormatter = new BinaryFormatter ();
			// The file must already exist, because FileMode.Open throws when it does not.
			FileStream fileStream = File.Open(Paths.CONTINUE, FileMode.Open);
			Appearance a = (Appearance)binaryFormatter.Deserialize(fileStream);
			fileStream.Close();

			a.continueGame = true;
			// FileMode.Create truncates the file to empty, so no bytes of the older serialization
			// remain after the new one is written.
			File.Open(Paths.CONTINUE, FileMode.Create).Close();
			fileStream = File.Open(Paths.CONTINUE, FileMode.Open);
			binaryFormatter.Serialize(fileStream, a);
			fileStream.Close();
			Debug.Log("Continue later...");

			if (confirmExitMenu)
			{
				exitToMainMenuSignal.dispatch ();
			}
			else
			{
				Application.Quit();
			}
		});
		// Places the confirm buttons on either side of the label centre with 20 pixel margins.
		// With a 400 wide label and 200 wide clips, yes starts at 220 and no at 200 - 200 - 20 =
		// -20.
		yesButton.asset.x = tf.width * 0.5f + 20;
		yesButton.soundPath = "gui_pause_enter_stereo";

		noButton = new TinyKeepButton (pauseConfirm.getChildByName<MovieClip> ("yesButton"), "grey", 200, 54, Strings.QUIT_NO, -14);
		noButton.asset.addEventListener (MouseEvent.CLICK, delegate(CEvent e)
		{
			_TinyKeepMain.backButton = returnToGameButton;
			pauseConfirm.alpha = 0;
			pauseConfirm.mouseChildrenEnabled = pauseConfirm.mouseEnabled = false;
			pauseMenuButtons.alpha = 1;
			pauseMenuButtons.mouseChildrenEnabled = pauseMenuButtons.mouseEnabled = true;
			pauseMenuButtons.visible = true;
			// Rerunning init returns backButton and joystick focus to the return-to-game button.
			CR.getInstance().startCoroutine(init);
		});
		noButton.soundPath = "gui_pause_back_stereo";
		noButton.asset.x = tf.width * 0.5f - yesButton.asset.width - 20;

		returnToGameButton = new TinyKeepButton (pauseMenuButtons.getChildByName<MovieClip>("returnToGameButton"), "grey", 289, 54, Strings.PAUSE_SCREEN_BUTTON_1, -14);
		returnToGameButton.asset.addEventListener (MouseEvent.CLICK, delegate(CEvent e)
		{
			_TinyKeepMain.backButton = null;
			returnToGameSignal.dispatch ();
		});
		returnToGameButton.soundPath = "gui_pause_back_stereo";

		exitToMainMenuButton = new TinyKeepButton (pauseMenuButtons.getChildByName<MovieClip>("exitToMainMenuButton"), "red", 289, 54, Strings.PAUSE_SCREEN_BUTTON_2, -14);
		exitToMainMenuButton.asset.addEventListener (MouseEvent.CLICK, delegate(CEvent e)
		{
			// Points backButton at the no button, so backing out of the confirmation cancels it
			// rather than confirming.
			_TinyKeepMain.backButton = noButton;
			pauseMenuButtons.mouseChildrenEnabled = pauseMenuButtons.mouseEnabled = false;
			pauseMenuButtons.alpha = 0;
			pauseMenuButtons.visible = false;
			pauseConfirm.mouseChildrenEnabled = pauseConfirm.mouseEnabled = true;
			pauseConfirm.alpha = 1;

			confirmExitMenu = true;
			// With a joystick, the no button gets the first focus, so the preselected choice is to
			// stay.
			if (GameInput.isJoystick())
			{
				gui.selectButton(noButton, false, false);
			}
		});
		exitToMainMenuButton.soundPath = "gui_pause_enter_stereo";

		optionsButton = new TinyKeepButton (pauseMenuButtons.getChildByName<MovieClip>("optionsButton"), "grey", 289, 54, Strings.PAUSE_SCREEN_BUTTON_4, -11);
		optionsButton.asset.addEventListener (MouseEvent.CLICK, delegate(CEvent e)
		{
			pauseMenuButtons.mouseChildrenEnabled = pauseMenuButtons.mouseEnabled = false;
			pauseMenuButtons.alpha = 0;
			pauseMenuButtons.visible = false;
			pauseOptions.asset.mouseChildrenEnabled = pauseOptions.asset.mouseEnabled = true;
			pauseOptions.asset.alpha = 1;

			// addOnce listeners drop after one firing, so they are registered again each time the
			// options panel opens.
			pauseOptions.cancelSignal.addOnce(optionsBackHandler);
			pauseOptions.refresh();
			pauseOptions.init();
			pauseOptions.controlsSignal.addOnce(controlsHandler);
			_TinyKeepMain.backButton = pauseOptions.cancelButton;
		});
		optionsButton.soundPath = "gui_pause_enter_stereo";

		quitTinyKeepButton = new TinyKeepButton (pauseMenuButtons.getChildByName<MovieClip>("quitTinyKeepButton"), "red", 289, 54, Strings.PAUSE_SCREEN_BUTTON_3, -13);
		quitTinyKeepButton.asset.addEventListener (MouseEvent.CLICK, delegate(CEvent e)
		{
			_TinyKeepMain.backButton = noButton;
			pauseMenuButtons.mouseChildrenEnabled = pauseMenuButtons.mouseEnabled = false;
			pauseMenuButtons.alpha = 0;
			pauseMenuButtons.visible = false;
			pauseConfirm.mouseChildrenEnabled = pauseConfirm.mouseEnabled = true;
			pauseConfirm.alpha = 1;

			confirmExitMenu = false;
			if (GameInput.isJoystick())
			{
				gui.selectButton(noButton, false, false);
			}
		});
		quitTinyKeepButton.soundPath = "gui_pause_enter_stereo";

		menuSubtitle = new TitleScreenMenuSubtitle (asset.getChildByName<MovieClip>("pauseMenuSubtitle"));
		menuSubtitle.showText (Strings.PAUSE_LINE_1, Strings.PAUSE_LINE_2, 0);
		menuSubtitle.asset.mouseEnabled = menuSubtitle.asset.mouseChildrenEnabled = false;

		asset.addEventListener (CEvent.ENTER_FRAME, enterFrameHandler);
		// This anonymous listener cannot be removed later; it re-lays out the panels on every
		// stage resize.
		MovieClipOverlayCameraBehaviour.instance.stage.addEventListener (CEvent.RESIZE, delegate(CEvent e)
		{
			reposition();
		});

		// Does the initial layout, then makes one direct call to centre the subtitle before the
		// first frame event.
		reposition();
		enterFrameHandler (null);

		// Make sure we don't have mouseover weirdness immediately after animating to this screen
		CR.getInstance().startCoroutine(finishedAnimating, 0.6f * _TimeManager.getNormalizedTimescale());

		// Vertical navigation forms a loop: return, options, exit, quit, then back to return.
		returnToGameButton.up = quitTinyKeepButton;
		returnToGameButton.down = optionsButton;
		returnToGameButton.once = true;

		optionsButton.up = returnToGameButton;
		optionsButton.down = exitToMainMenuButton;
		optionsButton.once = true;

		exitToMainMenuButton.up = optionsButton;
		exitToMainMenuButton.down = quitTinyKeepButton;
		exitToMainMenuButton.once = true;

		quitTinyKeepButton.up = exitToMainMenuButton;
		quitTinyKeepButton.once = true;
		quitTinyKeepButton.down = returnToGameButton;

		// The confirm pair is linked only horizontally, from no on the left to yes on the right.
		noButton.once = true;
		noButton.right = yesButton;
		yesButton.once = true;
		yesButton.left = noButton;

		// init assigns the starting backButton and joystick focus, and it runs again whenever the
		// main buttons come back.
		CR.getInstance().startCoroutine(init, 0.5f, true);
	}

	/// <summary>
	/// The work runs before the single yield, so it happens on the coroutine's first step.
	/// </summary>
	IEnumerator init()
	{
		_TinyKeepMain.backButton = returnToGameButton;
		if (GameInput.isJoystick())
		{
			gui.selectButton(returnToGameButton, false, false);
		}
		yield return null;
	}

	public void reposition()
	{
		// Scales the blackout to the screen size plus 20. With a 100 wide source on a 1280 by 720
		// screen, scaleX = 13 and scaleY = 7.4, covering -10 to 1290 and -10 to 730. The vertical
		// cover matches only when the source clip is as tall as it is wide.
		blackout.scaleX = (Screen.width + 20) / originalBlackoutSize;
		blackout.scaleY = (Screen.height + 20) / originalBlackoutSize;

		// Centres the subtitle, the buttons and 160 of spacing vertically, then lifts the block by
		// 20. For a 720 screen, a 60 subtitle and 300 of buttons, 360 - 260 - 20 = 80, so the
		// buttons sit at 80 + 60 + 80 = 220.
		menuSubtitle.asset.y = Screen.height * 0.5f - (menuSubtitle.asset.height + pauseMenuButtons.height + 160) * 0.5f - 20;
		// 144.5 is half of the 289 button width, so the column is centred: a 1280 screen gives x =
		// 495.5.
		pauseMenuButtons.x = Screen.width * 0.5f - 144.5f;
		pauseMenuButtons.y = (menuSubtitle.asset.y + menuSubtitle.asset.height) + 80;

		// The confirm, options and controls panels share one anchor 20 below the subtitle, and
		// each is centred horizontally by its own width.
		pauseConfirm.x = Screen.width * 0.5f - pauseConfirm.width * 0.5f;
		pauseConfirm.y = (menuSubtitle.asset.y + menuSubtitle.asset.height) + 20;

		pauseOptions.asset.x = Screen.width * 0.5f - pauseOptions.asset.width * 0.5f;
		pauseOptions.asset.y = (menuSubtitle.asset.y + menuSubtitle.asset.height) + 20;
		pauseControls.asset.x = Screen.width * 0.5f - pauseControls.asset.width * 0.5f;
		pauseControls.asset.y = (menuSubtitle.asset.y + menuSubtitle.asset.height) + 20;
	}

	private void optionsBackHandler(params object[] args)
	{
		_TinyKeepMain.backButton = returnToGameButton;
		CR.getInstance().startCoroutine(init);
		pauseMenuButtons.mouseChildrenEnabled = pauseMenuButtons.mouseEnabled = true;
		pauseMenuButtons.alpha = 1;
		pauseMenuButtons.visible = true;
		pauseOptions.asset.mouseChildrenEnabled = pauseOptions.asset.mouseEnabled = false;
		pauseOptions.asset.alpha = 0;
	}

	private void controlsHandler(params object[] args)
	{
		_TinyKeepMain.backButton = pauseControls.cancelButton;
		pauseOptions.asset.mouseChildrenEnabled = pauseOptions.asset.mouseEnabled = false;
		pauseOptions.asset.alpha = 0;
		pauseControls.asset.mouseChildrenEnabled = pauseControls.asset.mouseEnabled = true;
		pauseControls.asset.alpha = 1;

		// The cancel listener is added once per entry, so controlsBackHandler fires for this visit
		// only.
		pauseControls.cancelSignal.addOnce(controlsBackHandler);
		pauseControls.init();
	}

	private void controlsBackHandler(params object[] args)
	{
		_TinyKeepMain.backButton = pauseOptions.cancelButton;
		pauseOptions.asset.mouseChildrenEnabled = pauseOptions.asset.mouseEnabled = true;
		pauseOptions.asset.alpha = 1;
		pauseOptions.init();
		// The addOnce that led here has used up controlsSignal, so it is registered again to allow
		// reopening the controls panel.
		pauseOptions.controlsSignal.addOnce(controlsHandler);

		pauseControls.asset.mouseChildrenEnabled = pauseControls.asset.mouseEnabled = false;
		pauseControls.asset.alpha = 0;
	}

	public void disable()
	{
		// Strips click listeners from the return, exit, quit, yes and no buttons.
		returnToGameButton.asset.removeAllEventListeners(MouseEvent.CLICK);
		exitToMainMenuButton.asset.removeAllEventListeners(MouseEvent.CLICK);
		quitTinyKeepButton.asset.removeAllEventListeners(MouseEvent.CLICK);
		yesButton.asset.removeAllEventListeners(MouseEvent.CLICK);
		noButton.asset.removeAllEventListeners(MouseEvent.CLICK);
	}

	public void hide()
	{
		// Sets isAnimating again; the coroutine below clears it after the 0.4 second fades have
		// had time to run.
		isAnimating = true;

		Tween.to (blackout, 0.4f, "alpha", 0f);
		menuSubtitle.hideText (0.25f);
		Tween.to (pauseMenuButtons, 0.4f, "delay", 0f, "alpha", 0f);
		Tween.to (pauseConfirm, 0.4f, "delay", 0f, "alpha", 0f);
		Tween.to (pauseOptions.asset, 0.4f, "delay", 0f, "alpha", 0f);
		Tween.to (pauseControls.asset, 0.4f, "delay", 0f, "alpha", 0f);

		CR.getInstance().startCoroutine(finishedAnimating, 0.6f * _TimeManager.getNormalizedTimescale());	// Make sure we don't have mouseover weirdness while we're animating away
	}

	public void blackoutPauseScreen()
	{
		// Takes the blackout to full opacity and fades the menu and confirm panels, leaving the
		// options and controls panels as they are, unlike hide().
		Tween.to (blackout, 0.25f, "alpha", 1f);
		menuSubtitle.hide ();
		Tween.to (pauseMenuButtons, 0.4f, "delay", 0f, "alpha", 0f);
		Tween.to (pauseConfirm, 0.4f, "delay", 0f, "alpha", 0f);
	}

	private void enterFrameHandler (CEvent e)
	{
		// Keep menu subtitle centered.
		menuSubtitle.asset.x = Screen.width * 0.5f - menuSubtitle.parchment.asset.width * 0.5f;
	}

	private IEnumerator finishedAnimating()
	{
		// Both schedulers pass 0.6 scaled by the normalized timescale, so the flag clears on the
		// first step after that wait.
		isAnimating = false;
		yield return null;
	}
}
