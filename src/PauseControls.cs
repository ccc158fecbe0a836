/*
 * Builds a pause-screen key-rebinding page from a MovieClip asset: three tab buttons switch
 * between movement, actions and menu panels, each holding labels and two rebind buttons per cInput
 * action, one per binding slot. Clicking a rebind button stores the button, action name and slot
 * in shared fields and passes changeKey to CR.getInstance().startCoroutine; changeKey has cInput
 * change that slot, blocks mouse input until scanning ends, then shows the new binding. Reset and
 * clear-joystick rewrite bindings in cInput, then refreshAll redraws every rebind label.
 * Directional links join all buttons into a grid for joystick navigation, and init picks the first
 * joystick selection.
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public class PauseControls {
	/// <summary>
	/// Root clip of the page; the constructor looks up every panel, label and button clip under it
	/// by name, and changeKey switches its mouse flags off and on to lock the whole page while a
	/// rebind scan runs.
	/// </summary>
	public MovieClip asset;
	
	/// <summary>
	/// Tab buttons in the left column; clicking one calls selectTab, shows its panel and rewires
	/// the right links of the whole left column to that panel's first column.
	/// </summary>
	TinyKeepButton movementButton;
	TinyKeepButton actionsButton;
	TinyKeepButton menuButton;
	/// <summary>
	/// Public, unlike the other buttons; its click only dispatches cancelSignal, so leaving the
	/// page is up to whoever listens.
	/// </summary>
	public TinyKeepButton cancelButton;
	/// <summary>
	/// Panel for the movement tab; selectTab hides it along with the other two, and the tab
	/// handlers make exactly one visible again.
	/// </summary>
	MovieClip movement;
	TinyKeepButton forward1;
	TinyKeepButton forward2;
	TinyKeepButton backward1;
	TinyKeepButton backward2;
	TinyKeepButton strafeLeft1;
	TinyKeepButton strafeLeft2;
	TinyKeepButton strafeRight1;
	TinyKeepButton strafeRight2;
	TinyKeepButton turnLeft1;
	TinyKeepButton turnLeft2;
	TinyKeepButton turnRight1;
	TinyKeepButton turnRight2;
	
	/// <summary>
	/// Panel for the actions tab; attack3 and attack4 below are the two slots of the AltAttack
	/// action, not extra Attack slots.
	/// </summary>
	MovieClip actions;
	TinyKeepButton attack1;
	TinyKeepButton attack2;
	TinyKeepButton attack3;
	TinyKeepButton attack4;
	TinyKeepButton defend1;
	TinyKeepButton defend2;
	TinyKeepButton jump1;
	TinyKeepButton jump2;
	TinyKeepButton sprint1;
	TinyKeepButton sprint2;
	TinyKeepButton interact1;
	TinyKeepButton interact2;
	TinyKeepButton map1;
	TinyKeepButton map2;
	TinyKeepButton special1;
	TinyKeepButton special2;
	
	/// <summary>
	/// Panel for the menu tab, with eight actions of two slots each.
	/// </summary>
	MovieClip menu;
	TinyKeepButton menuUp1;
	TinyKeepButton menuUp2;
	TinyKeepButton menuDown1;
	TinyKeepButton menuDown2;
	TinyKeepButton menuLeft1;
	TinyKeepButton menuLeft2;
	TinyKeepButton menuRight1;
	TinyKeepButton menuRight2;
	TinyKeepButton menuAccept1;
	TinyKeepButton menuAccept2;
	TinyKeepButton skipOrClose1;
	TinyKeepButton skipOrClose2;
	TinyKeepButton guide1;
	TinyKeepButton guide2;
	TinyKeepButton pause1;
	TinyKeepButton pause2;
	
	/// <summary>
	/// Rebind target set by each rebind click handler right before changeKey is handed off, and
	/// read by changeKey after its scan finishes; changeKey turns off mouse input on the page
	/// during the scan, so no other rebind click can overwrite these three fields meanwhile.
	/// </summary>
	TinyKeepButton currentButtonChanged;
	/// <summary>
	/// cInput action name passed to cInput.ChangeKey and GetText, for example "Forward" or
	/// "AltAttack".
	/// </summary>
	string currentKeyChanged;
	/// <summary>
	/// Binding slot, only ever 1 or 2 as set by the handlers; GetText uses the same index to read
	/// the slot back.
	/// </summary>
	int currentKeyInputIndex;
	/// <summary>
	/// Its click restores bindings through cInput.ResetInputs and cInput.Clear and then redraws all
	/// rebind labels.
	/// </summary>
	TinyKeepButton resetButton;
	TinyKeepButton clearJoystickButton;
	
	/// <summary>
	/// Dispatched with no arguments whenever cancelButton is clicked; this class adds no listeners
	/// to it.
	/// </summary>
	public Signal cancelSignal = new Signal();
	
	/// <summary>
	/// Looked up once in the constructor and used only to move the joystick selection in changeKey
	/// and init.
	/// </summary>
	TinyKeepGUIManager gui;
	/// <summary>
	/// Builds every button, wires click handlers and joystick links, and shows the movement tab; it
	/// sets no joystick selection, which is left to init.
	/// </summary>
	public PauseControls(MovieClip asset) {
		this.asset = asset;
		
		// GameObject.Find returns null when no active object is named Main Camera, and calling
		// GetComponent on that null reference throws, so such a camera must exist before this page
		// is built.
		gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		
		// The three tab buttons share colour and size arguments and differ only in clip and label;
		// their tab switching handlers are attached further down, after the panels exist.
		movementButton = new TinyKeepButton(asset.getChildByName<MovieClip>("movementButton"), "grey", 236, 54, Strings.PAUSE_CONTROLS_MOVEMENT, -13, null);
		// Tab, reset and clear-joystick buttons play gui_pause_enter_stereo, cancelButton plays
		// gui_pause_back_stereo, and every rebind button plays gui_front_slider_stereo.
		movementButton.soundPath = "gui_pause_enter_stereo";
		actionsButton = new TinyKeepButton(asset.getChildByName<MovieClip>("actionsButton"), "grey", 236, 54, Strings.PAUSE_CONTROLS_ACTIONS, -13, null);
		actionsButton.soundPath = "gui_pause_enter_stereo";
		menuButton = new TinyKeepButton(asset.getChildByName<MovieClip>("menuButton"), "grey", 236, 54, Strings.PAUSE_CONTROLS_MENU, -13, null);
		menuButton.soundPath = "gui_pause_enter_stereo";
		
		// Only cancelButton gets an icon, a back-arrow clip loaded from the UI swf; every other
		// button passes null for it.
		cancelButton = new TinyKeepButton(asset.getChildByName<MovieClip>("cancelButton"), "red", 236, 54, Strings.PAUSE_CONTROLS_BACK, -13, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset"));
		cancelButton.soundPath = "gui_pause_back_stereo";
		// Nothing here closes the page; the click only dispatches cancelSignal.
		cancelButton.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
			cancelSignal.dispatch();
		});
		
		resetButton = new TinyKeepButton(asset.getChildByName<MovieClip>("resetButton"), "red", 236, 54, Strings.PAUSE_CONTROLS_RESET, -13, null);
		resetButton.soundPath = "gui_pause_enter_stereo";
		// ResetInputs then Clear on cInput, then refreshAll, because each button's text was set
		// once from cInput.GetText and nothing else updates it, so without the refresh the labels
		// would keep showing the old bindings.
		resetButton.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
			cInput.ResetInputs();
			cInput.Clear();
			refreshAll();
		});
		// Removes only joystick bindings and keeps keyboard ones, by rewriting every cInput entry
		// in place.
		clearJoystickButton = new TinyKeepButton(asset.getChildByName<MovieClip>("clearJoystickButton"), "red", 236, 54, Strings.PAUSE_CONTROLS_CLEAR_JOYSTICK, -11, null);
		clearJoystickButton.soundPath = "gui_pause_enter_stereo";
		clearJoystickButton.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
			// Walks every cInput entry by index: slot 0 is passed as the action name, and slots 1
			// and 2 are kept unless their text, lowercased, contains "joy", in which case they
			// become "None". Example: an entry whose slot 1 names a joystick button and whose slot
			// 2 is a keyboard key keeps only slot 2; an entry with no joystick text is written
			// back unchanged.
			for(int i=0; i<cInput.length; i++) {
				cInput.ChangeKey(cInput.GetText(i, 0), cInput.GetText(i, 1).ToLower().Contains("joy") ? "None" : cInput.GetText(i, 1), cInput.GetText(i, 2).ToLower().Contains("joy") ? "None" : cInput.GetText(i, 2));
			}
			// Needed for the same reason as after a reset: button labels do not follow cInput on
			// their own.
			refreshAll();
		});
		
		// Movement panel: label texts first, then one rebind button per slot for Forward,
		// Backward, StrafeLeft, StrafeRight, TurnLeft and TurnRight.
		movement = asset.getChildByName<MovieClip>("movement");
		
			// Labels take their text from Strings; the rebind buttons beside them show bindings
			// instead.
			movement.getChildByName<TextField>("forwardLabel").text = Strings.PAUSE_CONTROLS_FORWARD;
			movement.getChildByName<TextField>("backwardLabel").text = Strings.PAUSE_CONTROLS_BACKWARD;
			movement.getChildByName<TextField>("strafeLeftLabel").text = Strings.PAUSE_CONTROLS_STRAFE_LEFT;
			movement.getChildByName<TextField>("strafeRightLabel").text = Strings.PAUSE_CONTROLS_STRAFE_RIGHT;
			movement.getChildByName<TextField>("turnLeftLabel").text = Strings.PAUSE_CONTROLS_TURN_LEFT;
			movement.getChildByName<TextField>("turnRightLabel").text = Strings.PAUSE_CONTROLS_TURN_RIGHT;
		
			// Each rebind button starts out showing cInput's current text for its action and slot,
			// here Forward slot 1; refreshAll and changeKey rewrite that text later.
			forward1 = new TinyKeepButton(movement.getChildByName<MovieClip>("forward1"), "grey", 280, 54, cInput.GetText("Forward", 1), -12, null);
			forward1.soundPath = "gui_front_slider_stereo";
			// Every rebind handler follows this pattern: record the button, action and slot in the
			// shared fields, then hand changeKey to CR.getInstance().startCoroutine; changeKey
			// reads the fields when it runs, so they must be set before that call.
			forward1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = forward1;
				currentKeyChanged = "Forward";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			// Slot 2 of the same action; the handlers differ only in the button, action name and
			// slot they record.
			forward2 = new TinyKeepButton(movement.getChildByName<MovieClip>("forward2"), "grey", 280, 54, cInput.GetText("Forward", 2), -12, null);
			forward2.soundPath = "gui_front_slider_stereo";
			forward2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = forward2;
				currentKeyChanged = "Forward";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			backward1 = new TinyKeepButton(movement.getChildByName<MovieClip>("backward1"), "grey", 280, 54, cInput.GetText("Backward", 1), -12, null);
			backward1.soundPath = "gui_front_slider_stereo";
			backward1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = backward1;
				currentKeyChanged = "Backward";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			backward2 = new TinyKeepButton(movement.getChildByName<MovieClip>("backward2"), "grey", 280, 54, cInput.GetText("Backward", 2), -12, null);
			backward2.soundPath = "gui_front_slider_stereo";
			backward2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = backward2;
				currentKeyChanged = "Backward";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			strafeLeft1 = new TinyKeepButton(movement.getChildByName<MovieClip>("strafeLeft1"), "grey", 280, 54, cInput.GetText("StrafeLeft", 1), -12, null);
			strafeLeft1.soundPath = "gui_front_slider_stereo";
			strafeLeft1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = strafeLeft1;
				currentKeyChanged = "StrafeLeft";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			strafeLeft2 = new TinyKeepButton(movement.getChildByName<MovieClip>("strafeLeft2"), "grey", 280, 54, cInput.GetText("StrafeLeft", 2), -12, null);
			strafeLeft2.soundPath = "gui_front_slider_stereo";
			strafeLeft2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = strafeLeft2;
				currentKeyChanged = "StrafeLeft";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			strafeRight1 = new TinyKeepButton(movement.getChildByName<MovieClip>("strafeRight1"), "grey", 280, 54, cInput.GetText("StrafeRight", 1), -12, null);
			strafeRight1.soundPath = "gui_front_slider_stereo";
			strafeRight1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = strafeRight1;
				currentKeyChanged = "StrafeRight";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			strafeRight2 = new TinyKeepButton(movement.getChildByName<MovieClip>("strafeRight2"), "grey", 280, 54, cInput.GetText("StrafeRight", 2), -12, null);
			strafeRight2.soundPath = "gui_front_slider_stereo";
			strafeRight2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = strafeRight2;
				currentKeyChanged = "StrafeRight";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			turnLeft1 = new TinyKeepButton(movement.getChildByName<MovieClip>("turnLeft1"), "grey", 280, 54, cInput.GetText("TurnLeft", 1), -12, null);
			turnLeft1.soundPath = "gui_front_slider_stereo";
			turnLeft1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = turnLeft1;
				currentKeyChanged = "TurnLeft";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			turnLeft2 = new TinyKeepButton(movement.getChildByName<MovieClip>("turnLeft2"), "grey", 280, 54, cInput.GetText("TurnLeft", 2), -12, null);
			turnLeft2.soundPath = "gui_front_slider_stereo";
			turnLeft2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = turnLeft2;
				currentKeyChanged = "TurnLeft";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			turnRight1 = new TinyKeepButton(movement.getChildByName<MovieClip>("turnRight1"), "grey", 280, 54, cInput.GetText("TurnRight", 1), -12, null);
			turnRight1.soundPath = "gui_front_slider_stereo";
			turnRight1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = turnRight1;
				currentKeyChanged = "TurnRight";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			turnRight2 = new TinyKeepButton(movement.getChildByName<MovieClip>("turnRight2"), "grey", 280, 54, cInput.GetText("TurnRight", 2), -12, null);
			turnRight2.soundPath = "gui_front_slider_stereo";
			turnRight2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = turnRight2;
				currentKeyChanged = "TurnRight";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
		
		// Actions panel: seven labels and sixteen rebind buttons, two each for Attack, AltAttack,
		// Defend, Jump, Sprint, Interact, Map and Special.
		actions = asset.getChildByName<MovieClip>("actions");
		
			actions.getChildByName<TextField>("attackLabel").text = Strings.PAUSE_CONTROLS_ATTACK;
			actions.getChildByName<TextField>("defendLabel").text = Strings.PAUSE_CONTROLS_DEFEND;
			actions.getChildByName<TextField>("jumpLabel").text = Strings.PAUSE_CONTROLS_JUMP;
			actions.getChildByName<TextField>("sprintLabel").text = Strings.PAUSE_CONTROLS_SPRINT;
			actions.getChildByName<TextField>("interactLabel").text = Strings.PAUSE_CONTROLS_INTERACT;
			actions.getChildByName<TextField>("mapLabel").text = Strings.PAUSE_CONTROLS_MAP;
			actions.getChildByName<TextField>("specialLabel").text = Strings.PAUSE_CONTROLS_SPECIAL;
		
			// attack1 and attack2 bind the two Attack slots and form the first grid row.
			attack1 = new TinyKeepButton(actions.getChildByName<MovieClip>("attack1"), "grey", 280, 54, cInput.GetText("Attack", 1), -12, null);
			attack1.soundPath = "gui_front_slider_stereo";
			attack1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = attack1;
				currentKeyChanged = "Attack";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			attack2 = new TinyKeepButton(actions.getChildByName<MovieClip>("attack2"), "grey", 280, 54, cInput.GetText("Attack", 2), -12, null);
			attack2.soundPath = "gui_front_slider_stereo";
			attack2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = attack2;
				currentKeyChanged = "Attack";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			// attack3 reads and rebinds AltAttack slot 1, and attack4 below handles AltAttack slot
			// 2; there is no separate AltAttack label, and refreshAll keeps the same mapping.
			attack3 = new TinyKeepButton(actions.getChildByName<MovieClip>("attack3"), "grey", 280, 54, cInput.GetText("AltAttack", 1), -12, null);
			attack3.soundPath = "gui_front_slider_stereo";
			attack3.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = attack3;
				currentKeyChanged = "AltAttack";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			attack4 = new TinyKeepButton(actions.getChildByName<MovieClip>("attack4"), "grey", 280, 54, cInput.GetText("AltAttack", 2), -12, null);
			attack4.soundPath = "gui_front_slider_stereo";
			attack4.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = attack4;
				currentKeyChanged = "AltAttack";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			defend1 = new TinyKeepButton(actions.getChildByName<MovieClip>("defend1"), "grey", 280, 54, cInput.GetText("Defend", 1), -12, null);
			defend1.soundPath = "gui_front_slider_stereo";
			defend1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = defend1;
				currentKeyChanged = "Defend";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			defend2 = new TinyKeepButton(actions.getChildByName<MovieClip>("defend2"), "grey", 280, 54, cInput.GetText("Defend", 2), -12, null);
			defend2.soundPath = "gui_front_slider_stereo";
			defend2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = defend2;
				currentKeyChanged = "Defend";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			jump1 = new TinyKeepButton(actions.getChildByName<MovieClip>("jump1"), "grey", 280, 54, cInput.GetText("Jump", 1), -12, null);
			jump1.soundPath = "gui_front_slider_stereo";
			jump1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = jump1;
				currentKeyChanged = "Jump";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			jump2 = new TinyKeepButton(actions.getChildByName<MovieClip>("jump2"), "grey", 280, 54, cInput.GetText("Jump", 2), -12, null);
			jump2.soundPath = "gui_front_slider_stereo";
			jump2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = jump2;
				currentKeyChanged = "Jump";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			sprint1 = new TinyKeepButton(actions.getChildByName<MovieClip>("sprint1"), "grey", 280, 54, cInput.GetText("Sprint", 1), -12, null);
			sprint1.soundPath = "gui_front_slider_stereo";
			sprint1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = sprint1;
				currentKeyChanged = "Sprint";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			sprint2 = new TinyKeepButton(actions.getChildByName<MovieClip>("sprint2"), "grey", 280, 54, cInput.GetText("Sprint", 2), -12, null);
			sprint2.soundPath = "gui_front_slider_stereo";
			sprint2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = sprint2;
				currentKeyChanged = "Sprint";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			interact1 = new TinyKeepButton(actions.getChildByName<MovieClip>("interact1"), "grey", 280, 54, cInput.GetText("Interact", 1), -12, null);
			interact1.soundPath = "gui_front_slider_stereo";
			interact1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = interact1;
				currentKeyChanged = "Interact";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			interact2 = new TinyKeepButton(actions.getChildByName<MovieClip>("interact2"), "grey", 280, 54, cInput.GetText("Interact", 2), -12, null);
			interact2.soundPath = "gui_front_slider_stereo";
			interact2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = interact2;
				currentKeyChanged = "Interact";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			map1 = new TinyKeepButton(actions.getChildByName<MovieClip>("map1"), "grey", 280, 54, cInput.GetText("Map", 1), -12, null);
			map1.soundPath = "gui_front_slider_stereo";
			map1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = map1;
				currentKeyChanged = "Map";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			map2 = new TinyKeepButton(actions.getChildByName<MovieClip>("map2"), "grey", 280, 54, cInput.GetText("Map", 2), -12, null);
			map2.soundPath = "gui_front_slider_stereo";
			map2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = map2;
				currentKeyChanged = "Map";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			special1 = new TinyKeepButton(actions.getChildByName<MovieClip>("special1"), "grey", 280, 54, cInput.GetText("Special", 1), -12, null);
			special1.soundPath = "gui_front_slider_stereo";
			special1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = special1;
				currentKeyChanged = "Special";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			special2 = new TinyKeepButton(actions.getChildByName<MovieClip>("special2"), "grey", 280, 54, cInput.GetText("Special", 2), -12, null);
			special2.soundPath = "gui_front_slider_stereo";
			special2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = special2;
				currentKeyChanged = "Special";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
		
		// Menu panel: eight labels and sixteen rebind buttons, two each for MenuUp, MenuDown,
		// MenuLeft, MenuRight, MenuAccept, SkipOrClose, Guide and Pause.
		menu = asset.getChildByName<MovieClip>("menu");
		
			menu.getChildByName<TextField>("menuUpLabel").text = Strings.PAUSE_CONTROLS_MENU_UP;
			menu.getChildByName<TextField>("menuDownLabel").text = Strings.PAUSE_CONTROLS_MENU_DOWN;
			menu.getChildByName<TextField>("menuLeftLabel").text = Strings.PAUSE_CONTROLS_MENU_LEFT;
			menu.getChildByName<TextField>("menuRightLabel").text = Strings.PAUSE_CONTROLS_MENU_RIGHT;
			menu.getChildByName<TextField>("menuAcceptLabel").text = Strings.PAUSE_CONTROLS_MENU_ACCEPT;
			menu.getChildByName<TextField>("skipOrCloseLabel").text = Strings.PAUSE_CONTROLS_SKIP_OR_CLOSE;
			menu.getChildByName<TextField>("guideLabel").text = Strings.PAUSE_CONTROLS_GUIDE;
			menu.getChildByName<TextField>("pauseLabel").text = Strings.PAUSE_CONTROLS_PAUSE;
		
			// Same click pattern as the movement buttons; the new binding is read back from cInput
			// when the scan ends.
			menuUp1 = new TinyKeepButton(menu.getChildByName<MovieClip>("menuUp1"), "grey", 280, 54, cInput.GetText("MenuUp", 1), -12, null);
			menuUp1.soundPath = "gui_front_slider_stereo";
			menuUp1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = menuUp1;
				currentKeyChanged = "MenuUp";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			menuUp2 = new TinyKeepButton(menu.getChildByName<MovieClip>("menuUp2"), "grey", 280, 54, cInput.GetText("MenuUp", 2), -12, null);
			menuUp2.soundPath = "gui_front_slider_stereo";
			menuUp2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = menuUp2;
				currentKeyChanged = "MenuUp";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			menuDown1 = new TinyKeepButton(menu.getChildByName<MovieClip>("menuDown1"), "grey", 280, 54, cInput.GetText("MenuDown", 1), -12, null);
			menuDown1.soundPath = "gui_front_slider_stereo";
			menuDown1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = menuDown1;
				currentKeyChanged = "MenuDown";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			menuDown2 = new TinyKeepButton(menu.getChildByName<MovieClip>("menuDown2"), "grey", 280, 54, cInput.GetText("MenuDown", 2), -12, null);
			menuDown2.soundPath = "gui_front_slider_stereo";
			menuDown2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = menuDown2;
				currentKeyChanged = "MenuDown";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			menuLeft1 = new TinyKeepButton(menu.getChildByName<MovieClip>("menuLeft1"), "grey", 280, 54, cInput.GetText("MenuLeft", 1), -12, null);
			menuLeft1.soundPath = "gui_front_slider_stereo";
			menuLeft1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = menuLeft1;
				currentKeyChanged = "MenuLeft";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			menuLeft2 = new TinyKeepButton(menu.getChildByName<MovieClip>("menuLeft2"), "grey", 280, 54, cInput.GetText("MenuLeft", 2), -12, null);
			menuLeft2.soundPath = "gui_front_slider_stereo";
			menuLeft2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = menuLeft2;
				currentKeyChanged = "MenuLeft";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			menuRight1 = new TinyKeepButton(menu.getChildByName<MovieClip>("menuRight1"), "grey", 280, 54, cInput.GetText("MenuRight", 1), -12, null);
			menuRight1.soundPath = "gui_front_slider_stereo";
			menuRight1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = menuRight1;
				currentKeyChanged = "MenuRight";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			menuRight2 = new TinyKeepButton(menu.getChildByName<MovieClip>("menuRight2"), "grey", 280, 54, cInput.GetText("MenuRight", 2), -12, null);
			menuRight2.soundPath = "gui_front_slider_stereo";
			menuRight2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = menuRight2;
				currentKeyChanged = "MenuRight";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			menuAccept1 = new TinyKeepButton(menu.getChildByName<MovieClip>("menuAccept1"), "grey", 280, 54, cInput.GetText("MenuAccept", 1), -12, null);
			menuAccept1.soundPath = "gui_front_slider_stereo";
			menuAccept1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = menuAccept1;
				currentKeyChanged = "MenuAccept";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			menuAccept2 = new TinyKeepButton(menu.getChildByName<MovieClip>("menuAccept2"), "grey", 280, 54, cInput.GetText("MenuAccept", 2), -12, null);
			menuAccept2.soundPath = "gui_front_slider_stereo";
			menuAccept2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = menuAccept2;
				currentKeyChanged = "MenuAccept";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			skipOrClose1 = new TinyKeepButton(menu.getChildByName<MovieClip>("skipOrClose1"), "grey", 280, 54, cInput.GetText("SkipOrClose", 1), -12, null);
			skipOrClose1.soundPath = "gui_front_slider_stereo";
			skipOrClose1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = skipOrClose1;
				currentKeyChanged = "SkipOrClose";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			skipOrClose2 = new TinyKeepButton(menu.getChildByName<MovieClip>("skipOrClose2"), "grey", 280, 54, cInput.GetText("SkipOrClose", 2), -12, null);
			skipOrClose2.soundPath = "gui_front_slider_stereo";
			skipOrClose2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = skipOrClose2;
				currentKeyChanged = "SkipOrClose";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			guide1 = new TinyKeepButton(menu.getChildByName<MovieClip>("guide1"), "grey", 280, 54, cInput.GetText("Guide", 1), -12, null);
			guide1.soundPath = "gui_front_slider_stereo";
			guide1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = guide1;
				currentKeyChanged = "Guide";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			guide2 = new TinyKeepButton(menu.getChildByName<MovieClip>("guide2"), "grey", 280, 54, cInput.GetText("Guide", 2), -12, null);
			guide2.soundPath = "gui_front_slider_stereo";
			guide2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = guide2;
				currentKeyChanged = "Guide";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
			// Pause slot 1 ends the menu grid's left column: it gets no down link below, so
			// changeKey keeps the selection on it after a rebind.
			pause1 = new TinyKeepButton(menu.getChildByName<MovieClip>("pause1"), "grey", 280, 54, cInput.GetText("Pause", 1), -12, null);
			pause1.soundPath = "gui_front_slider_stereo";
			pause1.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = pause1;
				currentKeyChanged = "Pause";
				currentKeyInputIndex = 1;
				CR.getInstance().startCoroutine(changeKey);
			});
			pause2 = new TinyKeepButton(menu.getChildByName<MovieClip>("pause2"), "grey", 280, 54, cInput.GetText("Pause", 2), -12, null);
			pause2.soundPath = "gui_front_slider_stereo";
			pause2.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				currentButtonChanged = pause2;
				currentKeyChanged = "Pause";
				currentKeyInputIndex = 2;
				CR.getInstance().startCoroutine(changeKey);
			});
		
		
		// Initial tab: selectTab hides all three panels, so movement is shown after it; swapping
		// these two lines would leave every panel hidden.
		selectTab(movementButton);
		movement.visible = true;

		// Right links from the tab column point into the visible panel, and each tab handler below
		// rewrites all six, so none keeps pointing into a hidden panel. On the movement tab
		// resetButton and cancelButton have no right neighbour, and clearJoystickButton leads to
		// turnRight1.
		movementButton.right = forward1;
		actionsButton.right = backward1;
		menuButton.right = strafeLeft1;
		clearJoystickButton.right = turnRight1;
		resetButton.right = null;
		cancelButton.right = null;

		// Repeats the initial wiring so returning to the movement tab restores its links after
		// another tab changed them.
		movementButton.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
			selectTab(movementButton);
			movement.visible = true;
			
			movementButton.right = forward1;
			actionsButton.right = backward1;
			menuButton.right = strafeLeft1;
			clearJoystickButton.right = turnRight1;
			resetButton.right = null;
			cancelButton.right = null;
		});
		// Actions tab: the tab column maps to attack1, attack3, defend1, interact1, map1 and
		// special1; jump1 and sprint1 are reached only by moving vertically inside the grid.
		actionsButton.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
			selectTab(actionsButton);
			actions.visible = true;
			
			movementButton.right = attack1;
			actionsButton.right = attack3;
			menuButton.right = defend1;
			clearJoystickButton.right = interact1;
			resetButton.right = map1;
			cancelButton.right = special1;
		});
		// Menu tab: the tab column maps to menuUp1, menuDown1, menuLeft1, skipOrClose1, guide1 and
		// pause1; menuRight1 and menuAccept1 are reached only through vertical links.
		menuButton.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
			selectTab(menuButton);
			menu.visible = true;
			
			movementButton.right = menuUp1;
			actionsButton.right = menuDown1;
			menuButton.right = menuLeft1;
			clearJoystickButton.right = skipOrClose1;
			resetButton.right = guide1;
			cancelButton.right = pause1;
		});
			
			// Joystick links for the movement grid: two columns, slot 1 on the left and slot 2 on
			// the right, rows linked up and down in panel order, with no up link on the top row
			// and no down link on the bottom row. Left links from column 1 go back to the tab
			// column, and every rebind button gets once set to true.
			forward1.right = forward2;
			forward1.down = backward1;
			forward1.once = true;
			forward1.left = movementButton;
			forward2.left = forward1;
			forward2.down = backward2;
			forward2.once = true;
			// backward1 leads left to actionsButton, matching actionsButton.right pointing at
			// backward1 on this tab.
			backward1.up = forward1;
			backward1.right = backward2;
			backward1.down = strafeLeft1;
			backward1.left = actionsButton;
			backward1.once = true;
			backward2.up = forward2;
			backward2.left = backward1;
			backward2.down = strafeLeft2;
			backward2.once = true;
			strafeLeft1.up = backward1;
			strafeLeft1.right = strafeLeft2;
			strafeLeft1.down = strafeRight1;
			strafeLeft1.left = menuButton;
			strafeLeft1.once = true;
			strafeLeft2.up = backward2;
			strafeLeft2.left = strafeLeft1;
			strafeLeft2.down = strafeRight2;
			strafeLeft2.once = true;
			strafeRight1.up = strafeLeft1;
			strafeRight1.right = strafeRight2;
			strafeRight1.down = turnLeft1;
			// Both strafe rows lead left to menuButton, whose right link on this tab returns only
			// to strafeLeft1.
			strafeRight1.left = menuButton;
			strafeRight1.once = true;
			strafeRight2.up = strafeLeft2;
			strafeRight2.left = strafeRight1;
			strafeRight2.down = turnLeft2;
			strafeRight2.once = true;
			turnLeft1.up = strafeRight1;
			turnLeft1.right = turnLeft2;
			turnLeft1.down = turnRight1;
			// turnLeft1 and turnRight1 both lead left to clearJoystickButton, whose right link
			// returns only to turnRight1.
			turnLeft1.left = clearJoystickButton;
			turnLeft1.once = true;
			turnLeft2.up = strafeRight2;
			turnLeft2.left = turnLeft1;
			turnLeft2.down = turnRight2;
			turnLeft2.once = true;
			turnRight1.up = turnLeft1;
			turnRight1.right = turnRight2;
			turnRight1.left = clearJoystickButton;
			turnRight1.once = true;
			turnRight2.up = turnLeft2;
			turnRight2.left = turnRight1;
			turnRight2.once = true;

			// Vertical chain of the tab column from movementButton down to cancelButton, with no
			// wrap-around at either end; these links stay fixed across tabs, only the right links
			// change.
			movementButton.down = actionsButton;
			actionsButton.up = movementButton;
			actionsButton.down = menuButton;
			menuButton.up = actionsButton;
			menuButton.down = clearJoystickButton;
			clearJoystickButton.up = menuButton;
			clearJoystickButton.down = resetButton;
			resetButton.up = clearJoystickButton;
			resetButton.down = cancelButton;
			cancelButton.up = resetButton;
			// cancelButton is the one tab-column button with once set; the three tab buttons,
			// resetButton and clearJoystickButton are left without it.
			cancelButton.once = true;
			
			// Actions grid links: the AltAttack row (attack3, attack4) sits between Attack and
			// Defend. Column-1 left links return to the tab column, with defend1 and jump1 both
			// leading to menuButton and sprint1 and interact1 both to clearJoystickButton.
			attack1.right = attack2;
			attack1.left = movementButton;
			attack1.down = attack3;
			attack1.once = true;
			attack2.left = attack1;
			attack2.down = attack4;
			attack2.once = true;
			attack3.left = actionsButton;
			attack3.up = attack1;
			attack3.right = attack4;
			attack3.down = defend1;
			attack3.once = true;
			attack4.up = attack2;
			attack4.left = attack3;
			attack4.down = defend2;
			attack4.once = true;

			defend1.up = attack3;
			defend1.left = menuButton;
			defend1.right = defend2;
			defend1.down = jump1;
			defend1.once = true;
			defend2.up = attack4;
			defend2.left = defend1;
			defend2.down = jump2;
			defend2.once = true;
			jump1.left = menuButton;
			jump1.up = defend1;
			jump1.right = jump2;
			jump1.down = sprint1;
			jump1.once = true;
			jump2.left = jump1;
			jump2.up = defend2;
			jump2.down = sprint2;
			jump2.once = true;
			sprint1.left = clearJoystickButton;
			sprint1.up = jump1;
			sprint1.right = sprint2;
			sprint1.down = interact1;
			sprint1.once = true;
			sprint2.left = sprint1;
			sprint2.up = jump2;
			sprint2.down = interact2;
			sprint2.once = true;
			interact1.left = clearJoystickButton;
			interact1.up = sprint1;
			interact1.right = interact2;
			interact1.down = map1;
			interact1.once = true;
			interact2.up = sprint2;
			interact2.left = interact1;
			interact2.down = map2;
			interact2.once = true;
			map1.up = interact1;
			map1.left = resetButton;
			map1.right = map2;
			map1.down = special1;
			map1.once = true;
			map2.up = interact2;
			map2.left = map1;
			map2.down = special2;
			map2.once = true;
			// special1 and special2 end the grid with no down links, so after rebinding either one
			// changeKey leaves the selection where it is.
			special1.up = map1;
			special1.left = cancelButton;
			special1.right = special2;
			special1.once = true;
			special2.up = map2;
			special2.left = special1;
			special2.once = true;
			
			// Menu grid links follow the same two-column shape; menuLeft1 and menuRight1 both lead
			// left to menuButton, and menuAccept1 and skipOrClose1 both to clearJoystickButton.
			menuUp1.left = movementButton;
			menuUp1.right = menuUp2;
			menuUp1.down = menuDown1;
			menuUp1.once = true;
			menuUp2.left = menuUp1;
			menuUp2.down = menuDown2;
			menuUp2.once = true;
			menuDown1.up = menuUp1;
			menuDown1.left = actionsButton;
			menuDown1.right = menuDown2;
			menuDown1.down = menuLeft1;
			menuDown1.once = true;
			menuDown2.up = menuUp2;
			menuDown2.left = menuDown1;
			menuDown2.down = menuLeft2;
			menuDown2.once = true;
			menuLeft1.up = menuDown1;
			menuLeft1.left = menuButton;
			menuLeft1.right = menuLeft2;
			menuLeft1.down = menuRight1;
			menuLeft1.once = true;
			menuLeft2.up = menuDown2;
			menuLeft2.left = menuLeft1;
			menuLeft2.down = menuRight2;
			menuLeft2.once = true;
			menuRight1.left = menuButton;
			menuRight1.up = menuLeft1;
			menuRight1.right = menuRight2;
			menuRight1.down = menuAccept1;
			menuRight1.once = true;
			menuRight2.up = menuLeft2;
			menuRight2.left = menuRight1;
			menuRight2.down = menuAccept2;
			menuRight2.once = true;
			menuAccept1.up = menuRight1;
			menuAccept1.left = clearJoystickButton;
			menuAccept1.right = menuAccept2;
			menuAccept1.down = skipOrClose1;
			menuAccept1.once = true;
			menuAccept2.up = menuRight2;
			menuAccept2.left = menuAccept1;
			menuAccept2.down = skipOrClose2;
			menuAccept2.once = true;
			skipOrClose1.up = menuAccept1;
			skipOrClose1.left = clearJoystickButton;
			skipOrClose1.right = skipOrClose2;
			skipOrClose1.down = guide1;
			skipOrClose1.once = true;
			skipOrClose2.up = menuAccept2;
			skipOrClose2.left = skipOrClose1;
			skipOrClose2.down = guide2;
			skipOrClose2.once = true;
			guide1.up = skipOrClose1;
			guide1.left = resetButton;
			guide1.right = guide2;
			guide1.down = pause1;
			guide1.once = true;
			guide2.up = skipOrClose2;
			guide2.left = guide1;
			guide2.down = pause2;
			guide2.once = true;
			pause1.up = guide1;
			pause1.left = cancelButton;
			pause1.right = pause2;
			pause1.once = true;
			pause2.up = guide2;
			pause2.left = pause1;
			pause2.once = true;
	}
	
	/// <summary>
	/// Puts all three tab labels back to their plain Strings text before bracketing the chosen one,
	/// so repeated selection cannot stack brackets: a label X shown as "[ X ]" returns to X and
	/// becomes "[ X ]" again, never "[ [ X ] ]". All three panels end hidden; the caller must show
	/// the matching one afterwards.
	/// </summary>
	void selectTab(TinyKeepButton button) {
		movementButton.buttonCopy.text = Strings.PAUSE_CONTROLS_MOVEMENT;
		actionsButton.buttonCopy.text = Strings.PAUSE_CONTROLS_ACTIONS;
		menuButton.buttonCopy.text = Strings.PAUSE_CONTROLS_MENU;
		
		movement.visible = false;
		actions.visible = false;
		menu.visible = false;
		
		// Wraps the plain label just restored above, marking the active tab.
		button.buttonCopy.text = "[ " + button.buttonCopy.text + " ]";
		
		// All three are recentred because each of their labels may have changed width.
		movementButton.centerText();
		actionsButton.centerText();
		menuButton.centerText();
	}
	
	/// <summary>
	/// Performs one rebind from the shared fields set by the click handler: shows a placeholder,
	/// calls cInput.ChangeKey for that action and slot, waits frame by frame until cInput.scanning
	/// is false, then writes back cInput's text for the slot and moves the joystick selection.
	/// </summary>
	IEnumerator changeKey() {
		// Placeholder shown while waiting; centerText follows every text change on these buttons.
		currentButtonChanged.buttonCopy.text = "? ? ?";
		currentButtonChanged.centerText();
		cInput.ChangeKey(currentKeyChanged, currentKeyInputIndex);
		// Mouse input on the whole page goes off before waiting, so no other button can be clicked
		// and overwrite the shared fields while cInput is scanning; the cursor is hidden for the
		// same span.
		asset.mouseChildrenEnabled = false;
		asset.mouseEnabled = false;
		Screen.showCursor = false;
		Debug.Log("showcursorfalse");
		// Yields one frame at a time; while scanning stays true the page stays locked and the
		// cursor hidden.
		while(cInput.scanning) {
			yield return null;
		}
		// Mouse input comes back only after scanning has ended; the cursor is shown again once the
		// label is updated.
		asset.mouseChildrenEnabled = true;
		asset.mouseEnabled = true;
		// Reads back whatever cInput now holds for the slot, so the label shows the result even
		// when the binding did not change.
		currentButtonChanged.buttonCopy.text = cInput.GetText(currentKeyChanged, currentKeyInputIndex);
		currentButtonChanged.centerText();
		Screen.showCursor = true;
		// Only with a joystick: selection moves to the button below the one just rebound, or stays
		// on it at the bottom of a column. Example: after rebinding forward1 the selection lands
		// on backward1; after turnRight2, which has no down link, it stays on turnRight2.
		if(GameInput.isJoystick()) {
			if(currentButtonChanged.down != null) {
				gui.selectButton(currentButtonChanged.down, false, true);
			} else {
				gui.selectButton(currentButtonChanged, false, true);
			}
		}
		// One more frame passes before the coroutine finishes.
		yield return null;
	}
	
	/// <summary>
	/// Rewrites and recentres the text of every rebind button from cInput, using the same action
	/// and slot pairs as the constructor, including AltAttack for attack3 and attack4. A rebind
	/// button added to the constructor must be added here too, or it will show stale text after a
	/// reset or clear-joystick.
	/// </summary>
	void refreshAll() {
		forward1.buttonCopy.text = cInput.GetText("Forward", 1);
		forward1.centerText();
		forward2.buttonCopy.text = cInput.GetText("Forward", 2);
		forward2.centerText();
		backward1.buttonCopy.text = cInput.GetText("Backward", 1);
		backward1.centerText();
		backward2.buttonCopy.text = cInput.GetText("Backward", 2);
		backward2.centerText();
		strafeLeft1.buttonCopy.text = cInput.GetText("StrafeLeft", 1);
		strafeLeft1.centerText();
		strafeLeft2.buttonCopy.text = cInput.GetText("StrafeLeft", 2);
		strafeLeft2.centerText();
		strafeRight1.buttonCopy.text = cInput.GetText("StrafeRight", 1);
		strafeRight1.centerText();
		strafeRight2.buttonCopy.text = cInput.GetText("StrafeRight", 2);
		strafeRight2.centerText();
		turnLeft1.buttonCopy.text = cInput.GetText("TurnLeft", 1);
		turnLeft1.centerText();
		turnLeft2.buttonCopy.text = cInput.GetText("TurnLeft", 2);
		turnLeft2.centerText();
		turnRight1.buttonCopy.text = cInput.GetText("TurnRight", 1);
		turnRight1.centerText();
		turnRight2.buttonCopy.text = cInput.GetText("TurnRight", 2);
		turnRight2.centerText();
		attack1.buttonCopy.text = cInput.GetText("Attack", 1);
		attack1.centerText();
		attack2.buttonCopy.text = cInput.GetText("Attack", 2);
		attack2.centerText();
		attack3.buttonCopy.text = cInput.GetText("AltAttack", 1);
		attack3.centerText();
		attack4.buttonCopy.text = cInput.GetText("AltAttack", 2);
		attack4.centerText();
		defend1.buttonCopy.text = cInput.GetText("Defend", 1);
		defend1.centerText();
		defend2.buttonCopy.text = cInput.GetText("Defend", 2);
		defend2.centerText();
		jump1.buttonCopy.text = cInput.GetText("Jump", 1);
		jump1.centerText();
		jump2.buttonCopy.text = cInput.GetText("Jump", 2);
		jump2.centerText();
		sprint1.buttonCopy.text = cInput.GetText("Sprint", 1);
		sprint1.centerText();
		sprint2.buttonCopy.text = cInput.GetText("Sprint", 2);
		sprint2.centerText();
		interact1.buttonCopy.text = cInput.GetText("Interact", 1);
		interact1.centerText();
		interact2.buttonCopy.text = cInput.GetText("Interact", 2);
		interact2.centerText();
		map1.buttonCopy.text = cInput.GetText("Map", 1);
		map1.centerText();
		map2.buttonCopy.text = cInput.GetText("Map", 2);
		map2.centerText();
		special1.buttonCopy.text = cInput.GetText("Special", 1);
		special1.centerText();
		special2.buttonCopy.text = cInput.GetText("Special", 2);
		special2.centerText();
		menuUp1.buttonCopy.text = cInput.GetText("MenuUp", 1);
		menuUp1.centerText();
		menuUp2.buttonCopy.text = cInput.GetText("MenuUp", 2);
		menuUp2.centerText();
		menuDown1.buttonCopy.text = cInput.GetText("MenuDown", 1);
		menuDown1.centerText();
		menuDown2.buttonCopy.text = cInput.GetText("MenuDown", 2);
		menuDown2.centerText();
		menuLeft1.buttonCopy.text = cInput.GetText("MenuLeft", 1);
		menuLeft1.centerText();
		menuLeft2.buttonCopy.text = cInput.GetText("MenuLeft", 2);
		menuLeft2.centerText();
		menuRight1.buttonCopy.text = cInput.GetText("MenuRight", 1);
		menuRight1.centerText();
		menuRight2.buttonCopy.text = cInput.GetText("MenuRight", 2);
		menuRight2.centerText();
		menuAccept1.buttonCopy.text = cInput.GetText("MenuAccept", 1);
		menuAccept1.centerText();
		menuAccept2.buttonCopy.text = cInput.GetText("MenuAccept", 2);
		menuAccept2.centerText();
		skipOrClose1.buttonCopy.text = cInput.GetText("SkipOrClose", 1);
		skipOrClose1.centerText();
		skipOrClose2.buttonCopy.text = cInput.GetText("SkipOrClose", 2);
		skipOrClose2.centerText();
		guide1.buttonCopy.text = cInput.GetText("Guide", 1);
		guide1.centerText();
		guide2.buttonCopy.text = cInput.GetText("Guide", 2);
		guide2.centerText();
		pause1.buttonCopy.text = cInput.GetText("Pause", 1);
		pause1.centerText();
		pause2.buttonCopy.text = cInput.GetText("Pause", 2);
		pause2.centerText();
	}
	
	/// <summary>
	/// Not called by the constructor; with a joystick active it selects forward1, the first cell of
	/// the movement grid shown when the page is built. With no joystick no selection is made.
	/// </summary>
	public void init() {
		if(GameInput.isJoystick()) {
			gui.selectButton(forward1, false, false);
		}
	}
}
