/*
 * Boots the game scene and routes control between the menu and a running game. Start reads saved
 * settings from PlayerPrefs, picks mobile or desktop rendering and resolution, binds default
 * controls per platform, and then schedules initGui, which attaches the GUI manager and subscribes
 * to its new-game, return and exit signals. Starting a game creates a GameEngine component whose
 * loaded and pause signals drive the GUI and audio. Exiting destroys the engine and reloads scene
 * 0. The static continuation fields outlive that reload, so a level and appearance set before it
 * let Start go straight into play.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;

public class _TinyKeepMain : MonoBehaviour {
	/// <summary>
	/// Static, so it outlives scene reloads; together with a non-null continuationLevel it makes
	/// Start hide the cursor, enter play and call initGui after 0.5 seconds instead of 2.
	/// </summary>
	public static bool continuation;
	public static Level continuationLevel;
	public static Appearance continuationAppearance;
	/// <summary>
	/// Filled from the device identifier only while null, so it is read once per process even
	/// across scene reloads.
	/// </summary>
	public static string uuid;

	/// <summary>
	/// Used once per press: Update clears it before dispatching the click, so a later Escape does
	/// nothing until some code registers a button again.
	/// </summary>
	public static TinyKeepButton backButton;
	public static bool backButtonQuit = true; //whether to quit the game on back button press
	public static bool backButtonDisabled;

	/// <summary>
	/// Zero gives the normal menu flow; -1 or 1 to 22 makes Start build that level with a test
	/// appearance.
	/// </summary>
	public int testLevel;
	public bool debugMode;
	public bool disableJoystick;
	public Texture2D mobileCursor;

	TinyKeepGUIManager gui;
	GameEngine gameEngine;
	MusicPlayer splashMusic;
	[HideInInspector]
	public bool inPlay;
	bool paused = true;
	SoundPlayer soundPlayer;
	
    public bool enableMusic = true;

	/// <summary>
	/// Set only in Start, and true only on Android, so isMobile returns false until Start has run.
	/// </summary>
	static bool mobile;
	
	/// <summary>
	/// Outside play, Escape quits on desktop or when backButtonQuit is set, and otherwise clicks
	/// the registered back button. During play, only the mobile back-button path runs; desktop
	/// Escape is not handled here.
	/// </summary>
	void Update () {
		if(!inPlay){
			if(Input.GetKeyUp(KeyCode.Escape)){
				if(!isMobile() || backButtonQuit){
					Debug.Log("Escape Quit");
					Application.Quit();
				} else if (isMobile() && backButton != null && !backButtonDisabled){
					Debug.Log("mobile back");
					// The field is copied and cleared before the click is dispatched, so a handler
					// that registers a new back button during the click keeps it.
					TinyKeepButton temp = backButton;
					backButton = null;
					temp.asset.dispatchEvent(new MouseEvent(MouseEvent.CLICK));
				}
			}
		}else{
			if(Input.GetKeyUp(KeyCode.Escape) && isMobile() && backButton != null && !backButtonDisabled){
				Debug.Log("mobile back2");
				TinyKeepButton temp = backButton;
				backButton = null;
				temp.asset.dispatchEvent(new MouseEvent(MouseEvent.CLICK));
			}
		}
	}

	public static bool isMobile(){
		return mobile;
	}
	
	void Start(){
		// Computed first so every isMobile call below sees the right value.
		mobile = Application.platform == RuntimePlatform.Android;
			
		// These statics survive scene reloads, so they are reset here each time the scene starts.
		backButton = null;
		backButtonQuit = true;
		backButtonDisabled = false;

		// -1 marks a missing key, so vsync defaults to 1 on first run and the saved value is used
		// after that.
		if(PlayerPrefs.GetInt("vsync", -1) == -1){
			PlayerPrefs.SetInt("vsync", 1);
		}
		QualitySettings.vSyncCount = PlayerPrefs.GetInt("vsync");
			
		if(isMobile()){
			Cursor.SetCursor(mobileCursor, Vector2.zero, CursorMode.Auto);
			QualitySettings.SetQualityLevel(0);
			// On mobile this overrides the saved vsync choice; the frame rate is instead capped by
			// targetFrameRate below.
			QualitySettings.vSyncCount = 0;

			// Known native sizes map to a 1280-wide mode: 1920x1200 and 2560x1600 give 1280x800,
			// 1920x1080 gives 1280x720, and 2048x1536 gives 1280x960. Any other width over 1280
			// falls to 1280x800 whatever its aspect, so 1440x900 also becomes 1280x800.
			if(Screen.currentResolution.width == 1920 && Screen.currentResolution.height == 1200){
				Screen.SetResolution(1280, 800, true);
			} else if (Screen.currentResolution.width == 1920 && Screen.currentResolution.height == 1080){
				Screen.SetResolution(1280, 720, true);
			} else if (Screen.currentResolution.width == 2048 && Screen.currentResolution.height == 1536){
				Screen.SetResolution(1280, 960, true);
			} else if (Screen.currentResolution.width == 2560 && Screen.currentResolution.height == 1600){
				Screen.SetResolution(1280, 800, true);
			} else if (Screen.currentResolution.width > 1280){
				Screen.SetResolution(1280, 800, true);
			}
			
			_TimeManager.maxTimeScale = 1;
			
			Application.targetFrameRate = 60;
		}
		
		setDefaultKeys();
		
		disableJoystick = PlayerPrefs.GetString("disableJoystickPrompts", "false") == "true";
		
		// Volumes are stored as integers 0 to 10; the default 10 gives 1.0, and a saved 7 gives
		// 0.7.
		AudioListener.volume = PlayerPrefs.GetInt("globalVolume", 10) / 10.0f;
		
		soundPlayer = GameObject.Find("_Sound Player").GetComponent<SoundPlayer>();
		soundPlayer.musicVolume = PlayerPrefs.GetInt("musicVolume", 10) / 10.0f;
		
		if(uuid == null){
			uuid = SystemInfo.deviceUniqueIdentifier;
		}
		
		Strings.populate("en");
		
		Shake.init();
		Time.timeScale = 1;
		Screen.showCursor = true;
		Screen.lockCursor = false;
			
		Debug.Log("Quality level: " + QualitySettings.GetQualityLevel());

		GameObject chaseCamera = GameObject.Find("Chase Camera");
	
		chaseCamera.GetComponent<CC_BrightnessContrastGamma>().enabled = true;	
		// Gamma is stored in tenths: the default is 13 on mobile (1.3) and 10 on desktop (1.0).
		chaseCamera.GetComponent<CC_BrightnessContrastGamma>().gamma = PlayerPrefs.GetInt("gamma", isMobile() ? 13 : 10) * 0.1f;
		// The cameraSmoothing setting maps "true" to a damping of 7; any other stored string gives
		// 1000.
		chaseCamera.GetComponent<SmoothFollow>().rotationDamping = PlayerPrefs.GetString("cameraSmoothing", "true") == "true" ? 7 : 1000;
		
		splashMusic = GameObject.Find("Splash Music Player").GetComponent<MusicPlayer>();
		splashMusic.Preload ();		

		// The fetched object is given this name so the GameObject.Find("diorama") lookups below
		// can locate it.
		Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Dioramas/diorama").name = "diorama";
			
		// Quality level 0 uses forward rendering, VertexLit floors and no HDR, bloom or photo
		// filter; every other level uses Diffuse floors.
		if(QualitySettings.GetQualityLevel() == 0){
			//Set camera for VertexLit: HDR off, deferred off
			if(!isMobile()){
				chaseCamera.camera.renderingPath = RenderingPath.Forward;
			}else{
				chaseCamera.camera.renderingPath = RenderingPath.Forward;
			}
			
			//Switch to Mobile/VertexLit
			Debug.Log("Switching floor shader to Mobile/VertexLit!");
			foreach (Renderer renderer in GameObject.Find("diorama").transform.Find("floors").GetComponentsInChildren<Renderer>()) {
				// Setting sharedMaterial changes the material itself, so every renderer that
				// shares it gets the new shader, not just the floors.
				renderer.sharedMaterial.shader = Shader.Find("Mobile/VertexLit");;
			}
		
			chaseCamera.camera.hdr = false;
			chaseCamera.GetComponent<FastBloom>().enabled = false;
			chaseCamera.GetComponent<CC_PhotoFilter>().enabled = false;
		}else{
			//Switch to Mobile/Diffuse
			Debug.Log("Switching floor shader to Mobile/Diffuse!");
			foreach (Renderer renderer in GameObject.Find("diorama").transform.Find("floors").GetComponentsInChildren<Renderer>()) {
				renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
			}

			// Desktop turns on HDR and both effects; mobile leaves them as they are and shortens
			// the shadow distance to 3 instead.
			if(!isMobile()){
				chaseCamera.camera.hdr = true;
				chaseCamera.GetComponent<FastBloom>().enabled = true;	
				chaseCamera.GetComponent<CC_PhotoFilter>().enabled = true;	
			}else{
				QualitySettings.shadowDistance = 3;	
			}
		}

		// Only the highest quality level, and only on desktop, adds SSAO and sharpening.
		if(QualitySettings.GetQualityLevel() == 4 && !isMobile()){
			chaseCamera.GetComponent<SSAOEffect>().enabled = true;
			chaseCamera.GetComponent<CC_Sharpen>().enabled = true;
		}
		
		// Skipped once continuation is set, so a level saved in continuationLevel is not replaced
		// by testLevel.
		if(testLevel != 0 && !continuation){
			inPlay = true;
			
			Screen.showCursor = false;
			Debug.Log("showcursorfalse");
			continuation = true;
			
			// A value outside -1 and 1 to 22 leaves continuationLevel unchanged; on first run it
			// stays null and the block below falls through to the menu path.
			if(testLevel == -1){
				continuationLevel = new TestLevel();
			}
			if(testLevel == 1){
				continuationLevel = new Prison1Level();
			}
			if(testLevel == 2){
				continuationLevel = new Prison2Level();
			}
			if(testLevel == 3){
				continuationLevel = new Prison3Level();
			}
			if(testLevel == 4){
				continuationLevel = new Mayan1Level();
			}
			if(testLevel == 5){
				continuationLevel = new Mayan2Level();
			}
			if(testLevel == 6){
				continuationLevel = new Mayan3Level();
			}
			if(testLevel == 7){
				continuationLevel = new Desolation1Level();
			}
			if(testLevel == 8){
				continuationLevel = new Desolation2Level();
			}
			if(testLevel == 9){
				continuationLevel = new HellLevel();
			}
			if(testLevel == 10){
				continuationLevel = new Maggie1Level();
			}
			if(testLevel == 11){
				continuationLevel = new Prison4Level();
			}
			if(testLevel == 12){
				continuationLevel = new Prison5Level();
			}
			if(testLevel == 13){
				continuationLevel = new Prison6Level();
			}
			if(testLevel == 14){
				continuationLevel = new Mayan4Level();
			}
			if(testLevel == 15){
				continuationLevel = new Mayan5Level();
			}
			if(testLevel == 16){
				continuationLevel = new Mayan6Level();
			}
			if(testLevel == 17){
				continuationLevel = new Desolation3Level();
			}
			if(testLevel == 18){
				continuationLevel = new Desolation4Level();
			}
			if(testLevel == 19){
				continuationLevel = new Hell2Level();
			}
			if(testLevel == 20){
				continuationLevel = new Maggie2Level();
			}
			if(testLevel == 21){
				continuationLevel = new ShopLevel();	
			}
			if(testLevel == 22){
				continuationLevel = new DevelopersLevel();	
			}
			
			continuationAppearance = new Appearance();
			continuationAppearance.playerName = "Test Hero";
			continuationAppearance.gotSword = true;
			continuationAppearance.gotShield = true;
			// Levels above 10 add gotMaggieSword: 11 (Prison4Level) gets it and 10 (Maggie1Level)
			// does not.
			if(testLevel > 10){ continuationAppearance.gotMaggieSword = true; }
		}
		
		// Resuming uses the shorter 0.5-second delay; the menu path clears the shrine tier buffs
		// and waits 2 seconds.
		if(continuation && continuationLevel != null){
			inPlay = true;
			
			Screen.showCursor = false;
			Debug.Log("showcursorfalse");
			
			Invoke("initGui", 0.5f);
		}else{
			Shrine.tierBuffs.Clear();
			Invoke("initGui", 2.0f);
		}
		
		// Runs after either branch and reads continuationAppearance, so it must be non-null
		// whenever continuation is true.
		if(continuation && continuationAppearance.reset){
			continuationAppearance.reset = false;
			Shrine.tierBuffs.Clear();
		}
	}

	/// <summary>
	/// Init runs before any binding. Duplicates are allowed so one input can serve several actions;
	/// on Windows, JoystickButton0 drives Jump, MenuAccept and SkipOrClose.
	/// </summary>
	void setDefaultKeys(){
		cInput.Init ();

		cInput.allowDuplicates = true;

		RuntimePlatform platform = Application.platform;
		// Windows, Linux and Mac differ only in joystick button and axis numbers; their keyboard
		// and mouse keys match. A platform not listed here or in the Android block below gets no
		// SetKey calls but still gets the axes at the end.
		if(platform == RuntimePlatform.WindowsPlayer || platform == RuntimePlatform.WindowsEditor){
	 	 	Debug.Log("Setting default keys for Windows!");
			cInput.SetKey("Attack", "JoystickButton5", Keys.Mouse0);
			cInput.SetKey("AltAttack", Keys.Xbox1TriggerRight);
			cInput.SetKey("Defend", "JoystickButton4", Keys.Mouse1);
			cInput.SetKey("Jump", "JoystickButton0", "Space");
			cInput.SetKey("Sprint", Keys.Xbox1TriggerLeft, Keys.LeftShift);
			cInput.SetKey("Interact", "JoystickButton2", Keys.E);
			cInput.SetKey("Map", "JoystickButton3", Keys.Tab);
			cInput.SetKey("Special", "JoystickButton1", Keys.F);
			cInput.SetKey("Guide", "JoystickButton6", Keys.H);
			cInput.SetKey("Pause", "JoystickButton7", Keys.Escape);
			
			cInput.SetKey("Forward", "Joy1 Axis 2-", Keys.W);
			cInput.SetKey("Backward", "Joy1 Axis 2+", Keys.S);
			cInput.SetKey("StrafeLeft", "Joy1 Axis 1-", Keys.A);
			cInput.SetKey("StrafeRight", "Joy1 Axis 1+", Keys.D);
			cInput.SetKey("TurnLeft", "Joy1 Axis 4-");
			cInput.SetKey("TurnRight", "Joy1 Axis 4+");
			
			cInput.SetKey("MenuUp", "Joy1 Axis 7+", Keys.UpArrow);
			cInput.SetKey("MenuDown", "Joy1 Axis 7-", Keys.DownArrow);
			cInput.SetKey("MenuLeft", "Joy1 Axis 6-", Keys.LeftArrow);
			cInput.SetKey("MenuRight", "Joy1 Axis 6+", Keys.RightArrow);
			cInput.SetKey("MenuAccept", "JoystickButton0", "Return");
			
			cInput.SetKey("SkipOrClose", "JoystickButton0", Keys.Mouse0);
		}else if(platform == RuntimePlatform.LinuxPlayer){
	 	 	Debug.Log("Setting default keys for Linux!");
			cInput.SetKey("Attack", "JoystickButton5", Keys.Mouse0);
			cInput.SetKey("AltAttack", "Joy1 Axis 6+");
			cInput.SetKey("Defend", "JoystickButton4", Keys.Mouse1);
			cInput.SetKey("Jump", "JoystickButton0", "Space");
			cInput.SetKey("Sprint", "Joy1 Axis 3+", Keys.LeftShift);
			cInput.SetKey("Interact", "JoystickButton2", Keys.E);
			cInput.SetKey("Map", "JoystickButton3", Keys.Tab);
			cInput.SetKey("Special", "JoystickButton1", Keys.F);
			cInput.SetKey("Guide", "JoystickButton6", Keys.H);
			cInput.SetKey("Pause", "JoystickButton7", Keys.Escape);
			
			cInput.SetKey("Forward", "Joy1 Axis 2-", Keys.W);
			cInput.SetKey("Backward", "Joy1 Axis 2+", Keys.S);
			cInput.SetKey("StrafeLeft", "Joy1 Axis 1-", Keys.A);
			cInput.SetKey("StrafeRight", "Joy1 Axis 1+", Keys.D);
			cInput.SetKey("TurnLeft", "Joy1 Axis 4-");
			cInput.SetKey("TurnRight", "Joy1 Axis 4+");
			
			cInput.SetKey("MenuUp", "Joy1 Axis 8-", Keys.UpArrow);
			cInput.SetKey("MenuDown", "Joy1 Axis 8+", Keys.DownArrow);
			cInput.SetKey("MenuLeft", "Joy1 Axis 7-", Keys.LeftArrow);
			cInput.SetKey("MenuRight", "Joy1 Axis 7+", Keys.RightArrow);
			cInput.SetKey("MenuAccept", "JoystickButton0", "Return");
			
			cInput.SetKey("SkipOrClose", "JoystickButton0", Keys.Mouse0);
		}else if (platform == RuntimePlatform.OSXPlayer){			
			Debug.Log("Setting default keys for Mac!");
			cInput.SetKey("Attack", "JoystickButton14", Keys.Mouse0);
			cInput.SetKey("AltAttack", "Joy1 Axis 6+");
			cInput.SetKey("Defend", "JoystickButton13", Keys.Mouse1);
			cInput.SetKey("Jump", "JoystickButton16", "Space");
			cInput.SetKey("Sprint", "Joy1 Axis 5+", Keys.LeftShift);
			cInput.SetKey("Interact", "JoystickButton18", Keys.E);
			cInput.SetKey("Map", "JoystickButton19", Keys.Tab);
			cInput.SetKey("Special", "JoystickButton17", Keys.F);
			cInput.SetKey("Guide", "JoystickButton10", Keys.H);
			cInput.SetKey("Pause", "JoystickButton9", Keys.Escape);
			
			cInput.SetKey("Forward", "Joy1 Axis 2-", Keys.W);
			cInput.SetKey("Backward", "Joy1 Axis 2+", Keys.S);
			cInput.SetKey("StrafeLeft", "Joy1 Axis 1-", Keys.A);
			cInput.SetKey("StrafeRight", "Joy1 Axis 1+", Keys.D);
			cInput.SetKey("TurnLeft", "Joy1 Axis 3-");
			cInput.SetKey("TurnRight", "Joy1 Axis 3+");
			
			cInput.SetKey("MenuUp", "JoystickButton5", Keys.UpArrow);
			cInput.SetKey("MenuDown", "JoystickButton6", Keys.DownArrow);
			cInput.SetKey("MenuLeft", "JoystickButton7", Keys.LeftArrow);
			cInput.SetKey("MenuRight", "JoystickButton8", Keys.RightArrow);
			cInput.SetKey("MenuAccept", "JoystickButton16", "Return");
			
			cInput.SetKey("SkipOrClose", "JoystickButton16", Keys.Mouse0);
		}
 
	    // A separate if rather than another else-if. Menu directions are bound to two stick axes
	    // each, and Interact is bound to "None".
	    if(Application.platform == RuntimePlatform.Android) {
			Debug.Log("Setting default keys for Android!");
			cInput.SetKey("Attack", "Joy1 Axis 8+");
			cInput.SetKey("AltAttack", "JoystickButton5");
			cInput.SetKey("Defend", "JoystickButton4");
			cInput.SetKey("Jump", "JoystickButton0");
			cInput.SetKey("Sprint", "Joy1 Axis 7+");
			cInput.SetKey("Interact", "None");
			cInput.SetKey("Map", "JoystickButton3");
			cInput.SetKey("Special", "JoystickButton1");
			cInput.SetKey("Guide", "JoystickButton2");
			cInput.SetKey("Pause", "JoystickButton10");

			cInput.SetKey("Forward", "Joy1 Axis 2-");
			cInput.SetKey("Backward", "Joy1 Axis 2+");
			cInput.SetKey("StrafeLeft", "Joy1 Axis 1-");
			cInput.SetKey("StrafeRight", "Joy1 Axis 1+");
			cInput.SetKey("TurnLeft", "Joy1 Axis 3-");
			cInput.SetKey("TurnRight", "Joy1 Axis 3+");
		
			cInput.SetKey("MenuUp", "Joy1 Axis 6-", "Joy1 Axis 2-");
			cInput.SetKey("MenuDown", "Joy1 Axis 6+", "Joy1 Axis 2+");
			cInput.SetKey("MenuLeft", "Joy1 Axis 5-", "Joy1 Axis 1-");
			cInput.SetKey("MenuRight", "Joy1 Axis 5+", "Joy1 Axis 1+");
			cInput.SetKey("MenuAccept", "JoystickButton0");
			
			cInput.SetKey("SkipOrClose", "JoystickButton0", Keys.Mouse0);
		}
			
		// Each axis pairs two named actions, negative first and positive second. Vertical
		// therefore gives Backward as negative and Forward as positive, and the actions must
		// already be set above.
		cInput.SetAxis("Horizontal", "StrafeLeft", "StrafeRight", 1000.0f, 1000.0f);
		cInput.SetAxis("MenuHorizontal", "MenuLeft", "MenuRight", 1000.0f, 1000.0f);
		cInput.SetAxis("Vertical", "Backward", "Forward", 1000.0f, 1000.0f);
		cInput.SetAxis("MenuVertical", "MenuDown", "MenuUp", 1000.0f, 1000.0f);
		cInput.SetAxis("Joy X", "TurnLeft", "TurnRight", 1000.0f, 1000.0f);
	}
	
	/// <summary>
	/// Called through Invoke by name from Start, so renaming the method breaks that call without a
	/// compile error.
	/// </summary>
	void initGui(){
		// The splash playlist plays only on a fresh start, not when resuming into a level.
		if(enableMusic && !continuation){
			splashMusic.PlayPlaylist();	
		}
		
		// The GUI manager is created here, so gui is null until this runs, and all three handlers
		// below depend on it.
		gui = GameObject.Find("Main Camera").AddComponent<TinyKeepGUIManager>();

		gui.startNewGameSignal.add(startNewGameHandler);
		gui.returnToGameSignal.add(returnToGameHandler);
		gui.exitToMainMenuSignal.add(exitToMainMenuHandler);
		
		// The chase camera is switched on only after the GUI manager is attached.
		GameObject.Find ("Chase Camera").camera.enabled = true;
	}
	
	/// <summary>
	/// args[0] must be the Level to load. A new GameEngine is added to this object; its loaded
	/// signal is taken once and its pause signal on every pause.
	/// </summary>
	void startNewGameHandler(params object[] args){
		inPlay = true;
		
		Screen.showCursor = false;
		Debug.Log("showcursorfalse");
		
		Level level = (Level)args[0];
	
		gameEngine = gameObject.AddComponent<GameEngine>();
		gameEngine.gameLoadedSignal.addOnce(gameLoadedHandler);
		gameEngine.pauseGameSignal.add(pauseGameHandler);
		
		gameEngine.loadGame(level);
		
		// Fades the splash_music channel toward 0 while the level loads; gameLoadedHandler then
		// kills the player.
		SoundPlayer.AutomateVolume(0, 3, "splash_music");
	}
	
	/// <summary>
	/// args[0] is the loaded Level and is handed to the GUI. The intro starts through CR with 4 as
	/// its second argument.
	/// </summary>
	void gameLoadedHandler(params object[] args){
		splashMusic.kill();
		
		Level level = (Level)args[0];
		gui.loadGameGUI(level);
	
		CR.getInstance().startCoroutine(gameEngine.playIntro, 4);
		
		if(enableMusic){
		}
	}
	
	/// <summary>
	/// args[0] is the new paused state. Pausing ducks the master volume and closes the lowpass;
	/// unpausing restores both and clears Shake.isMatrix.
	/// </summary>
	void pauseGameHandler(params object[] args){
		paused = (bool)args[0];
	
		gui.togglePause(paused);
		
		if(paused){
			SoundPlayer.PlayGUISound("NewGame/GUI/gui_pause_stereo", 1, 1, "gui2", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0);
			SoundPlayer.AutomateVolume(Volumes.DUCK_MASTER, 0.2f);
			SoundPlayer.AutomateLowpass(0.02f, 0.2f);
			SoundPlayer.AutomateLowpass(0, 0.1f, "ambience_bed");
		}else{
			Shake.isMatrix = false;
			SoundPlayer.PlayGUISound("NewGame/GUI/gui_unpause_stereo", 1, 1, "gui2", 0, 0, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0);		
			SoundPlayer.AutomateVolume(Volumes.MASTER, 0.2f);
			SoundPlayer.AutomateLowpass(1, 0.2f);
			SoundPlayer.AutomateLowpass(1, 0.1f, "ambience_bed");
		}
	}
	
	void returnToGameHandler(params object[] args){
		// The unpause goes ahead only if the game GUI allows pausing at this moment.
		if(gui.game.allowPause()){
			gameEngine.unpause();
		}
	}
	
	/// <summary>
	/// Disables pausing first so no pause can begin during teardown, and resets Time.timeScale to
	/// maxTimeScale (1 on mobile) before destroyGame runs through CR.
	/// </summary>
	void exitToMainMenuHandler(params object[] args){
		gameEngine.disablePause();
		
		Time.timeScale = _TimeManager.maxTimeScale;
		
		CR.getInstance().startCoroutine(destroyGame, 2);
	}
	
	/// <summary>
	/// Reloading scene 0 runs Start again; the static fields above keep their values across it.
	/// </summary>
	IEnumerator destroyGame(){
		gameEngine.destroy();
		gameEngine = null;
		
		gui.reset();
		Application.LoadLevel(0);
		
		yield return null;
	}
}
