/*
 * Runs the game's title screen on a tree of named MovieClip children. init looks up and hides
 * those children, then either plays a timed intro or, when _TinyKeepMain.continuation is set, goes
 * straight to startNewGame. A stage click ends the intro and brings in the menu. From there the
 * menu buttons, options panel and player customization hand control to each other through one-shot
 * signal listeners and coroutines started via CR. Each step sets the
 * isIntro/isMenu/isOptions/isPlayerCustomize/isDungeonLoader flags, and reposition reads them to
 * place each panel on screen or off it after a resize. Starting or continuing builds a Level from
 * a number, dispatches it on startNewGameSignal and later destroys the "diorama" object;
 * closeTitleScreen fades to black and detaches the asset.
 */
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using System.Collections;

public class TitleScreen
{
	/// <summary>
	/// Root clip whose named children init looks up. Every other clip field stays null until init
	/// has run, so init must come before any other method.
	/// </summary>
	public MovieClip asset;
	private MovieClip blackout;
	/// <summary>
	/// Width read in init before reposition scales the blackout. reposition divides both screen
	/// dimensions by this single value.
	/// </summary>
	private float originalBlackoutSize;
	private MovieClip bgScene;
	/// <summary>
	/// Unscaled background size, captured before reposition first scales bgScene, so the cover
	/// scale is always computed from the original size.
	/// </summary>
	private float originalBgHeight;
	private float originalBgWidth;
	private MovieClip draleliaLogo;
	private MovieClip bellavanLogo;
	private MovieClip tinyKeepLogo;
	private MovieClip strapline;
	private pumpkin.text.TextField quote;
	private TitleScreenMenuSubtitle menuSubtitle;
	private TitleScreenMenuButtons menuButtons;
	private TitleScreenPlayerCustomize playerCustomization;
	private TitleScreenDungeonLoader dungeonLoader;
	private TitleScreenOptions options;
	private TitleScreenFooter footer;
	
	private Level level;
	/// <summary>
	/// Dispatched with the chosen Level as its only argument, from startNewGame and from
	/// continueGame.
	/// </summary>
	public Signal startNewGameSignal = new Signal();
	
	/// <summary>
	/// Screen-state flags. reposition reads them to decide which panels it moves on screen and
	/// which it parks off screen.
	/// </summary>
	public bool isIntro = true;
	private bool isMenu = true;
	/// <summary>
	/// Taken from the begin or continue arguments. In startNewGame, a true value also sets plusMode
	/// and plusModeHp 27 on the appearance.
	/// </summary>
	private bool plusMode = false;
	private bool isPlayerCustomize = false;
	private bool isDungeonLoader = false;
	private bool isOptions = false;
	
	public TitleScreen(MovieClip asset)
	{
		this.asset = asset;
	}
	
