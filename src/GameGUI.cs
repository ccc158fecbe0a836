/*
 * Runs the in-game overlay layer: one display container holding the HUD, full-screen black and
 * white fade layers, the auto map, controls guide, pause screen, letter popups and the end
 * credits. init builds the map and guide at once and schedules initHUD through CR, which creates
 * the HUD and both fade layers, so methods tweening blackout or whiteout rely on initHUD having
 * run. Toggles attach an asset when shown and detach it when hidden, often through a delayed CR
 * call so a hide animation can finish. credits stores the ending flags that rollCredits reads
 * while it times the cards and the scrolling roll moved by animateRoll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

/// <summary>
/// Plain class with no base type; its coroutines are started through
/// CR.getInstance().startCoroutine rather than by a MonoBehaviour.
/// </summary>
public class GameGUI
{

	/// <summary>
	/// Root display object; every screen, fade layer and credit card here is added to it, so later
	/// additions sit above earlier ones.
	/// </summary>
	public DisplayObjectContainer container = new DisplayObjectContainer();
	
	/// <summary>
	/// True from the moment toggleLetter shows a letter until removeLetter runs after the hide
	/// delay, so it stays true during the close animation.
	/// </summary>
	public bool showingLetter = false;
	/// <summary>
	/// Only read by exit, which passes it to hud.exit.
	/// </summary>
	public bool removeMessages = false;
	
	public GameHUD hud = new GameHUD();
	
	/// <summary>
	/// Set by init; supplies the pause-screen signal handlers and the reposition call made at the
	/// end of initHUD.
	/// </summary>
	TinyKeepGUIManager gui;
	Level level;
	
	PauseScreen pauseScreen = null;
	AutoMapScreen autoMap = null;
	public GuideScreen guide = null;
	Letter letter = null;
	/// <summary>
	/// Created in initHUD at full alpha; null before that, so blackout tweens and toggleGuide need
	/// initHUD to have run.
	/// </summary>
	MovieClip blackout;
	MovieClip whiteout;
	/// <summary>
	/// Width of the blackout asset when created, used by reposition to scale both fade layers.
	/// </summary>
	float originalBlackoutSize;
	/// <summary>
	/// Holds the voiceover started by a letter so clearCurrentVoiceover can stop it after its fade.
	/// </summary>
	Sound currentVoiceover;

	/// <summary>
	/// Looked up once by toggleLetter and reused by enableAttack.
	/// </summary>
	MobBehaviourController avatarBehaviour;
	
	/// <summary>
	/// Replaced with a new container for each credit card; during the roll it is the moving parent
	/// that animateRoll scrolls upward.
	/// </summary>
	DisplayObjectContainer creditsContainer = null;
	/// <summary>
	/// Blocks of the scrolling roll in top-to-bottom order, each positioned relative to
	/// creditsContainer; animateRoll attaches and detaches them.
	/// </summary>
	List<DisplayObjectContainer> rolls = new List<DisplayObjectContainer>();
	
	/// <summary>
	/// Ending flags copied by credits for rollCredits, which picks text indexes and timings from
	/// them; when both are set, finalCredits wins the index choice.
	/// </summary>
	bool maggieDead;
	bool finalCredits;
	
	/// <summary>
	/// Must run before reposition, mapCell or toggleAutoMap, which use the map and guide built
	/// here; the HUD and fade layers come later from initHUD, handed to CR with a 1.5 second value.
	/// </summary>
	public void init( Level level, TinyKeepGUIManager gui )
	{
		this.gui = gui;
		this.level = level;
		
		this.autoMap = new AutoMapScreen( new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "AutoMapAsset" ), level.world, level.avatar );
		this.guide = new GuideScreen( new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ControlsGuideAsset" ) );
		
		CR.getInstance().startCoroutine( new CR.CoroutineMethod( initHUD ), 1.5f, false );
	}
	
	/// <summary>
	/// Fades whiteout to opaque over time seconds; it has no matching fade back of its own.
	/// </summary>
	public void crystalWhite( float time )
	{
		Tween.to( whiteout, time, "alpha", 1f, "delay", 0f );
	}

	/// <summary>
	/// Flash of white: 0.1 s fade in, with temporaryWhiteoutEnd scheduled at 0.1 to fade it out
	/// over another 0.1 s.
	/// </summary>
	public void temporaryWhiteout()
	{
		Tween.to( whiteout, 0.1f, "alpha", 1f, "delay", 0f );
		CR.getInstance().startCoroutine( new CR.CoroutineMethod( temporaryWhiteoutEnd ), 0.1f, false );
	}
	
	/// <summary>
	/// Fades to black over 1 s; end sets when temporaryBlackoutEnd starts its 1 s fade back, so
	/// with the default 2.5 the screen is fully black from about 1 s to 2.5 s and clear again near
	/// 3.5 s.
	/// </summary>
	public void temporaryBlackout( float end = 2.5f )
	{
		Tween.to( blackout, 1f, "alpha", 1f, "delay", 0f );
		CR.getInstance().startCoroutine( new CR.CoroutineMethod( temporaryBlackoutEnd ), end, false );
	}
	
	/// <summary>
	/// Showing appends the map asset to container, above what is already there; hiding calls
	/// autoMap.hide and then detaches at once. Buff labels follow the map's visibility.
	/// </summary>
	public void toggleAutoMap( bool show )
	{
		if ( show )
		{
			container.addChild( autoMap.asset );
			autoMap.show();
			hud.buffs.showBuffLabels( true );
		}
		else
		{
			autoMap.hide();
			removeAutoMap();
			hud.buffs.showBuffLabels( false );
		}
	}
	
	/// <summary>
	/// Dims by setting blackout to half alpha directly rather than tweening. Hiding only acts when
	/// the guide is attached, so a repeated hide call does nothing.
	/// </summary>
	public void toggleGuide( bool show )
	{
		if ( show )
		{
			blackout.alpha = 0.5f;
			container.addChild( guide.asset );
		}
		else if ( guide.asset.parent != null )
		{
			blackout.alpha = 0;
			container.removeChild( guide.asset );
		}
	}
	
	public void disablePauseScreen()
	{
		if ( pauseScreen != null )
		{
			pauseScreen.disable();
		}
	}
	
	/// <summary>
	/// Show freezes time when inGame, blocks avatar attacks, plays the paper sound and optional
	/// voiceover, dims with blackout at 0.5, creates a new Letter and ducks overall volume when
	/// duck is set. Hide runs only if a letter was shown and undoes these, with delayed CR calls
	/// for stopping the voiceover, removing the letter and re-enabling attacks.
	/// </summary>
	public void toggleLetter( bool show, string copy = null, string vocalsPath = null, float hideTime = 0.8f, bool inGame = true, bool duck = true, int sketchIndex = -1 )
	{
		if ( show )
		{
			iTween.Stop( GameObject.Find( "Chase Camera Container" ) );
			
			// With timeScale at 0 gameplay stops; when inGame is false, time keeps running during
			// the letter.
			if ( inGame )
				Time.timeScale = 0;
			
			// GameObject.Find by name runs only on first use; the cached controller is reused by
			// later letters and by enableAttack.
			if ( avatarBehaviour == null )
				avatarBehaviour = GameObject.Find( "avatar" ).GetComponent<MobBehaviourController>();
			
			avatarBehaviour.disableAttack = true;
			
			SoundPlayer.PlayGUISound( "NewGame/GUI/gui_letter_open_stereo", 1, 1, "paper", 0.1f * _TimeManager.getNormalizedTimescale(), 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, true, false, true, false, false );
			
			if ( vocalsPath != null )
			{
				// The voiceovers group is automated to 0.66 before the line plays; the hide branch
				// automates the same group to 0.
				SoundPlayer.AutomateVolume( 0.66f, 0.01f, "voiceovers" );
				// Kept in currentVoiceover so the hide branch can stop it; the given path is
				// prefixed with "Voice/".
				currentVoiceover = SoundPlayer.PlayGUISound( "Voice/" + vocalsPath, 1, 1, "voiceovers", 1, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, true, false, true, false, false );
			}
			
			showingLetter = true;
			
			if ( inGame )
				hud.toggleClosePrompt( true, 0.25f, Strings.CLOSE_LETTER, false );
			
			Tween.to( blackout, 0.25f, "alpha", 0.5f, "delay", 0f );
			// A fresh Letter and asset are built on every show; the previous one is not reused.
			this.letter = new Letter( new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "LetterAsset" ) );
			container.addChild( letter.asset );
			letter.show( copy, sketchIndex );
			
			// Volume automation with an empty group name; the hide branch makes the same call with
			// 1f when duck is passed again.
			if ( duck )
				SoundPlayer.AutomateVolume( 0.4f, 0.75f, string.Empty );
				
		}
		else if ( letter != null )
		{
			// Restores time to _TimeManager.maxTimeScale, not to whatever value it had before the
			// letter opened.
			if ( inGame )
				Time.timeScale = _TimeManager.maxTimeScale;
			
			if ( inGame )
			{
				hud.toggleClosePrompt( false, 0, string.Empty, false );
				Tween.to( blackout, 0.25f, "alpha", 0f, "delay", 0f );
			}
			
			// The voiceover group fades to 0 first; clearCurrentVoiceover at 0.6 stops the sound
			// after that 0.5 fade.
			SoundPlayer.AutomateVolume( 0, 0.5f, "voiceovers" );
			CR.getInstance().startCoroutine( new CR.CoroutineMethod( clearCurrentVoiceover ), 0.6f, false );
			
			SoundPlayer.PlayGUISound( "NewGame/GUI/gui_letter_close_stereo", 1, 1, "paper", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, true, false, true, false, false );
			
			// letter.hide plays first; removeLetter detaches the asset after hideTime (0.8 by
			// default), and showingLetter stays true until then.
			letter.hide();
			CR.getInstance().startCoroutine( new CR.CoroutineMethod( removeLetter ), hideTime, false );
			
			if ( duck )
				SoundPlayer.AutomateVolume( 1f, 0.75f, string.Empty );
				
			// Attacks return through enableAttack after 0.1, which uses the avatarBehaviour cached
			// by the show branch.
			CR.getInstance().startCoroutine( new CR.CoroutineMethod( enableAttack ), 0.1f, false );
		}
	}
	
	/// <summary>
	/// Pausing is refused only while an existing pause screen reports isAnimating.
	/// </summary>
	public bool allowPause()
	{
		return ( pauseScreen == null || !pauseScreen.isAnimating );
	}
	
	/// <summary>
	/// Builds a new PauseScreen on every pause and fades the HUD out over 0.5 s; on resume hides
	/// it, fades the HUD back in and detaches it after 0.5 s, matching that fade. returnToGame
	/// listens with add, exit with addOnce. Calls made while the screen animates are ignored
	/// entirely.
	/// </summary>
	public void togglePauseScreen( bool gamePaused )
	{
		// If we have no pausing screen and our game is about to be paused, generate a new one
		if ( allowPause() )
		{
			if ( gamePaused )
			{
				pauseScreen = new PauseScreen( new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "PauseScreenMainAsset" ) );
				pauseScreen.returnToGameSignal.add( gui.returnToGameHandler );
				pauseScreen.exitToMainMenuSignal.addOnce( gui.exitToMainMenuHandler );
	
				container.addChild( pauseScreen.asset );
				
				Tween.to( hud.container, 0.5f, "alpha", 0f );
			}
			// If we have a pausing screen, and our game is being resumed, manage the removal of our screen
			else if ( pauseScreen != null )
			{
				pauseScreen.hide();
				CR.getInstance().startCoroutine( new CR.CoroutineMethod( removePauseScreen ), 0.5f, false );
				
				Tween.to( hud.container, 0.5f, "alpha", 1f );
			}
		}
	}
	
	/// <summary>
	/// Blacks out the pause screen and detaches it after 2 s; nothing happens when no pause screen
	/// exists.
	/// </summary>
	public void hidePauseScreen()
	{
		if ( pauseScreen != null )
		{
			pauseScreen.blackoutPauseScreen();
			CR.getInstance().startCoroutine( new CR.CoroutineMethod( removePauseScreen ), 2f, false );
		}
	}
	
	/// <summary>
	/// Forwards a cell to the auto map; needs init and no reset since, because reset nulls autoMap.
	/// </summary>
	public void mapCell( WorldCell cell )
	{
		autoMap.mapCell( cell );
	}
	
	/// <summary>
	/// A 4 s blackout fade runs together with hud.die.
	/// </summary>
	public void die( bool slow, double timeTaken = 0 )
	{
		Tween.to( blackout, 4f, "alpha", 1f, "delay", 0f );
		hud.die( slow, timeTaken );
	}
	
	/// <summary>
	/// Whiteout fades in over 3 s, then blackout over 3 s after a 3 s delay, covering the white
	/// since blackout was added later. The CR value plus rollCredits' first wait gives 2 + 4 = 6
	/// for the plain ending and 7.6 + 2 = 9.6 when either flag is set.
	/// </summary>
	public void credits( bool maggieDead, bool finalCredits )
	{
		Shake.doMatrix( false );
		SoundPlayer.AutomateLowpass( 1, 0f, string.Empty );
		this.maggieDead = maggieDead;
		this.finalCredits = finalCredits;
		
		Tween.to( whiteout, 3f, "alpha", 1f, "delay", 0f );
		Tween.to( blackout, 3f, "alpha", 1f, "delay", 3f );
		
		// The Maggie ending and the final credits start the roll later
		CR.getInstance().startCoroutine( new CR.CoroutineMethod( rollCredits ), maggieDead || finalCredits ? 7.6f : 2f, false );
	}
	
	/// <summary>
	/// Coroutine that builds the credits step by step: three opening cards, single-screen cards,
	/// then the scrolling roll built into rolls and handed to animateRoll, and two closing cards.
	/// Each card is a MovieClip from the UI file whose creditsLabel text comes from Strings.CREDITS
	/// by index; the WaitForSeconds between steps set all timing.
	/// </summary>
	IEnumerator rollCredits()
	{
		yield return new WaitForSeconds( maggieDead || finalCredits ? 2 : 4 );		 

		MovieClip credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits0Asset" );		 
		container.addChild( credits );
		// Index choice: finalCredits gives 367, else maggieDead gives 362, else 0; the next two
		// cards step by one (368/363/1, then 369/364/2).
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ finalCredits ? 367 : ( maggieDead ? 362 : 0 ) ];
		// Horizontal placement uses a fixed 455 offset from center rather than the card's width;
		// vertical centering uses the card height, raised a further 20.
		credits.x = Screen.width * 0.5f - 455;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 20;
		credits.alpha = 0;
		Tween.to( credits, 1f, "alpha", 1f );

		// Each opening card holds about 4.97 s with a flag set or 4.3 s otherwise after its 1 s
		// fade in, then fades out over 1 s before the next is created.
		yield return new WaitForSeconds( maggieDead || finalCredits ? 4.9666f : 4.3f );
		Tween.to( credits, 1f, "alpha", 0f );
		yield return new WaitForSeconds( 1f );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits0Asset" );		 
		container.addChild( credits );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ finalCredits ? 368 : ( maggieDead ? 363 : 1 ) ];
		credits.x = Screen.width * 0.5f - 455;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 20;
		credits.alpha = 0;
		Tween.to( credits, 1f, "alpha", 1f );

		yield return new WaitForSeconds( maggieDead || finalCredits ? 4.9666f : 4.3f );
		Tween.to( credits, 1f, "alpha", 0f );
		yield return new WaitForSeconds( 1f );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits0Asset" );		 
		container.addChild( credits );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ finalCredits ? 369 : ( maggieDead ? 364 : 2 ) ];
		credits.x = Screen.width * 0.5f - 455;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 20;
		credits.alpha = 0;
		Tween.to( credits, 1f, "alpha", 1f );

		yield return new WaitForSeconds( maggieDead || finalCredits ? 4.9666f : 4.3f );
		Tween.to( credits, 1f, "alpha", 0f );
		// The third card is followed by a 1.5 s gap instead of 1 s.
		yield return new WaitForSeconds( 1.5f );
		
		#region Rockstar
		
		// Rockstar
		creditsContainer = new DisplayObjectContainer();
		// Each card below follows one pattern: a new container at alpha 0, raised 20 px, with a
		// Credits2Asset label 30 px above center and a Credits1Asset label 30 px below; the
		// zero-length tween shows it at once, it holds 3 s, fades over 1 s, then 1.05 s passes
		// before the next card.
		creditsContainer.alpha = 0;
		creditsContainer.y -= 20;
		container.addChild( creditsContainer );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 3 ];
		// Centering: x is half the screen minus half the label width; a 1920 px screen and a 400
		// px label give 760.
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 30;
		creditsContainer.addChild( credits );
		
		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits1Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 4 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) + 30;
		creditsContainer.addChild( credits );

		Tween.to( creditsContainer, 0, "alpha", 1f );
		yield return new WaitForSeconds( 3 );
		Tween.to( creditsContainer, 1, "alpha", 0f );
		yield return new WaitForSeconds( 1.05f );
		
		creditsContainer = new DisplayObjectContainer();
		creditsContainer.alpha = 0;
		creditsContainer.y -= 20;
		container.addChild( creditsContainer );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 5 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 30;
		creditsContainer.addChild( credits );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits1Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 6 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) + 30;
		creditsContainer.addChild( credits );
		Tween.to( creditsContainer, 0, "alpha", 1f );
		
		yield return new WaitForSeconds( 3 );
		Tween.to( creditsContainer, 1, "alpha", 0f );
		yield return new WaitForSeconds( 1.05f );
		
		creditsContainer = new DisplayObjectContainer();
		creditsContainer.alpha = 0;
		creditsContainer.y -= 20;
		container.addChild( creditsContainer );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 7 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 30;
		creditsContainer.addChild( credits );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits1Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 8 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) + 30;
		creditsContainer.addChild( credits );
		Tween.to( creditsContainer, 0, "alpha", 1f );
		
		yield return new WaitForSeconds( 3 );
		Tween.to( creditsContainer, 1, "alpha", 0f );
		yield return new WaitForSeconds( 1.05f );
		
		creditsContainer = new DisplayObjectContainer();
		creditsContainer.alpha = 0;
		creditsContainer.y -= 20;
		container.addChild( creditsContainer );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 9 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 30;
		creditsContainer.addChild( credits );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits1Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 10 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) + 30;
		creditsContainer.addChild( credits );
		Tween.to( creditsContainer, 0, "alpha", 1f );
		
		yield return new WaitForSeconds( 3 );
		Tween.to( creditsContainer, 1, "alpha", 0f );
		yield return new WaitForSeconds( 1.05f );
		
		creditsContainer = new DisplayObjectContainer();
		creditsContainer.alpha = 0;
		creditsContainer.y -= 20;
		container.addChild( creditsContainer );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 11 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		// This card has one centered label with no 30 px shift; it shows for 2.05 s and then
		// vanishes through a zero-length tween instead of a fade.
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f );
		creditsContainer.addChild( credits );

		Tween.to( creditsContainer, 0, "alpha", 1f );
		yield return new WaitForSeconds( 1 );

		yield return new WaitForSeconds( 1.05f );
		Tween.to( creditsContainer, 0, "alpha", 0f );
		
		creditsContainer = new DisplayObjectContainer();
		creditsContainer.alpha = 0;
		creditsContainer.y -= 20;
		container.addChild( creditsContainer );
		
		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits1Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 12 ];
		// Four labels in two pairs: one pair 250 px left of center and 100 px up, the other 250 px
		// right and 100 px down, each keeping the 30 px spacing above and below.
		credits.x = Screen.width * 0.5f - credits.width * 0.5f - 250;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 30 - 100;
		creditsContainer.addChild( credits );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 13 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f - 250;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) + 30 - 100;
		creditsContainer.addChild( credits );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits1Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 14 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f + 250;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 30 + 100;
		creditsContainer.addChild( credits );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 15 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f + 250;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) + 30 + 100;
		creditsContainer.addChild( credits );

		Tween.to( creditsContainer, 0, "alpha", 1f );
		yield return new WaitForSeconds( 5f );

		// Held 6.125 s in total, then hidden instantly.
		yield return new WaitForSeconds( 1.125f );
		Tween.to( creditsContainer, 0, "alpha", 0f );
		
		creditsContainer = new DisplayObjectContainer();
		creditsContainer.alpha = 0;
		creditsContainer.y -= 20;
		container.addChild( creditsContainer );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 16 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f );
		creditsContainer.addChild( credits );

		Tween.to( creditsContainer, 0, "alpha", 1f );
		yield return new WaitForSeconds( 1 );
		
		yield return new WaitForSeconds( 1.05f );
		Tween.to( creditsContainer, 0, "alpha", 0f );
		
		creditsContainer = new DisplayObjectContainer();
		creditsContainer.alpha = 0;
		creditsContainer.y -= 20;
		container.addChild( creditsContainer );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 17 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		// Six labels: a centered pair 100 px up, then pairs 250 px left and right at 100 px down.
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 30 - 100;
		creditsContainer.addChild( credits );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits1Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 18 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) + 30 - 100;
		creditsContainer.addChild( credits );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 19 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f - 250;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 30 + 100;
		creditsContainer.addChild( credits );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits1Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 20 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f - 250;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) + 30 + 100;
		creditsContainer.addChild( credits );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 21 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f + 250;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 30 + 100;
		creditsContainer.addChild( credits );

		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits1Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 22 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f + 250;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) + 30 + 100;
		creditsContainer.addChild( credits );
		Tween.to( creditsContainer, 0, "alpha", 1f );
		
		yield return new WaitForSeconds( 5f );
		Tween.to( creditsContainer, 1, "alpha", 0f );
		yield return new WaitForSeconds( 1.05f );
		#endregion
		
		// Roll layout: nextRollY is a running vertical cursor; each label is placed at it and the
		// cursor moves down by the label height plus spacing, gap after a heading and gap - 5
		// after a name, with an extra gap * 2 between sections.
		float gap = 10;
		creditsContainer = new DisplayObjectContainer();
		// Starts one screen height down, just below the visible area, and animateRoll scrolls it
		// upward.
		creditsContainer.y = Screen.height;
		container.addChild( creditsContainer );
		
		DisplayObjectContainer rollContainer1 = new DisplayObjectContainer();
		rolls.Add( rollContainer1 );
		
		float nextRollY = 0;
		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 23 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		// Headings go into rollContainer1 while names go straight into creditsContainer;
		// rollContainer1 stays at y 0, so both use the same vertical coordinates and the cursor
		// spacing holds.
		rollContainer1.addChild( credits );
		credits.y = nextRollY;
		// Example: a 40 px heading at y 0 moves the cursor to 50; a 30 px name there moves it to
		// 50 + 30 + 5 = 85.
		nextRollY = credits.y + credits.height + gap * 1;
		
		for ( int i = 24; i <= 25; i++ )
		{
			credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits3Asset" );
			credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ i ];
			credits.x = Screen.width * 0.5f - credits.width * 0.5f;
			creditsContainer.addChild( credits );
			credits.y = nextRollY;
			nextRollY = credits.y + credits.height + gap - 5;
		}
		
		nextRollY += gap * 2;
		
		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 26 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		rollContainer1.addChild( credits );
		credits.y = nextRollY;
		nextRollY = credits.y + credits.height + gap * 1;
		
		for ( int i = 27; i <= 32; i++ )
		{
			credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits3Asset" );
			credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ i ];
			credits.x = Screen.width * 0.5f - credits.width * 0.5f;
			creditsContainer.addChild( credits );
			credits.y = nextRollY;
			nextRollY = credits.y + credits.height + gap - 5;
		}
		
		nextRollY += gap * 2;
		
		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 33 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		rollContainer1.addChild( credits );
		credits.y = nextRollY;
		nextRollY = credits.y + credits.height + gap * 1;
		
		for ( int i = 34; i <= 37; i++ )
		{
			credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits3Asset" );
			credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ i ];
			credits.x = Screen.width * 0.5f - credits.width * 0.5f;
			creditsContainer.addChild( credits );
			credits.y = nextRollY;
			nextRollY = credits.y + credits.height + gap - 5;
		}

		nextRollY += gap * 2;
		
		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 39 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		rollContainer1.addChild( credits );
		credits.y = nextRollY;
		nextRollY = credits.y + credits.height + gap * 1;
		
		for ( int i = 40; i <= 44; i++ )
		{
			// Index 40 creates a label; 41 to 44 are appended to that same label separated by ",
			// ", and it is re-centered after each append since its width grows.
			if ( i == 40 )
			{
				credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits3Asset" );
				credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ i ];
				credits.x = Screen.width * 0.5f - credits.width * 0.5f;
				creditsContainer.addChild( credits );
				credits.y = nextRollY;
				nextRollY = credits.y + credits.height + gap - 5;
			}
			else
			{
				TextField nameTF = credits.getChildByName<TextField>( "creditsLabel" );
				nameTF.text = nameTF.text + ", " + Strings.CREDITS[ i ];
				credits.x = Screen.width * 0.5f - credits.width * 0.5f;
			}
		}
		
		nextRollY += gap * 2;
		
		// Roll2
		DisplayObjectContainer rollContainer2 = new DisplayObjectContainer();
		// Each later block starts where the previous block's cursor ended, relative to
		// creditsContainer, and its own cursor restarts at 0.
		rollContainer2.y = rollContainer1.y + nextRollY;
		rolls.Add( rollContainer2 );
		
		nextRollY = 0;
		
		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 46 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		rollContainer2.addChild( credits );
		credits.y = nextRollY;
		nextRollY = credits.y + credits.height + gap * 2;
		
		// Three-column grid: i % 3 picks left (-350), center or right (+350), and only the right
		// column advances the cursor, so three names share a row. Names come from index 47 + i, so
		// i from 0 to 50 reads 47 to 97.
		for ( int i = 0; i <= 50; i++ )
		{
			credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits3Asset" );
			credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 47 + i ];
			credits.x = Screen.width * 0.5f - credits.width * 0.5f;
			rollContainer2.addChild( credits );

			if ( i % 3 == 0 )
			{
				credits.x -= 350;
				credits.y = nextRollY;
			}
			else if ( i % 3 == 1 )
			{
				credits.y = nextRollY;
			}
			else if ( i % 3 == 2 )
			{
				credits.x += 350;
				credits.y = nextRollY;
				nextRollY = credits.y + credits.height + gap * 1 - 5;
			}
		}

		DisplayObjectContainer rollContainer3 = new DisplayObjectContainer();
		rollContainer3.y = rollContainer2.y + nextRollY;
		rolls.Add( rollContainer3 );
		nextRollY = 0;
		
		// i continues from the previous block, so each name keeps the column it would have in one
		// long grid; 51 is a multiple of 3 and starts in the left column.
		for ( int i = 51; i <= 100; i++ )
		{
			credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits3Asset" );
			credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 47 + i ];
			credits.x = Screen.width * 0.5f - credits.width * 0.5f;
			rollContainer3.addChild( credits );

			if ( i % 3 == 0 )
			{
				credits.x -= 350;
				credits.y = nextRollY;
			}
			else if ( i % 3 == 1 )
			{
				credits.y = nextRollY;
			}
			else if ( i % 3 == 2 )
			{
				credits.x += 350;
				credits.y = nextRollY;
				nextRollY = credits.y + credits.height + gap * 1 - 5;
			}
		}

		DisplayObjectContainer rollContainer4 = new DisplayObjectContainer();
		rollContainer4.y = rollContainer3.y + nextRollY;
		rolls.Add( rollContainer4 );
		nextRollY = 0;
		
		for ( int i = 101; i <= 150; i++ )
		{
			credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits3Asset" );
			credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 47 + i ];
			credits.x = Screen.width * 0.5f - credits.width * 0.5f;
			rollContainer4.addChild( credits );

			if ( i % 3 == 0 )
			{
				credits.x -= 350;
				credits.y = nextRollY;
			}
			else if ( i % 3 == 1 )
			{
				credits.y = nextRollY;
			}
			else if ( i % 3 == 2 )
			{
				credits.x += 350;
				credits.y = nextRollY;
				nextRollY = credits.y + credits.height + gap * 1 - 5;
			}
		}

		DisplayObjectContainer rollContainer5 = new DisplayObjectContainer();
		rollContainer5.y = rollContainer4.y + nextRollY;
		rolls.Add( rollContainer5 );
		nextRollY = 0;
		
		for ( int i = 151; i <= 200; i++ )
		{
			credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits3Asset" );
			credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 47 + i ];
			credits.x = Screen.width * 0.5f - credits.width * 0.5f;
			rollContainer5.addChild( credits );

			if ( i % 3 == 0 )
			{
				credits.x -= 350;
				credits.y = nextRollY;
			}
			else if ( i % 3 == 1 )
			{
				credits.y = nextRollY;
			}
			else if ( i % 3 == 2 )
			{
				credits.x += 350;
				credits.y = nextRollY;
				nextRollY = credits.y + credits.height + gap * 1 - 5;
			}
		}

		DisplayObjectContainer rollContainer6 = new DisplayObjectContainer();
		rollContainer6.y = rollContainer5.y + nextRollY;
		rolls.Add( rollContainer6 );
		nextRollY = 0;
		
		for ( int i = 201; i <= 250; i++ )
		{
			credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits3Asset" );
			credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 47 + i ];
			credits.x = Screen.width * 0.5f - credits.width * 0.5f;
			rollContainer6.addChild( credits );

			if ( i % 3 == 0 )
			{
				credits.x -= 350;
				credits.y = nextRollY;
			}
			else if ( i % 3 == 1 )
			{
				credits.y = nextRollY;
			}
			else if ( i % 3 == 2 )
			{
				credits.x += 350;
				credits.y = nextRollY;
				nextRollY = credits.y + credits.height + gap * 1 - 5;
			}
		}

		DisplayObjectContainer rollContainer7 = new DisplayObjectContainer();
		rollContainer7.y = rollContainer6.y + nextRollY;
		rolls.Add( rollContainer7 );
		nextRollY = 0;
		
		for ( int i = 251; i <= 298; i++ )
		{
			credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits3Asset" );
			credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 47 + i ];
			credits.x = Screen.width * 0.5f - credits.width * 0.5f;
			rollContainer7.addChild( credits );

			if ( i % 3 == 0 )
			{
				credits.x -= 350;
				credits.y = nextRollY;
			}
			else if ( i % 3 == 1 )
			{
				credits.y = nextRollY;
			}
			else if ( i % 3 == 2 )
			{
				credits.x += 350;
				credits.y = nextRollY;
				nextRollY = credits.y + credits.height + gap * 1 - 5;
			}
			
			// 298 falls in the center column (298 % 3 == 1), which does not advance the cursor, so
			// the cursor is advanced here once after the last name.
			if ( i == 298 )
				nextRollY = credits.y + credits.height + gap * 1 - 5;
		}

		nextRollY += gap * 2;
		
		// Roll8 - The End
		DisplayObjectContainer rollContainer8 = new DisplayObjectContainer();
		// Final block: a heading from index 346, then names 347 to 359 (i + 47 for i 300 to 312)
		// stacked in one centered column.
		rollContainer8.y = rollContainer7.y + nextRollY;
		rolls.Add( rollContainer8 );
		nextRollY = 0;
		
		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits2Asset" );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ 346 ];
		credits.x = Screen.width * 0.5f - credits.width * 0.5f;
		rollContainer8.addChild( credits );
		credits.y = nextRollY;
		nextRollY = credits.y + credits.height + gap * 1;
		
		for ( int i = 300; i <= 312; i++ )
		{
			credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits3Asset" );
			credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ i + 47 ];
			credits.x = Screen.width * 0.5f - credits.width * 0.5f;
			rollContainer8.addChild( credits );
			credits.y = nextRollY;
			nextRollY = credits.y + credits.height + gap - 5;
		}

		nextRollY += gap * 2;
		
		// animateRoll starts scrolling now; at 70 px per second the 62 s wait moves the roll about
		// 4340 px before the closing cards appear.
		CR.getInstance().startCoroutine( new CR.CoroutineMethod( animateRoll ), 0, false );
		yield return new WaitForSeconds( 62 );
		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits0Asset" );		 
		container.addChild( credits );
		// finalCredits gives 370, else maggieDead gives 365, else 360; the last card uses the next
		// index in each case.
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ finalCredits ? 370 : (maggieDead ? 365 : 360 ) ];
		credits.x = Screen.width * 0.5f - 455;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 20;
		credits.alpha = 0;
		Tween.to( credits, 1f, "alpha", 1f );

		yield return new WaitForSeconds( 4.3f );
		Tween.to( credits, 1f, "alpha", 0f );
		yield return new WaitForSeconds( 1f );
		
		credits = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "Credits0Asset" );		 
		container.addChild( credits );
		credits.getChildByName<TextField>( "creditsLabel" ).text = Strings.CREDITS[ finalCredits ? 371 : (maggieDead ? 366 : 361 ) ];
		credits.x = Screen.width * 0.5f - 455;
		credits.y = Screen.height * 0.5f - ( credits.height * 0.5f ) - 20;
		credits.alpha = 0;
		Tween.to( credits, 1f, "alpha", 1f );

		yield return new WaitForSeconds( 4.3f );
		Tween.to( credits, 1f, "alpha", 0f );
		
		// Black final screen
		yield return new WaitForSeconds( 2f );
		yield return null;
	}

	/// <summary>
	/// Loops every frame while the coroutine runs: a block is attached when its top is at most 10
	/// px below the screen bottom and its bottom is still above 0, and detached once its bottom
	/// passes 10 px above the top; then the parent rises 70 px per second scaled by Time.deltaTime.
	/// </summary>
	IEnumerator animateRoll()
	{
		bool animating = true;
		while ( animating == true )
		{
			foreach ( DisplayObjectContainer roll in rolls )
			{
				// Example: screen height 1080, parent at y 1080 and a block at y 0 give a top of
				// 1080, which is within 1090, so it attaches on the first frame.
				if ( roll.parent == null && creditsContainer.y + roll.y <= Screen.height + 10 && creditsContainer.y + roll.y + roll.height > 0 )
				{
					creditsContainer.addChild( roll );
				}
				else if ( roll.parent != null && creditsContainer.y + roll.y + roll.height <= -10 )
				{
					creditsContainer.removeChild( roll );
					// parent is also set to null explicitly after removeChild, so the attach test
					// above sees the block as detached.
					roll.parent = null;
				}
			}
			
			// At 60 frames per second deltaTime is about 0.0167, so the roll rises about 1.17 px
			// per frame.
			creditsContainer.y -= 70 * Time.deltaTime;
			yield return null;
		}
	}
	
	/// <summary>
	/// Coroutine step that tells the HUD to exit with removeMessages and starts the pause-screen
	/// blackout.
	/// </summary>
	public IEnumerator exit()
	{
		hud.exit( removeMessages );
		hidePauseScreen();
		yield return null;
	}
	
	/// <summary>
	/// Afterwards autoMap is null, so mapCell and toggleAutoMap need init to run again.
	/// </summary>
	public void reset()
	{
		destroyAutoMap();
		hud.reset();
	}
	
	/// <summary>
	/// Scales both fade layers to cover the screen plus 10 px on each side, since they sit at -10,
	/// -10: a 1920 px screen and an original width of 100 give scaleX = 1940 / 100 = 19.4. Both use
	/// the blackout's original width, and guide must exist, so init must have run.
	/// </summary>
	public void reposition()
	{
		if ( blackout != null )
		{
			blackout.scaleX = ( Screen.width + 20 ) / this.originalBlackoutSize;
			blackout.scaleY = ( Screen.height + 20 ) / this.originalBlackoutSize;
		}
		
		if ( whiteout != null )
		{
			whiteout.scaleX = ( Screen.width + 20 ) / this.originalBlackoutSize;
			whiteout.scaleY = ( Screen.height + 20 ) / this.originalBlackoutSize;
		}
		
		guide.reposition();
		hud.reposition();
	}
	
	/// <summary>
	/// Delayed part of init: HUD first, then whiteout and blackout added in that order so blackout
	/// sits above whiteout; both have mouse input disabled. Blackout starts opaque and fades over
	/// 4.5 s after a 4 s delay, so play opens from black. It ends by calling gui.reposition.
	/// </summary>
	IEnumerator initHUD()
	{
		hud.init( level, gui );
		
		// Whiteout
		whiteout = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "WhiteoutAsset" );
		whiteout.y = whiteout.x = -10;
		whiteout.alpha = 0;
		whiteout.mouseChildrenEnabled = false;
		whiteout.mouseEnabled = false;
		container.addChild( whiteout );
		
		// Blackout
		blackout = new MovieClip( "_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BlackoutAsset" );
		blackout.y = blackout.x = -10;
		blackout.alpha = 1;
		blackout.mouseChildrenEnabled = false;
		blackout.mouseEnabled = false;
		this.originalBlackoutSize = blackout.width;
		container.addChild( blackout );
		Tween.to( blackout, 4.5f, "alpha", 0f, "delay", 4f );
		
		gui.reposition();
		
		yield return null;
	}
	
	/// <summary>
	/// Scheduled by temporaryBlackout; fades blackout back to 0 over 1 s.
	/// </summary>
	IEnumerator temporaryBlackoutEnd()
	{
		Tween.to( blackout, 1, "alpha", 0f, "delay", 0f );
		yield return null;
	}
	
	/// <summary>
	/// Scheduled by temporaryWhiteout 0.1 after its fade in; fades whiteout back to 0 over 0.1 s.
	/// </summary>
	IEnumerator temporaryWhiteoutEnd()
	{
		Tween.to( whiteout, 0.1f, "alpha", 0f, "delay", 0f );
		yield return null;
	}
	
	/// <summary>
	/// Detaches only when attached, so repeated hides have no effect.
	/// </summary>
	void removeAutoMap()
	{
		if ( autoMap.asset.parent != null )
		{
			container.removeChild( autoMap.asset );
		}
	}
	
	void destroyAutoMap()
	{
		removeAutoMap();
		this.autoMap = null;
	}
	
	/// <summary>
	/// Clears showingLetter and detaches the letter asset if still attached; the letter field keeps
	/// its reference.
	/// </summary>
	IEnumerator removeLetter()
	{
		showingLetter = false;
		
		if ( this.letter != null && this.letter.asset.parent != null )
		{
			container.removeChild( this.letter.asset );
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Needs pauseScreen set when it runs; removes all returnToGame listeners and drops the
	/// reference so the next pause builds a new screen.
	/// </summary>
	IEnumerator removePauseScreen()
	{
		container.removeChild( pauseScreen.asset );
		pauseScreen.returnToGameSignal.removeAll();
		pauseScreen = null;
		yield return null;
	}
	
	/// <summary>
	/// Stops the held voiceover's audio if one is still held; a letter without vocals leaves it
	/// null and nothing happens.
	/// </summary>
	IEnumerator clearCurrentVoiceover()
	{
		if ( currentVoiceover != null )
		{
			currentVoiceover.audio.Stop();
			currentVoiceover = null;
		}
			
		yield return null;
	}
	
	/// <summary>
	/// Re-enables attacks on the cached avatar controller after a letter closes.
	/// </summary>
	IEnumerator enableAttack()
	{
		avatarBehaviour.disableAttack = false;
		yield return null;
	}
}
