/*
 * Runs the character-customization screen: the constructor wraps named child clips of the Flash
 * asset in TinyKeepButtons, pairs the arrow buttons into Selectors, sets label text, links buttons
 * for directional navigation and attaches click handlers. init() turns the diorama and camera
 * toward the preview and, on its first call, collects the male and female preview models and hands
 * activateCharacter to CR. activateCharacter walks the models in, restores saved choices from
 * PlayerPrefs and hands startIdling to CR. Selector changes recolour or swap parts on both models
 * at once. Begin copies the selector values into appearance, dispatches beginSignal and stores
 * them in PlayerPrefs; exit() and exit2() play the outgoing camera moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
/// <summary>
/// Customize character screen controller.
/// </summary>
public class TitleScreenPlayerCustomize
{
	/// <summary>
	/// The asset.
	/// </summary>
	public MovieClip asset;
	/// <summary>
	/// Signal when user selected back.
	/// </summary>
	public Signal backSignal = new Signal();
	/// <summary>
	/// Signal when user selected begin.
	/// </summary>
	public Signal beginSignal = new Signal();
	/// <summary>
	/// Whether GUI is in plus mode.
	/// </summary>
	public bool plusMode = false;
	/// <summary>
	/// Current appearance.
	/// </summary>
	public Appearance appearance = new Appearance();
	/// <summary>
	/// Back button.
	/// </summary>
	public TinyKeepButton backButton;
	/// <summary>
	/// Begin game button.
	/// </summary>
	private TinyKeepButton beginButton;
	/// <summary>
	/// Player name input controls.
	/// </summary>
	private TextInputBox nameInput;
	/// <summary>
	/// Button enabling male model.
	/// </summary>
	private TinyKeepButton maleButton;
	/// <summary>
	/// Button enabling female model.
	/// </summary>
	private TinyKeepButton femaleButton;
	/// <summary>
	/// Previous head button.
	/// </summary>
	private TinyKeepButton headBackButton;
	/// <summary>
	/// Next head button.
	/// </summary>
	private TinyKeepButton headForwardButton;
	/// <summary>
	/// Previous head colour button.
	/// </summary>
	private TinyKeepButton headColourBackButton;
	/// <summary>
	/// Next head colour button.
	/// </summary>
	private TinyKeepButton headColourForwardButton;
	/// <summary>
	/// Previous skin colour button.
	/// </summary>
	private TinyKeepButton skinBackButton;
	/// <summary>
	/// Next skin colour button.
	/// </summary>
	private TinyKeepButton skinForwardButton;
	/// <summary>
	/// Previous jacket colour button.
	/// </summary>
	private TinyKeepButton jacketBackButton;
	/// <summary>
	/// Next jacket colour button.
	/// </summary>
	private TinyKeepButton jacketForwardButton;
	/// <summary>
	/// Previous trouser colour button.
	/// </summary>
	private TinyKeepButton trouserBackButton;
	/// <summary>
	/// Next trouser colour button.
	/// </summary>
	private TinyKeepButton trouserForwardButton;
	/// <summary>
	/// Previous level button.
	/// </summary>
	private TinyKeepButton levelBackButton;
	/// <summary>
	/// Next level button.
	/// </summary>
	private TinyKeepButton levelForwardButton;
	/// <summary>
	/// Head type selector.
	/// </summary>
	private Selector headSelector;
	/// <summary>
	/// Head colour selector.
	/// </summary>
	private Selector headColourSelector;
	/// <summary>
	/// Skin colour selector.
	/// </summary>
	private Selector skinSelector;
	/// <summary>
	/// Jacket colour selector.
	/// </summary>
	private Selector jacketSelector;
	/// <summary>
	/// Trouser colour selector.
	/// </summary>
	private Selector trouserSelector;
	/// <summary>
	/// Level selector.
	/// </summary>
	public Selector levelSelector;
	/// <summary>
	/// Name of last head object.
	/// </summary>
	private string previousHeadname;
	/// <summary>
	/// Whether GUI is enabled.
	/// </summary>
	public bool enabled = true;
	/// <summary>
	/// Whether player is female.
	/// </summary>
	private bool isFemale;
	/// <summary>
	/// Whether level selection is allowed.
	/// </summary>
	private bool levelAllowed = true;
	/// <summary>
	/// TinyKeepGUIManager conrol class.
	/// </summary>
	private TinyKeepGUIManager gui;
	/// <summary>
	/// Preview player models.
	/// </summary>
	private List<GameObject> players = new List<GameObject>();
	/// <summary>
	/// Initializes a new instance of the <see cref="TitleScreenPlayerCustomize"/> class.
	/// </summary>
	/// <param name='asset'>
	/// Asset.
	/// </param>
	public TitleScreenPlayerCustomize (MovieClip asset)
	{
		// Throws a NullReferenceException if no object named "Main Camera" exists, since Find
		// returns null before GetComponent is called.
		gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		
		this.asset = asset;
		backButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("backButton"),
			"grey",
			155,
			54,
			Strings.PLAYER_CUSTOMIZATION_BACK_BUTTON,
			-14,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset")
			);
		backButton.soundPath = "gui_front_back_stereo";
		beginButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("beginButton"),
			"red",
			236,
			54,
			Strings.PLAYER_CUSTOMIZATION_BEGIN_BUTTON,
			-11
			);
		beginButton.soundPath = "gui_front_start_stereo";
		
		headBackButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("headBackButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset")
			);
		// Every back arrow icon is nudged 8 units right and 1 down, and every forward arrow icon
		// 12 right and 1 down; the same pair of offsets repeats for each arrow button below.
		headBackButton.icon.x += 8;
		headBackButton.icon.y++;
		headForwardButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("headForwardButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset")
			);
		headForwardButton.icon.x += 12;
		headForwardButton.icon.y++;
		headColourBackButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("headColourBackButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset")
			);
		headColourBackButton.icon.x += 8;
		headColourBackButton.icon.y++;
		headColourForwardButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("headColourForwardButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset")
			);
		headColourForwardButton.icon.x += 12;
		headColourForwardButton.icon.y++;
		skinBackButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("skinBackButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset")
			);
		skinBackButton.icon.x += 8;
		skinBackButton.icon.y++;
		skinForwardButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("skinForwardButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset")
			);
		skinForwardButton.icon.x += 12;
		skinForwardButton.icon.y++;
		jacketBackButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("jacketBackButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset")
			);
		jacketBackButton.icon.x += 8;
		jacketBackButton.icon.y++;
		jacketForwardButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("jacketForwardButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset")
			);
		jacketForwardButton.icon.x += 12;
		jacketForwardButton.icon.y++;
		trouserBackButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("trouserBackButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset")
			);
		trouserBackButton.icon.x += 8;
		trouserBackButton.icon.y++;
		trouserForwardButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("trouserForwardButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset")
			);
		trouserForwardButton.icon.x += 12;
		trouserForwardButton.icon.y++;
		levelBackButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("levelBackButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset")
			);
		levelBackButton.icon.x += 8;
		levelBackButton.icon.y++;
		levelForwardButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("levelForwardButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset")
			);
		levelForwardButton.icon.x += 12;
		levelForwardButton.icon.y++;
		maleButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("maleButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "MaleIconAsset")
			);
		// Net shift is 85 right (-85 + 170) and 181 down.
		maleButton.asset.x -= 85;
		maleButton.asset.x += 170;
		maleButton.asset.y += 181;
		maleButton.icon.x += 10;
		maleButton.icon.y += 0;
		femaleButton = new TinyKeepButton(
			asset.getChildByName<MovieClip>("femaleButton"),
			"grey",
			70,
			54,
			string.Empty,
			0,
			new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "FemaleIconAsset")
			);
		// Net shift is 213 left (-310 + 97) and 237 down.
		femaleButton.asset.x -= 310;
		femaleButton.asset.x += 97;
		femaleButton.asset.y += 237;
		femaleButton.icon.x += 8;
		femaleButton.icon.y++;
		
		// Each range runs from 0 to the last index of the list the matching handler reads, so
		// currentValue can be used directly as an index. Jacket and trousers both index
		// Colours.CLOTHES. Levels instead run from 1 to 20.
		headSelector = new Selector(headBackButton, headForwardButton, 0, Appearance.HEADS.Count - 1);
		headSelector.valueChanged.add(headChangedHandler);
		headColourSelector = new Selector(headColourBackButton, headColourForwardButton, 0, Colours.HAIR.Count - 1);
		headColourSelector.valueChanged.add(headColourChangedHandler);
		skinSelector = new Selector(skinBackButton, skinForwardButton, 0, Colours.SKINS.Count - 1);
		skinSelector.valueChanged.add(skinChangedHandler);
		jacketSelector = new Selector(jacketBackButton, jacketForwardButton, 0, Colours.CLOTHES.Count - 1);
		jacketSelector.valueChanged.add(jacketChangedHandler);
		trouserSelector = new Selector(trouserBackButton, trouserForwardButton, 0, Colours.CLOTHES.Count - 1);
		trouserSelector.valueChanged.add(trouserChangedHandler);
		levelSelector = new Selector(levelBackButton, levelForwardButton, 1, 20);
		levelSelector.valueChanged.add(levelChangedHandler);
		// Wrapping is turned off only for the level selector.
		levelSelector.wrap = false;
		
		asset.getChildByName<TextField>("headLabel").text = Strings.PLAYER_CUSTOMIZATION_HEAD;
		asset.getChildByName<TextField>("headColourLabel").text = Strings.PLAYER_CUSTOMIZATION_HEAD_COLOUR;
		asset.getChildByName<TextField>("skinColourLabel").text = Strings.PLAYER_CUSTOMIZATION_SKIN_COLOUR;
		asset.getChildByName<TextField>("jacketColourLabel").text = Strings.PLAYER_CUSTOMIZATION_JACKET_COLOUR;
		asset.getChildByName<TextField>("trouserColourLabel").text = Strings.PLAYER_CUSTOMIZATION_TROUSER_COLOUR;
		// Left blank here; levelChangedHandler fills it with the chosen level and its locked
		// state.
		asset.getChildByName<TextField>("levelLabel").text = string.Empty;
		
		nameInput = new TextInputBox(
			asset.getChildByName<MovieClip>("playerNameInput"),
			285,
			45,
			string.Empty,
			25
			);
		asset.getChildByName<TextField>("nameInputLabel").text = Strings.PLAYER_CUSTOMIZATION_NAME;
		nameInput.asset.x -= 10;
		// On mobile the name field is only hidden. It still holds the name set by init(), and
		// Begin reads that text.
		if (_TinyKeepMain.isMobile())
		{
			asset.getChildByName<MovieClip>("playerNameInput").visible = false;
			asset.getChildByName<TextField>("nameInputLabel").visible = false;
			asset.getChildByName<MovieClip>("nameInputIcon").visible = false;
		}
		
		// Models "players[0]" and "players[1]" are the male and female previews, in the order
		// init() adds them. Showing one means hiding the other's "models" child. Clicking before
		// init() has filled the list throws an ArgumentOutOfRangeException.
		maleButton.asset.addEventListener(MouseEvent.CLICK, delegate(pumpkin.events.CEvent e)
		{
			players[0].transform.Find("models").gameObject.SetActive(true);
			players[1].transform.Find("models").gameObject.SetActive(false);
			isFemale = false;
		});
		femaleButton.asset.addEventListener(MouseEvent.CLICK, delegate(pumpkin.events.CEvent e)
		{
			players[0].transform.Find("models").gameObject.SetActive(false);
			players[1].transform.Find("models").gameObject.SetActive(true);
			isFemale = true;
		});
		
		backButton.asset.addEventListener(MouseEvent.CLICK, delegate(pumpkin.events.CEvent e)
		{
			backSignal.dispatch();
		});
		beginButton.asset.addEventListener(MouseEvent.CLICK, delegate(pumpkin.events.CEvent e)
		{
			// While the chosen level is locked, levelAllowed is false and the click has no effect.
			if (levelAllowed)
			{
			_TinyKeepMain.backButton = null;
				// An empty name falls back to "John Doe".
				appearance.playerName = nameInput.getText().Length > 0 ? nameInput.getText() : "John Doe";
				appearance.female = isFemale;
				// appearance is fully filled in before beginSignal is dispatched, so listeners can
				// read the final choices from it.
				appearance.head = headSelector.currentValue;
				appearance.headColour = headColourSelector.currentValue;
				appearance.skinColour = skinSelector.currentValue;
				appearance.jacketColour = jacketSelector.currentValue;
				appearance.trouserColour = trouserSelector.currentValue;
				// Head index 4 refers to a position in Appearance.HEADS.
				if (appearance.female == false && appearance.head == 4)
				{
					_Steam.setSimpleAchievement("ACH_TASH");
				}
				
				beginSignal.dispatch();
				// "female" is stored as the string "true" or "false". activateCharacter compares
				// it with "true", so a missing key restores the male model.
				PlayerPrefs.SetString("played", "true");
				PlayerPrefs.SetString("name", appearance.playerName);
				PlayerPrefs.SetString("female", appearance.female ? "true" : "false");
				PlayerPrefs.SetInt("head", appearance.head);
				PlayerPrefs.SetInt("headColour", appearance.headColour);
				PlayerPrefs.SetInt("skinColour", appearance.skinColour);
				PlayerPrefs.SetInt("jacketColour", appearance.jacketColour);
				PlayerPrefs.SetInt("trouserColour", appearance.trouserColour);
				// The level is saved even when it is not 1. init() reads it back outside plus
				// mode.
				PlayerPrefs.SetInt("level", levelSelector.currentValue);
				if (levelSelector.currentValue != 1)
				{
					_Steam.setSimpleAchievement("ACH_CHEAT");
				}
			}
		});
		// Navigation grid: the back arrows form the left column and the forward arrows the right
		// column, from head down to level. Right of the head-colour and skin rows leads to
		// maleButton and right of the jacket row to femaleButton. Down from the level row leads to
		// back and begin.
		headBackButton.right = headForwardButton;
		headBackButton.down = headColourBackButton;
		headForwardButton.left = headBackButton;
		headForwardButton.down = headColourForwardButton;
		headColourBackButton.up = headBackButton;
		headColourBackButton.right = headColourForwardButton;
		headColourBackButton.down = skinBackButton;
		headColourForwardButton.up = headForwardButton;
		headColourForwardButton.left = headColourBackButton;
		headColourForwardButton.down = skinForwardButton;
		headColourForwardButton.right = maleButton;
		skinBackButton.up = headColourBackButton;
		skinBackButton.right = skinForwardButton;
		skinBackButton.down = jacketBackButton;
		skinForwardButton.up = headColourForwardButton;
		skinForwardButton.left = skinBackButton;
		skinForwardButton.down = jacketForwardButton;
		skinForwardButton.right = maleButton;
		jacketBackButton.up = skinBackButton;
		jacketBackButton.right = jacketForwardButton;
		jacketBackButton.down = trouserBackButton;
		jacketForwardButton.up = skinForwardButton;
		jacketForwardButton.left = jacketBackButton;
		jacketForwardButton.down = trouserForwardButton;
		jacketForwardButton.right = femaleButton;
		trouserBackButton.up = jacketBackButton;
		trouserBackButton.right = trouserForwardButton;
		trouserBackButton.down = levelBackButton;
		trouserForwardButton.up = jacketForwardButton;
		trouserForwardButton.left = trouserBackButton;
		trouserForwardButton.down = levelForwardButton;
		levelBackButton.up = trouserBackButton;
		levelBackButton.right = levelForwardButton;
		levelBackButton.down = backButton;
		levelForwardButton.up = trouserForwardButton;
		levelForwardButton.left = levelBackButton;
		levelForwardButton.down = beginButton;
		
		backButton.up = levelBackButton;
		backButton.right = beginButton;
		// levelChangedHandler switches beginButton.once together with levelAllowed. backButton
		// keeps its value.
		backButton.once = true;
		beginButton.up = levelForwardButton;
		beginButton.left = backButton;
		beginButton.once = true;
		
		maleButton.left = skinForwardButton;
		maleButton.down = femaleButton;
		femaleButton.left = jacketForwardButton;
		femaleButton.up = maleButton;
	}
	/// <summary>
	/// Initialize.
	/// </summary>
	public void init()
	{
		// Plus mode locks the level selector at 1. Otherwise the saved level is restored,
		// defaulting to 1.
		if (plusMode)
		{
			levelSelector.disabled = true;
			levelSelector.setValue(1);
		}
		else
		{
			levelSelector.disabled = false;
			levelSelector.setValue(PlayerPrefs.GetInt("level", 1));
		}
		
		// Get current Steam user name if game has not been played
		string name = PlayerPrefs.GetString("name", _Steam.getPlayerName());
		// The field is filled only while empty, so a name entered earlier survives a return to
		// this screen.
		if (nameInput.getText().Length == 0) nameInput.textInput.text = name;
		
		// Rotate diorama
		GameObject diorama = GameObject.Find("diorama");
		// Diorama is disabled while the tween turns it 180 degrees over 2.5 s. exit() re-enables
		// it and turns it back to 0.
		diorama.GetComponent<Diorama>().enabled = false;
		iTween.RotateTo(
			diorama,
			iTween.Hash(
				"x", 0.0f,
				"y", 180.0f,
				"z", 0.0f,
				"time", 2.5f,
				"easetype", "easeInOutCubic"
			)
		);
		SoundPlayer.PlayGUISound (
			"NewGame/GUI/gui_whoosh_start",
			1,
			1,
			"camera",
			0.0,
			0,
			0,
			0,
			SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ,
			SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ,
			0,
			true,
			false,
			true,
			false,
			false
		);
		// Move camera
		GameObject camera = GameObject.Find("Chase Camera");
		// Move and rotation both last 2.5 s with the same easing, matching the diorama turn.
		iTween.MoveTo(
			camera,
			iTween.Hash(
				"x", 0.02504513f,
				"y", 0.3244065f,
				"z", 0.2266104f,
				"time", 2.5f,
				"easetype", "easeInOutCubic"
			)
		);
		iTween.RotateTo(
			camera,
			iTween.Hash(
				"x", 351.5022f,
				"y", 346.3886f,
				"z", 1.156832f,
				"time", 2.5f,
				"easetype", "easeInOutCubic"
			)
		);
		
		// Set up character
		if (players.Count == 0)
		{
			for (int i = 0; i < 2; i ++)
			{
				players.Add(GameObject.Find("player_customize" + (i == 0?string.Empty:"_female")));
				CR.getInstance().startCoroutine(activateCharacter, 2.6f);
			}
		}
	}
	/// <summary>
	/// Publishes backButton as _TinyKeepMain.backButton, which the begin click sets back to null.
	/// With a joystick it also preselects the begin button through the GUI manager, then yields
	/// once.
	/// </summary>
	public IEnumerator initButtons()
	{
		_TinyKeepMain.backButton = backButton;
		if (GameInput.isJoystick())
		{
			gui.selectButton(beginButton, false, false);
		}
		yield return null;
	}
	/// <summary>
	/// Start exit animation.
	/// </summary>
	public void exit()
	{
		// Rotate diorama
		GameObject diorama = GameObject.Find("diorama");
		// Undoes init(): the Diorama component is re-enabled and the diorama rotates back to 0 on
		// all axes.
		diorama.GetComponent<Diorama>().enabled = true;
		iTween.RotateTo(
			diorama,
			iTween.Hash(
				"x", 0.0f,
				"y", 0.0f,
				"z", 0.0f,
				"time", 2.5f,
				"easetype", "easeInOutCubic"
			)
		);
		SoundPlayer.PlayGUISound (
			"NewGame/GUI/gui_whoosh_start",
			1,
			1,
			"camera",
			0.0,
			0,
			0,
			0,
			SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ,
			SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ,
			0,
			true,
			false,
			true,
			false,
			false
		);
		// Move camera
		GameObject camera = GameObject.Find("Chase Camera");
		iTween.MoveTo(
			camera,
			iTween.Hash(
				"x", 0.07047468f,
				"y", 1.966506f,
				"z", -2.046056f,
				"time", 2.5f,
				"easetype", "easeInOutCubic"
			)
		);
		// Uses the same 2.5 s duration and easing as the move above.
		iTween.RotateTo(
			camera,
			iTween.Hash(
				"x", 47.4853f,
				"y", 355.1994f,
				"z", 356.4627f,
				"time", 2.5f,
				"easetype", "easeInOutCubic"
			)
		);
	}
	/// <summary>
	/// Second phase of exit animation.
	/// </summary>
	public void exit2()
	{
		// Follows exit() with a second camera move, using the "middle" whoosh where exit() uses
		// "start".
		SoundPlayer.PlayGUISound (
			"NewGame/GUI/gui_whoosh_middle",
			1,
			1,
			"camera",
			0.0,
			0,
			0,
			0,
			SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ,
			SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ,
			0,
			true,
			false,
			true,
			false,
			false
		);
		// Move camera
		GameObject camera = GameObject.Find("Chase Camera");
		// The move lasts 2.4 s while the rotation below lasts 2.5 s.
		iTween.MoveTo(
			camera,
			iTween.Hash(
				"x", -0.7f,
				"y", 0.8f,
				"z", 0.0f,
				"time", 2.4f,
				"easetype", "easeInOutCubic"
			)
		);
		iTween.RotateTo(
			camera,
			iTween.Hash(
				"x", 0.0f,
				"y", 90.0f,
				"z", 0.0f,
				"time", 2.5f,
				"easetype", "easeInOutCubic"
			)
		);
		
		// Fade to white
		CR.getInstance().startCoroutine(fade, 2.42f);
	}
	/// <summary>
	/// Activates the character at the start of the animation.
	/// </summary>
	private IEnumerator activateCharacter()
	{
		// Runs over both models each time. The five body-part renderers are switched on, but head
		// renderers are left to selectHead.
		for (int i = 0; i < players.Count; i ++)
		{
			GameObject player = players[i];
			
			player.animation["player_customize_sad_walk"].speed = 1.1f;
			
			GameObject skin = player.transform.Find("models").transform.Find("skin").gameObject;
			GameObject trousers = player.transform.Find("models").transform.Find("trousers").gameObject;
			GameObject face = player.transform.Find("models").transform.Find("face").gameObject;
			GameObject eyes = player.transform.Find("models").transform.Find("eyes").gameObject;
			GameObject shirt = player.transform.Find("models").transform.Find("shirt").gameObject;
			
			shirt.renderer.enabled = true;
			eyes.renderer.enabled = true;
			face.renderer.enabled = true;
			trousers.renderer.enabled = true;
			skin.renderer.enabled = true;
			
			// Slides the model along local x only over 4.75 s. The turn below starts at 4.25 s and
			// lasts 1 s, ending at 5.25 s, so it overlaps the last half second of the walk.
			iTween.MoveTo(
				player,
				iTween.Hash(
					"x", -0.2111332f,
					"time", 4.75f,
					"delay", 0f,
					"easetype", "linear",
					"isLocal", true
				)
			);
			iTween.RotateTo(
				player,
				iTween.Hash(
					"y", 24.0f,
					"time", 1f,
					"delay", 4.25f,
					"easetype", "linear",
					"isLocal", true
				)
			);
		}
		// The 4.75 passed with startIdling equals the walk duration above.
		CR.getInstance().startCoroutine(startIdling, 4.75f);
		// Saved choices default to 0. These setValue calls come after players is filled, so any
		// handler they trigger reaches both models.
		headSelector.setValue(PlayerPrefs.GetInt("head", 0));
		headColourSelector.setValue(PlayerPrefs.GetInt("headColour", 0));
		skinSelector.setValue(PlayerPrefs.GetInt("skinColour", 0));
		jacketSelector.setValue(PlayerPrefs.GetInt("jacketColour", 0));
		trouserSelector.setValue(PlayerPrefs.GetInt("trouserColour", 0));
		
		// A missing "female" key yields an empty string here and selects the male model.
		if (PlayerPrefs.GetString("female") == "true")
		{
			players[0].transform.Find("models").gameObject.SetActive(false);
			players[1].transform.Find("models").gameObject.SetActive(true);
			isFemale = true;
		}
		else
		{
			players[0].transform.Find("models").gameObject.SetActive(true);
			players[1].transform.Find("models").gameObject.SetActive(false);
			isFemale = false;
		}
		yield return null;
	}
	/// <summary>
	/// Begin idling the player models.
	/// </summary>
	private IEnumerator startIdling()
	{
		// The loop checks enabled once per cycle, so setting it false ends the idling after the
		// current wait.
		while(enabled)
		{
			// The integer Range excludes its maximum, giving 1 to 4. Both models cross-fade to the
			// same idle clip, for example "player_customize_idle_3".
			int randomIdle = UnityEngine.Random.Range(1, 5);
			for (int i = 0; i < players.Count; i ++)
			{
				GameObject player = players[i];
				player.animation.CrossFade("player_customize_idle_" + randomIdle);
			}
			// The float Range includes both ends, so each pose lasts between 2 and 4 seconds.
			yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
		}
	}
	/// <summary>
	/// Fade to white.
	/// </summary>
	private IEnumerator fade()
	{
		GameObject camera = GameObject.Find("Chase Camera");
		SoundPlayer.PlayGUISound (
			"NewGame/GUI/gui_whoosh_end",
			1,
			1,
			"camera",
			0.0,
			0,
			0,
			0,
			SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ,
			SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ,
			0,
			true,
			false,
			true,
			false,
			false
		);
		// Only x is given, so the camera keeps its y and z while it moves to x = 10 over 5 s.
		iTween.MoveTo(
			camera,
			iTween.Hash(
				"x", 10f,
				"time", 5f,
				"easetype", "easeInOutCubic"
			)
		);
		
		yield return null;
	}
	/// <summary>
	/// Head changed handler.
	/// </summary>
	private void headChangedHandler(params object[] args)
	{
		// args[0] is the new selector value as a boxed int, used as an index into
		// Appearance.HEADS.
		Debug.Log("Head changed: " + (int)args[0]);
		selectHead(Appearance.HEADS[(int)args[0]]);
	}
	/// <summary>
	/// Head colour changed handler.
	/// </summary>
	private void headColourChangedHandler(params object[] args)
	{
		Debug.Log("Head color changed: " + (int)args[0]);
		refreshHeadColour();
	}
	/// <summary>
	/// Skin colour changed handler.
	/// </summary>
	private void skinChangedHandler(params object[] args)
	{
		Debug.Log("Skin changed: " + (int)args[0]);
		// Skin and face take the same colour. Using renderer.material gives each renderer its own
		// material instance, so other objects that share the material stay unchanged.
		for (int i = 0; i < players.Count; i ++)
		{
			GameObject player = players[i];
			GameObject skin = player.transform.Find("models").transform.Find("skin").gameObject;
			GameObject face = player.transform.Find("models").transform.Find("face").gameObject;
			skin.renderer.material.color = Colours.SKINS[(int)args[0]];
			face.renderer.material.color = Colours.SKINS[(int)args[0]];
		}
	}
	/// <summary>
	/// Jacket colour changed handler.
	/// </summary>
	private void jacketChangedHandler(params object[] args)
	{
		Debug.Log("Jacket changed: " + (int)args[0]);
		for (int i = 0; i < players.Count; i ++)
		{
			GameObject player = players[i];
			GameObject shirt = player.transform.Find("models").transform.Find("shirt").gameObject;
			// Uses the same Colours.CLOTHES list as the trousers, so a jacket and trousers with
			// the same index get the same colour.
			shirt.renderer.material.color = Colours.CLOTHES[(int)args[0]];
		}
	}
	/// <summary>
	/// Trouser colour changed handler.
	/// </summary>
	private void trouserChangedHandler(params object[] args)
	{
		Debug.Log("Trouser changed: " + (int)args[0]);
		for (int i = 0; i < players.Count; i ++)
		{
			GameObject player = players[i];
			GameObject trousers = player.transform.Find("models").transform.Find("trousers").gameObject;
			trousers.renderer.material.color = Colours.CLOTHES[(int)args[0]];
		}
	}
	/// <summary>
	/// Level changed handler.
	/// </summary>
	private void levelChangedHandler(params object[] args)
	{
		Debug.Log("Level changed: " + (int)args[0]);
		// Level 1 is always open. Any other level n is open only when PlayerPrefs key "Level" + n
		// equals MD5.sum of n, _TinyKeepMain.uuid and "TinyKeepLevelUnlock" joined. For example,
		// level 3 compares key "Level3" with MD5.sum("3" + uuid + "TinyKeepLevelUnlock"). A
		// missing key yields "false" and is compared the same way.
		if (
			levelSelector.currentValue == 1 || 
			PlayerPrefs.GetString("Level" + levelSelector.currentValue, "false") == MD5.sum("" + levelSelector.currentValue + _TinyKeepMain.uuid + "TinyKeepLevelUnlock")
		)
		{
			// For level 5 with the label "START" this shows "START 5/20 ".
			asset.getChildByName<TextField>("levelLabel").text = Strings.PLAYER_CUSTOMIZATION_START + " " + levelSelector.currentValue + "/20 ";
			asset.getChildByName<TextField>("levelLabel").alpha = 1;
			levelAllowed = true;
			beginButton.once = true;
		}
		else
		{
			// A locked level keeps its number visible, adds the locked text, dims the label and
			// blocks Begin.
			asset.getChildByName<TextField>("levelLabel").text = Strings.PLAYER_CUSTOMIZATION_START + " " + levelSelector.currentValue + "/20 " + Strings.PLAYER_CUSTOMIZATION_LOCKED;
			asset.getChildByName<TextField>("levelLabel").alpha = 0.2f;
			levelAllowed = false;
			beginButton.once = false;
		}
		// Checked after the unlock test so that it always wins: the label is replaced and dimmed,
		// yet Begin stays allowed.
		if (plusMode)
		{
			asset.getChildByName<TextField>("levelLabel").text = Strings.PLAYER_CUSTOMIZATION_SKIP_DISABLED;
			asset.getChildByName<TextField>("levelLabel").alpha = 0.2f;
			levelAllowed = true;
			beginButton.once = true;
		}
	}
	/// <summary>
	/// Selects the head showing a certain model.
	/// </summary>
	/// <param name="headName">Head name.</param>
	private void selectHead(string headName)
	{
		// previousHeadname is null until the first call, so nothing is hidden then. Afterwards the
		// old head is hidden on both models before the new one is shown.
		if (previousHeadname != null)
		{
			for (int i = 0; i < players.Count; i ++)
			{
				GameObject player = players[i];
				GameObject head = player.transform.Find("models").transform.Find(previousHeadname).gameObject;
				// Heads whose object has no renderer are skipped rather than hidden.
				if (head.renderer != null) head.renderer.enabled = false;
			}
		}
		for (int i = 0; i < players.Count; i ++)
		{
			GameObject player = players[i];
			GameObject head = player.transform.Find("models").transform.Find(headName).gameObject;
			if (head.renderer != null) head.renderer.enabled = true;
		}
		// Stored before refreshHeadColour runs, because that method finds the head object by this
		// name.
		previousHeadname = headName;
		refreshHeadColour();
	}
	/// <summary>
	/// Refreshs the head colour, as it can be a colour from playerColours (haircut) or outfit colours.
	/// </summary>
	private void refreshHeadColour()
	{
		// The colour source depends on the head type. Heads listed in Appearance.HAIR take
		// Colours.HAIR, and all others take Colours.CLOTHES. Both use
		// headColourSelector.currentValue as the index, and that value can reach
		// Colours.HAIR.Count - 1, so Colours.CLOTHES needs at least as many entries.
		for (int i = 0; i < players.Count; i ++)
		{
			GameObject player = players[i];
			GameObject head = player.transform.Find("models").transform.Find(previousHeadname).gameObject;
			if (head.renderer != null)
			{
				// The head is identified by the selector index, while the object was found through
				// previousHeadname. selectHead keeps the two in step.
				if (Appearance.HAIR.Contains(Appearance.HEADS[headSelector.currentValue]))
				{
					head.renderer.material.color = Colours.HAIR[headColourSelector.currentValue];
				}
				else
				{
					head.renderer.material.color = Colours.CLOTHES[headColourSelector.currentValue];
				}
			}
		}
	}
}