	/// <summary>
	/// Must run once after construction. The menu listeners are attached with addOnce, so each one
	/// handles a single dispatch until showMenu attaches it again.
	/// </summary>
	public void init ()
	{
		bgScene = asset.getChildByName<MovieClip> ("bgScene");
		originalBgHeight = bgScene.height;
		originalBgWidth = bgScene.width;
		bgScene.alpha = 1;
		
		blackout = asset.getChildByName<MovieClip> ("blackout");
		blackout.mouseChildrenEnabled = false;
		blackout.mouseEnabled = false;
		blackout.alpha = 0;
		originalBlackoutSize = blackout.width;
		
		draleliaLogo = asset.getChildByName<MovieClip> ("draleliaLogo");
		draleliaLogo.x += 0.5f;
		// Places the logo fully above the top edge; animateIntro tweens it down to -2.
		draleliaLogo.y = -draleliaLogo.height;
		draleliaLogo.mouseEnabled = false;
		draleliaLogo.mouseChildrenEnabled = false;
		
		bellavanLogo = asset.getChildByName<MovieClip> ("bellavanLogo");
		bellavanLogo.mouseEnabled = false;
		bellavanLogo.mouseChildrenEnabled = false;
		bellavanLogo.alpha = 0;
		
		quote = asset.getChildByName<pumpkin.text.TextField> ("quote");
		quote.height = 220;
		quote.multiline = true;
		// The int overload of Random.Range excludes its maximum, so the index runs from 0 to
		// Count-1. An empty list would still give index 0, which is out of range.
		quote.text = Strings.QUOTES[Random.Range(0, Strings.QUOTES.Count)];
		quote.alpha = 0;
		quote.mouseEnabled = false;
		quote.mouseChildrenEnabled = false;
		
		tinyKeepLogo = asset.getChildByName<MovieClip> ("tinyKeepLogo");
		tinyKeepLogo.alpha = 0;
		tinyKeepLogo.mouseEnabled = false;
		tinyKeepLogo.mouseChildrenEnabled = false;
		
		strapline = asset.getChildByName<MovieClip> ("strapline");
		strapline.alpha = 0;
		strapline.mouseEnabled = false;
		strapline.mouseChildrenEnabled = false;
		// The frame is chosen before straplineText is looked up, so the text is written to the
		// field on the frame that is shown.
		if (GameInput.isJoystick())
		{
			strapline.gotoAndStop(2);
		}
		else
		{
			strapline.gotoAndStop(1);
		}
		strapline.getChildByName<pumpkin.text.TextField>("straplineText").text = Strings.STRAPLINE;
		
		menuSubtitle = new TitleScreenMenuSubtitle(asset.getChildByName<MovieClip> ("menuSubtitle"));
		menuSubtitle.asset.visible = true;
		menuSubtitle.asset.alpha = 0;
		menuSubtitle.asset.mouseEnabled = false;
		menuSubtitle.asset.mouseChildrenEnabled = false;
		
		menuButtons = new TitleScreenMenuButtons(asset.getChildByName<MovieClip> ("menuButtons"));
		// The buttons start hidden and ignore the mouse. skipIntroHandler makes them visible, and
		// enableMenuButtons turns on input after they fade in.
		menuButtons.asset.alpha = 0;
		menuButtons.asset.visible = false;
		menuButtons.beginSignal.addOnce(beginHandler);
		menuButtons.optionsSignal.addOnce(optionsHandler);
		menuButtons.continueSignal.addOnce(continueHandler);
		menuButtons.asset.mouseEnabled = false;
		menuButtons.asset.mouseChildrenEnabled = false;
		
		playerCustomization = new TitleScreenPlayerCustomize(asset.getChildByName<MovieClip> ("playerCustomize"));
		playerCustomization.beginSignal.addOnce(startNewGameHandler);
		
		options = new TitleScreenOptions(asset.getChildByName<MovieClip> ("options"));
		
		dungeonLoader = new TitleScreenDungeonLoader(asset.getChildByName<MovieClip> ("dungeonLoader"));
		
		footer = new TitleScreenFooter(asset.getChildByName<MovieClip> ("footer"));
		footer.asset.visible = false;
		footer.asset.alpha = 0;
		footer.footerTop.text = Strings.FOOTER_TOP;
		footer.footerBottom.text = Strings.FOOTER_BOTTOM;
		
		// The continuation path skips the intro and the menu. startNewGame runs at once and later
		// swaps in _TinyKeepMain.continuationLevel.
		if (!_TinyKeepMain.continuation)
		{
			animateIntro();
			MovieClipOverlayCameraBehaviour.instance.stage.addEventListener(MouseEvent.CLICK, skipIntroHandler);
		}
		else
		{
			CR.getInstance().startCoroutine(startNewGame, 0, false);
		}
		
		
		// Recenters the subtitle every frame on the parchment's width rather than the asset's
		// width.
		asset.addEventListener(CEvent.ENTER_FRAME, enterFrameHandler);
		MovieClipOverlayCameraBehaviour.instance.stage.addEventListener(CEvent.RESIZE, e=>{reposition();});
		reposition();
		
	}
	
	/// <summary>
	/// The blackout is fully opaque from 1.5s (0.5s delay plus 1s fade). removeTitleScreen is
	/// scheduled at that same 1.5s, so the clip is detached under a black screen.
	/// </summary>
	public void closeTitleScreen()
	{
		Tween.to(blackout, 1f, "delay", 0.5f, "alpha", 1.0f, "ease", "linear");
		
		menuSubtitle.hide();
		Tween.to(dungeonLoader.asset, 0.5f, "alpha", 0f);
		dungeonLoader.stopTrackingProgress();
		
		CR.getInstance().startCoroutine(removeTitleScreen, 1.5f, false);
	}
	
	private void reposition ()
	{
		// The blackout covers the screen plus 10px on every side. For example, a 1280-wide screen
		// with originalBlackoutSize 100 gives scaleX 13, spanning x -10 to 1290.
		blackout.scaleX = (Screen.width + 20) / originalBlackoutSize;
		blackout.scaleY = (Screen.height + 20) / originalBlackoutSize;
		blackout.x = blackout.y = -10;
		
		// Cover fit: the larger of the two ratios means the background fills both axes, with
		// overflow cropped. For example, on a 1280x720 screen with a 1000x1000 background, the
		// scale is max(1.3, 0.74) = 1.3, so the width is 1300 and x = 640 - 650 - 10 = -20.
		float scale = Mathf.Max((Screen.width + 20) / originalBgWidth, (Screen.height + 20) / originalBgHeight);
		bgScene.scaleY = bgScene.scaleX = scale;
		bgScene.x = (Screen.width * 0.5f) - (bgScene.width * 0.5f) - 10;
		bgScene.y = (Screen.height * 0.5f) - (bgScene.height * 0.5f) - 10;
		
		// Anchored to the top-right corner with a 15.23 margin on both axes.
		if (bellavanLogo != null)
		{
			bellavanLogo.y = 15.23f;
			bellavanLogo.x = Screen.width - bellavanLogo.width - 15.23f;
		}
		
		tinyKeepLogo.x = (Screen.width * 0.5f) - (tinyKeepLogo.width * 0.5f);
		// Only set during the intro, because skipIntroHandler tweens the logo to y 20 and a later
		// resize would otherwise undo that.
		if (isIntro)
		{
			tinyKeepLogo.y = (Screen.height * 0.5f) - (tinyKeepLogo.height * 0.5f) - 60;
		}
		
		strapline.x = (Screen.width * 0.5f) - (strapline.width * 0.5f);
		strapline.y = (Screen.height * 0.5f) - (strapline.height * 0.5f) + 70;
		
		if (isIntro)
		{
			quote.x = (Screen.width * 0.5f) - (quote.width * 0.5f);
			quote.y = (Screen.height * 0.5f) - (quote.height * 0.5f) + 30;
		}
		
		// Matches the subtitle y values set by showPlayerCustomization (50) and by showMenu and
		// the loading coroutines (200).
		if (isPlayerCustomize)
		{
			menuSubtitle.asset.y = 50;
		}
		else
		{
			menuSubtitle.asset.y = 200;
		}
		
		footer.asset.x = 0;
		footer.asset.y = Screen.height - 70;
		footer.footerTop.x = (Screen.width * 0.5f) - (footer.footerTop.width * 0.5f);
		footer.footerBottom.x = (Screen.width * 0.5f) - (footer.footerBottom.width * 0.5f);
		
		// Outside the menu state, the buttons are left where their slide-out tween put them, at
		// -width.
		if (isMenu)
		{
			menuButtons.asset.x = (Screen.width * 0.5f) - 144.5f;
		}
		// Centers the buttons vertically between the subtitle's bottom and the footer's top. For
		// example, subtitle y 200 and height 100 give 300; footer y is 720 - 70 = 650; the
		// midpoint is 475, and a 200-high button block gets y 375.
		menuButtons.asset.y = (menuSubtitle.asset.y + menuSubtitle.asset.height) + ((footer.asset.y - (menuSubtitle.asset.y + menuSubtitle.asset.height)) * 0.5f) - (menuButtons.asset.height * 0.5f);
		
		if (isPlayerCustomize)
		{
			playerCustomization.asset.x = (Screen.width * 0.5f) - (playerCustomization.asset.width * 0.5f) - 100;
		}
		else
		{
			// Parked just off the left edge while inactive, which is where the back and start
			// handlers slide it.
			playerCustomization.asset.x = -playerCustomization.asset.width;
		}
		// Uses a fixed 50 in place of the subtitle's y, because that is the subtitle's y during
		// customization. On mobile the panel is raised a further 50.
		playerCustomization.asset.y = 50 + menuSubtitle.asset.height + ((footer.asset.y - (50 + menuSubtitle.asset.height)) * 0.5f) - (playerCustomization.asset.height * 0.5f) - (_TinyKeepMain.isMobile() ? 50 : 0);
		
		if (isOptions)
		{
			options.asset.x = (Screen.width * 0.5f) - (options.asset.width * 0.5f);
		}
		else
		{
			// Parked at the right edge while inactive, matching the slide-out target in
			// optionsBackHandler.
			options.asset.x = Screen.width;
		}
		options.asset.y = 150 + menuSubtitle.asset.height + ((footer.asset.y - (150 + menuSubtitle.asset.height)) * 0.5f) - (130);
		
		if (isDungeonLoader)
		{
			dungeonLoader.asset.x = (Screen.width * 0.5f) - (dungeonLoader.asset.width * 0.5f);
		}
		else
		{
			dungeonLoader.asset.x = Screen.width;
		}
		// Same midpoint centering as the menu buttons, raised by 40.
		dungeonLoader.asset.y = (menuSubtitle.asset.y + menuSubtitle.asset.height) + ((footer.asset.y - (menuSubtitle.asset.y + menuSubtitle.asset.height)) * 0.5f) - (dungeonLoader.asset.height * 0.5f) - 40;
	}
	
	private void enterFrameHandler (CEvent e)
	{
		menuSubtitle.asset.x = (Screen.width * 0.5f) - (menuSubtitle.parchment.asset.width * 0.5f);
	}
	
	/// <summary>
	/// Intro timeline: the logo drops over 0.75s, the quote fades in from 0.5s to 1.5s, and
	/// hideQuote fades it out from 6s to 9s. At 9.5s the title logo and strapline fade in while the
	/// background fades out.
	/// </summary>
	private void animateIntro ()
	{
		Tween.to(draleliaLogo, 0.75f, "y", -2f, "delay", 0.0f);
		Tween.to(quote, 1f, "delay", 0.5f, "alpha", 1.0f);
		CR.getInstance().startCoroutine(hideQuote, 6f, false);
		
		Tween.to(tinyKeepLogo, 2f, "delay", 9.5f, "alpha", 1.0f);
		Tween.to(strapline, 1f, "delay", 9.5f, "alpha", 1.0f);
		Tween.to(bgScene, 1.5f, "delay", 9.5f, "alpha", 0f);
	}
	
	/// <summary>
	/// Started from animateIntro with the 6f argument. The coroutine body only starts a 3-second
	/// fade.
	/// </summary>
	private IEnumerator hideQuote ()
	{
		Tween.to(quote, 3f, "delay", 0.0f, "alpha", 0f);
		yield return null;
	}
	
	/// <summary>
	/// Clicking ends the intro. isIntro is cleared so reposition stops moving the title logo and
	/// quote. The click listener is removed so later clicks do nothing here.
	/// </summary>
	public void skipIntroHandler (CEvent e)
	{
		GameObject.Find("+Main").GetComponent<_DemoManager>().resetOnIdle = true;
		SoundPlayer.PlayGUISound ("NewGame/GUI/gui_front_enter_stereo", 1, 1, "gui", 0.0, 0f, 0.0f, 0f, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0f, true, false, true, false, false);
		
		float appearDelay = 0.5f;
		isIntro = false;
		isMenu = true;
									  
		MovieClipOverlayCameraBehaviour.instance.stage.removeEventListener(MouseEvent.CLICK, skipIntroHandler);
		
		Tween.to(bgScene, 1.5f, "delay", 0.0f, "alpha", 0f);
		Tween.to(strapline, 0.5f, "alpha", 0f);
		Tween.to(quote, 0.5f, "alpha", 0f);
		// With appearDelay 0.5, the logo rises at 0.5s, the subtitle shows at 1.5s, the buttons
		// fade in at 1.75s and take input at 2.25s, and the footer fades in at 2.0s.
		Tween.to(tinyKeepLogo, 1f, "delay", appearDelay, "alpha", 1.0f, "y", 20f);
		
		menuSubtitle.showText(getDeaths(), getWins(), 1.0f + appearDelay);
		
		Tween.to(bellavanLogo, 1f, "alpha", 1f, "delay", appearDelay);
		
		menuButtons.asset.visible = true;
		Tween.to(menuButtons.asset, 0.5f, "delay", 1.25f + appearDelay, "alpha", 1f);
		
		CR.getInstance().startCoroutine(enableMenuButtons, 1.75f + appearDelay, false);
		
		footer.asset.visible = true;
		Tween.to(footer.asset, 0.5f, "delay", 1.5f + appearDelay, "alpha", 1f);
	}
	
	/// <summary>
	/// "played" is stored as a string. While it is missing or "false", the first title line is
	/// shown in place of a count. Otherwise, 1 death gives "1" plus the singular suffix, and 0 or
	/// 2+ gives the plural one.
	/// </summary>
	private string getDeaths ()
	{
		if (PlayerPrefs.GetString("played", "false") == "false")
		{
			return Strings.TITLE_LINE_1;
		}
		
		int deaths = PlayerPrefs.GetInt("deaths", 0);
		if (deaths == 1)
		{
			return deaths + Strings.DEATHS_SINGULAR;
		}
		else
		{
			return deaths + Strings.DEATHS_PLURAL;
		}
	}
	
	/// <summary>
	/// Mirrors getDeaths, using the "wins" key and the second title line.
	/// </summary>
	private string getWins ()
	{
		if (PlayerPrefs.GetString("played", "false") == "false")
		{
			return Strings.TITLE_LINE_2;
		}
		
		int wins = PlayerPrefs.GetInt("wins", 0);
		if (wins == 1)
		{
			return wins + Strings.WINS_SINGULAR;
		}
		else
		{
			return wins + Strings.WINS_PLURAL;
		}
	}
	
	/// <summary>
	/// Runs once the button fade has finished. It starts menuButtons.init, makes the back button
	/// quit, and enables mouse input on the buttons.
	/// </summary>
	private IEnumerator enableMenuButtons ()
	{
		CR.getInstance().startCoroutine(menuButtons.init, 0, false);
		
		_TinyKeepMain.backButtonQuit = true;
		_TinyKeepMain.backButton = null;
		menuButtons.asset.mouseChildrenEnabled = true;
		menuButtons.asset.mouseEnabled = true;
		
		yield return null;
	}
	
	/// <summary>
	/// args[0] is cast to bool, so a missing or non-bool argument throws. The Prison1Level set here
	/// is replaced in startNewGame whenever levelSelector holds 1 to 20.
	/// </summary>
	private void beginHandler (params object[] args)
	{
		plusMode = (bool) args [0];
		playerCustomization.plusMode = plusMode;
		
		level = new Prison1Level();
		initNewGame();
	}
	
	/// <summary>
	/// Resumes from a saved Appearance. Level numbers 1 to 22 map to level classes; any other value
	/// leaves level as it was. Numbers 21 and 22 are only mapped here, not in startNewGame.
	/// </summary>
	private void continueHandler (params object[] args)
	{
		isMenu = false;
		
		Appearance a = (Appearance) args [0];
		plusMode = a.plusMode;
		playerCustomization.plusMode = plusMode;
		playerCustomization.appearance = a;
		
		if (a.level == 1)
		{
			level = new Prison1Level();
		}
		else if (a.level == 2)
		{
			level = new Prison2Level();
		}
		else if (a.level == 3)
		{
			level = new Prison3Level();
		}
		else if (a.level == 4)
		{
			level = new Mayan1Level();
		}
		else if (a.level == 5)
		{
			level = new Mayan2Level();
		}
		else if (a.level == 6)
		{
			level = new Mayan3Level();
		}
		else if (a.level == 7)
		{
			level = new Desolation1Level();
		}
		else if (a.level == 8)
		{
			level = new Desolation2Level();
		}
		else if (a.level == 9)
		{
			level = new HellLevel();
		}
		else if (a.level == 10)
		{
			level = new Maggie1Level();
		}
		
		else if (a.level == 11)
		{
			level = new Prison4Level();
		}
		else if (a.level == 12)
		{
			level = new Prison5Level();
		}
		else if (a.level == 13)
		{
			level = new Prison6Level();
		}
		else if (a.level == 14)
		{
			level = new Mayan4Level();
		}
		else if (a.level == 15)
		{
			level = new Mayan5Level();
		}
		else if (a.level == 16)
		{
			level = new Mayan6Level();
		}
		else if (a.level == 17)
		{
			level = new Desolation3Level();
		}
		else if (a.level == 18)
		{
			level = new Desolation4Level();
		}
		else if (a.level == 19)
		{
			level = new Hell2Level();
		}
		else if (a.level == 20)
		{
			level = new Maggie2Level();
		}
		else if (a.level == 21)
		{
			level = new ShopLevel();
		}
		else if (a.level == 22)
		{
			level = new DevelopersLevel();
		}
		
		isMenu = false;
		menuSubtitle.hide();
		
		Tween.to(menuButtons.asset, 0.5f, "x", -menuButtons.asset.width);
		Tween.to(draleliaLogo, 0.5f, "alpha", 0f);
		Tween.to(bellavanLogo, 0.5f, "alpha", 0f);

		// Skips player customization and goes straight to loading after the 1-second slide-out.
		CR.getInstance().startCoroutine(continueGame, 1, false);
	}
	
	/// <summary>
	/// Repeats startNewGame's loading steps, but uses the appearance stored by continueHandler and
	/// does not change plus-mode values.
	/// </summary>
	private IEnumerator continueGame ()
	{
		Tween.to(bgScene, 3f, "delay", 0.0f, "alpha", 1f, "ease", "linear");
		
		isDungeonLoader = true;
		menuSubtitle.asset.y = 200;
		menuSubtitle.showText(Strings.LOADING_TEXT[Random.Range(0, Strings.LOADING_TEXT.Count)], Strings.LOADING_TEXT_2, 0);
		
		
		Tween.to(dungeonLoader.asset, 0.5f, "x", (Screen.width * 0.5f) - (dungeonLoader.asset.width * 0.5f));
		dungeonLoader.startTrackingProgress();
		
		level.appearance = playerCustomization.appearance;
		startNewGameSignal.dispatch(level);
		
		
		// Runs 4 seconds after dispatch.
		CR.getInstance().startCoroutine(destroyDiorama, 4, false);
		yield return null;
	}
	
	/// <summary>
	/// Shared exit from the menu for a new game; showPlayerCustomization runs after the 0.5s fades.
	/// </summary>
	private void initNewGame ()
	{
		isMenu = false;
		menuSubtitle.hide();
		
		Tween.to(menuButtons.asset, 0.5f, "x", -menuButtons.asset.width);
		Tween.to(draleliaLogo, 0.5f, "alpha", 0f);
		Tween.to(bellavanLogo, 0.5f, "alpha", 0f);
		Tween.to(tinyKeepLogo, 0.5f, "alpha", 0f, "delay", 0.5f);

		CR.getInstance().startCoroutine(showPlayerCustomization, 1, false);
	}
	
	/// <summary>
	/// Slides the buttons out; showOptions runs 1 second later.
	/// </summary>
	private void optionsHandler (params object[] args)
	{
		isMenu = false;
		menuSubtitle.hide();
		
		Tween.to(menuButtons.asset, 0.5f, "x", -menuButtons.asset.width);
		
		CR.getInstance().startCoroutine(showOptions, 1, false);
	}
	
	/// <summary>
	/// cancelSignal is attached with addOnce each time the panel opens. options.init starts after
	/// 0.5, the same length as the slide-in.
	/// </summary>
	private IEnumerator showOptions ()
	{
		isOptions = true;
		menuSubtitle.showText(Strings.OPTIONS_LINE_1, Strings.OPTIONS_LINE_2, 0);
		options.refresh();
		
		Tween.to(options.asset, 0.5f, "x", (Screen.width * 0.5f) - (options.asset.width * 0.5f), "delay", 0.0f);
		
		options.cancelSignal.addOnce(optionsBackHandler);
		CR.getInstance().startCoroutine(options.init, 0.5f, false);
		yield return null;
	}
	
	/// <summary>
	/// Clears isOptions before the slide-out so a resize mid-tween keeps the panel off screen.
	/// </summary>
	private void optionsBackHandler (params object[] args)
	{
		isOptions = false;
		
		menuSubtitle.hide();
		Tween.to(options.asset, 0.5f, "x", Screen.width);
		
		CR.getInstance().startCoroutine(showMenu, 1, false);
	}
	
	/// <summary>
	/// The panel slides in over 2s to 2.5s, and its buttons are initialized at 2.5s, once the slide
	/// is complete. backSignal is attached here on every visit, while beginSignal is attached only
	/// in init.
	/// </summary>
	private IEnumerator showPlayerCustomization ()
	{
		isPlayerCustomize = true;
		playerCustomization.init();
		CR.getInstance().startCoroutine(playerCustomization.initButtons, 2.5f, false);
		
		menuSubtitle.asset.y = 50;
		menuSubtitle.showText(Strings.PLAYER_CUSTOMIZATION_LINE_1, Strings.PLAYER_CUSTOMIZATION_LINE_2, 2);
		
		Tween.to(playerCustomization.asset, 0.5f, "x", (Screen.width * 0.5f) - (playerCustomization.asset.width * 0.5f) - 100, "delay", 2f);
		playerCustomization.backSignal.addOnce(playerCustomizationBackHandler);
		
		yield return null;
	}
	
	/// <summary>
	/// The logos fade back in at 2s to 2.5s, and showMenu is started with 2.5f.
	/// </summary>
	private void playerCustomizationBackHandler (params object[] args)
	{
		isPlayerCustomize = false;
		
		menuSubtitle.hide();
		playerCustomization.exit();
		Tween.to(draleliaLogo, 0.5f, "alpha", 1f, "delay", 2f);
		Tween.to(bellavanLogo, 0.5f, "alpha", 1f, "delay", 2f);
		Tween.to(tinyKeepLogo, 0.5f, "alpha", 1f, "delay", 2.5f);
		
		Tween.to(playerCustomization.asset, 0.5f, "x", -playerCustomization.asset.width);
		
		CR.getInstance().startCoroutine(showMenu, 2.5f, false);
	}
	
	/// <summary>
	/// Attaches the begin and options listeners again; continueSignal is not attached here.
	/// </summary>
	private IEnumerator showMenu ()
	{
		isMenu = true;
		menuSubtitle.asset.y = 200;
		menuSubtitle.showText(getDeaths(), getWins(), 0);
		Tween.to(menuButtons.asset, 0.5f, "x", (Screen.width * 0.5f) - 144.5f);
		menuButtons.beginSignal.addOnce(beginHandler);
		menuButtons.optionsSignal.addOnce(optionsHandler);
		CR.getInstance().startCoroutine(menuButtons.init, 0.5f, false);
		
		yield return null;
	}
	
	/// <summary>
	/// Uses exit2 here, while the back path uses exit. startNewGame is started with 2.5f, the same
	/// value as the logo fade delay.
	/// </summary>
	private void startNewGameHandler (params object[] args)
	{
		isPlayerCustomize = false;
		
		menuSubtitle.hide();
		playerCustomization.exit2();
		
		Tween.to(tinyKeepLogo, 0.5f, "alpha", 1f, "delay", 2.5f);
		Tween.to(playerCustomization.asset, 0.5f, "x", -playerCustomization.asset.width);
		CR.getInstance().startCoroutine(startNewGame, 2.5f, false);
	}
	
	/// <summary>
	/// Maps levelSelector values 1 to 20 to level classes. Any other value leaves the level set by
	/// beginHandler, or null on the continuation path, where it is replaced below anyway.
	/// </summary>
	private IEnumerator startNewGame ()
	{
		if (playerCustomization.levelSelector.currentValue == 1)
		{
			level = new Prison1Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 2)
		{
			level = new Prison2Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 3)
		{
			level = new Prison3Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 4)
		{
			level = new Mayan1Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 5)
		{
			level = new Mayan2Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 6)
		{
			level = new Mayan3Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 7)
		{
			level = new Desolation1Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 8)
		{
			level = new Desolation2Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 9)
		{
			level = new HellLevel();
		}
		else if (playerCustomization.levelSelector.currentValue == 10)
		{
			level = new Maggie1Level();
		}
		
		else if (playerCustomization.levelSelector.currentValue == 11)
		{
			level = new Prison4Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 12)
		{
			level = new Prison5Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 13)
		{
			level = new Prison6Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 14)
		{
			level = new Mayan4Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 15)
		{
			level = new Mayan5Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 16)
		{
			level = new Mayan6Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 17)
		{
			level = new Desolation3Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 18)
		{
			level = new Desolation4Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 19)
		{
			level = new Hell2Level();
		}
		else if (playerCustomization.levelSelector.currentValue == 20)
		{
			level = new Maggie2Level();
		}
		
		// Starting past the first level grants sword, shield and skipLevel, and past 10 also the
		// Maggie sword. For example, value 12 gives Prison5Level with all four set.
		if (playerCustomization.levelSelector.currentValue > 1)
		{
			playerCustomization.appearance.gotSword = true;
			playerCustomization.appearance.gotShield = true;
			playerCustomization.appearance.skipLevel = true;
		}
		if (playerCustomization.levelSelector.currentValue > 10)
		{
			playerCustomization.appearance.gotMaggieSword = true;
		}
		
		Tween.to(bgScene, 3f, "delay", 0.0f, "alpha", 1f, "ease", "linear");

		isDungeonLoader = true;
		menuSubtitle.asset.y = 200;
		menuSubtitle.showText(Strings.LOADING_TEXT[Random.Range(0, Strings.LOADING_TEXT.Count)], Strings.LOADING_TEXT_2, 0);
		
		
		Tween.to(dungeonLoader.asset, 0.5f, "x", (Screen.width * 0.5f) - (dungeonLoader.asset.width * 0.5f));
		dungeonLoader.startTrackingProgress();
		
		// On continuation, the level chosen above is discarded in favour of the stored level and
		// appearance.
		if (_TinyKeepMain.continuation)
		{
			level = _TinyKeepMain.continuationLevel;
			level.appearance = _TinyKeepMain.continuationAppearance;
		}
		else
		{
			level.appearance = playerCustomization.appearance;
			
			// These fields are set after the appearance has been assigned to level.appearance.
			if (plusMode)
			{
				playerCustomization.appearance.plusMode = true;
				playerCustomization.appearance.plusModeHp = 27;
			}
		}
		
		startNewGameSignal.dispatch(level);
		
		CR.getInstance().startCoroutine(destroyDiorama, 4, false);
		yield return null;
	}
	
	/// <summary>
	/// Needs a GameObject named "diorama" to exist, otherwise Find returns null and the next line
	/// throws. It is detached from its parent first because Destroy only takes effect at the end of
	/// the frame.
	/// </summary>
	private IEnumerator destroyDiorama ()
	{
		playerCustomization.enabled = false;
		
		GameObject diorama = GameObject.Find("diorama");
		diorama.transform.parent = null;
		GameObject.Destroy(diorama);
		yield return null;
	}
	
	private IEnumerator removeTitleScreen ()
	{
		// Detaches the root clip from its parent once the blackout from closeTitleScreen has
		// covered the screen.
		asset.parent.removeChild(asset);
		yield return null;
	}
}
