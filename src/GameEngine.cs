/*
 * Drives one level from loading to teardown: loadGame spawns the avatar and hands the level to a
 * GameLoader, whose completion comes back in gameLoadingCompleteHandler and is passed on as
 * gameLoadedSignal with the level. playIntro then sets lighting and audio and plays the intro
 * cutscene. When the cutscene finishes, cutsceneFinishedHandler hands playGame and playLevelMusic
 * to CR, and playGame places the avatar and camera and adds a new GameInput. GameInput's signals
 * return to the map, guide, pause and camera-pitch handlers here, and pausing runs through
 * freezeGame and unfreezeGame, which share the mob list of the GameState on "Game World".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameEngine : MonoBehaviour
{	
	public Signal gameLoadedSignal = new Signal();
	public Signal pauseGameSignal = new Signal();

	public GameObject avatar;
	public bool intro = true;
	public bool dead = false;
	public bool frozen = false;
	public Level level;
	private bool allowPause = true;
	public bool maggieDead = false;
	public bool finalCredits = false;
	
	private GameLoader gameLoader;
	private GameObject gameWorld;
	private WorldModel world;
	private GameObject chaseCamera;
	private SmoothFollow chaseCameraFollow;
	public GameInput gameInput;
	private bool gamePaused = false;
	private TinyKeepGUIManager gui;	
	private MovieClipOverlayCameraBehaviour overlay;
	private GameState gameState;
	
	// stats
	private bool recordTime = false;
	private Appearance avatarAppearance;
	/// <summary>
	/// startTime and endTime are readings of avatarAppearance.timePlayed, so timeTaken covers only
	/// this level, from playGame to die or credits.
	/// </summary>
	private double startTime = 0.0f;
	private double endTime = 0.0f;
	private double timeTaken = 0.0f;
	
	/// <summary>
	/// Must run before playIntro and Update, which read the level stored here; the GUI manager
	/// found here is used later by die, credits and the handlers.
	/// </summary>
	public void loadGame(Level level)
	{		
		this.level = level;
		level.playAmbience();
		SoundPlayer.AutomateVolume(0.35f, 8.0f, "ambience_bed");
		gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();

		string verboseSex = "";
		// Female appearances fetch the prefab path with a _female suffix; otherwise the plain
		// avatar prefab is fetched.
		if (level.appearance.female) verboseSex = "_female";
		avatar = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Mobs/avatar" + verboseSex);
		avatar.name = "avatar";
		
		level.avatar = avatar;
		Appearance appearance = level.appearance;
		avatar.GetComponent<Avatar>().setAppearance(appearance);
		avatarAppearance = appearance;
		Debug.Log("Player name: " + appearance.playerName);
		Debug.Log("Player apperance: " + appearance.head + appearance.headColour + appearance.skinColour + appearance.jacketColour + appearance.trouserColour);
		gameWorld = GameObject.Find("Game World");
		avatar.transform.parent = gameWorld.transform;
		if (_TinyKeepMain.isMobile()) avatar.transform.Find("spawner").gameObject.GetComponent<SphereCollider>().radius = 7.0f;
		avatar.transform.position = new Vector3(0.0f, 100.0f, 0.0f); // temporarily hide the player - doesn't work without this

		// The completion handler is attached before startLoading is called.
		gameLoader = new GameLoader();
		gameLoader.gameLoadingCompleteSignal.addOnce(gameLoadingCompleteHandler);
		gameLoader.startLoading(level);
	}
	
	/// <summary>
	/// Expects gameLoadingCompleteHandler to have run, since it hands chaseCamera to the level; the
	/// cutscene it starts leads to cutsceneFinishedHandler when it finishes.
	/// </summary>
	public IEnumerator playIntro()
	{
		Light mobLight = GameObject.Find("Mob Light").GetComponent<Light>();
		mobLight.intensity = level.environment.mobLightIntensity;

		if (level.cave)
		{
			AudioReverbZone reverb = avatar.GetComponent<AudioReverbZone>();
			reverb.decayTime = 1f;
			reverb.reverb = 1250;
		}
		// A roll from Random.Range over 0 to 1 against level.darkness picks the dark setup: a
		// darkness of 0.25 triggers it on roughly one run in four, and 1 always does. The dark
		// setup lowers ambient light, sets the mob light to 0, disables music, lengthens reverb
		// decay and lights the avatar's belt.
		if (Random.Range(0.0f, 1.0f) <= level.darkness)
		{
			RenderSettings.ambientLight = WorldEnvironment.AMBIENT[2];
			mobLight.intensity = 0;

			GameObject.Find("+Main").GetComponent<_TinyKeepMain>().enableMusic = false;

			AudioReverbZone reverb = avatar.GetComponent<AudioReverbZone>();
			reverb.decayTime = 5f;
			reverb.reverb = 500;

			Light beltLight = avatar.GetComponent<MobAnimationController>().root.transform.Find("belt_light").gameObject.GetComponentInChildren<Light>();
			beltLight.intensity = 2f;
			beltLight.color = Colours.DARK_BELT_LIGHT;
			
		}
		
		level.playAmbienceContainers();
		
		level.ambiencePlayer.GetComponent<OscillateVolume>().enabled = true;
		mobLight.light.enabled = false;
		level.chaseCamera = chaseCamera;
		level.prepIntroCutscene();
		level.introCutscene.cutsceneFinished.addOnce(cutsceneFinishedHandler);
		level.introCutscene.play();
		
		// The skip prompt uses the cutscene's own text; Update performs the actual skip.
		if (level.introCutscene != null && level.introCutscene.allowSkip) gui.game.hud.toggleClosePrompt(true, 5f, level.introCutscene.skipText);
		
		yield return null;
	}
	
	/// <summary>
	/// pauseGameHandler toggles, so it is only called while paused; its own guards can still leave
	/// the game paused.
	/// </summary>
	public void unpause()
	{
		if (gamePaused)
		{
			pauseGameHandler();
		}
	}
	
	public void disablePause()
	{
		allowPause = false;
	}
	
	/// <summary>
	/// Elapsed play time reaches the GUI only when complete is true, otherwise 0 is passed. slow
	/// drops Time.timeScale to 0.3 and pitch bends audio pitch down, while volume is always
	/// automated to 0. Setting dead makes pauseGameHandler ignore pause presses from then on.
	/// </summary>
	public void die(bool slow=true, bool complete=false, bool pitch=true, bool dead=false)
	{
		recordTime = false;
		endTime = avatarAppearance.timePlayed;
		timeTaken = endTime - startTime;
		this.gui.die(slow, complete ? timeTaken : 0, dead);
		this.dead = true;
		if (slow) Time.timeScale = 0.3f;
		if (complete) level.completedLevel();
		SoundPlayer.AutomateVolume(0.0f, 7.0f);
		if (pitch) SoundPlayer.AutomatePitch(0.3f, 0.0f);
	}
	
	public void credits()
	{		
		if (!maggieDead && !finalCredits) _Steam.setSimpleAchievement("ACH_FREEDOM");
		dead = true;
		recordTime = false;
		endTime = avatarAppearance.timePlayed;
		timeTaken = endTime - startTime;
		gui.game.hud.timeTaken = timeTaken;
		gui.credits(maggieDead, finalCredits);
	}
	
	/// <summary>
	/// Tears the level down in this order: avatar, rendered world, camera target, input, the CR and
	/// Prefabs singletons, and this component, before unloading unused assets and forcing a
	/// collection.
	/// </summary>
	public void destroy()
	{
		avatar.rigidbody.useGravity = false;
		avatar.transform.parent = null;
		Destroy(avatar);
		avatar = null;
		
		WorldRenderer renderer = gameWorld.GetComponent<WorldRenderer>();
		renderer.clear();
		
		chaseCamera.camera.enabled = false;
		chaseCameraFollow.target = null;
		
		// deactivate clears the map, guide and pause listeners that playGame attached, before the
		// component is destroyed.
		gameInput.deactivate();
		Destroy(gameInput);
		gameInput = null;
		
		CR.destroy();
		Prefabs.destroy();
		
		Destroy(this);
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// Stops the avatar and every activated mob by flagging them frozen, zeroing both movement
	/// speeds and forcing the idle animation; gameInput.paused makes GameInput skip input polling.
	/// </summary>
	public void freezeGame()
	{
		this.frozen = true;
		
		gameInput.paused = true;
		
		avatar.GetComponent<Mob>().frozen = true;
		avatar.GetComponent<MobMovementController>().verticalSpeed = 0;
		avatar.GetComponent<MobMovementController>().horizontalSpeed = 0;
		avatar.GetComponent<MobAnimationController>().idle();
		
		foreach (GameObject mob in gameState.allActivatedMobs)
		{
			mob.GetComponent<Mob>().frozen = true;
			mob.GetComponent<MobMovementController>().verticalSpeed = 0;
			mob.GetComponent<MobMovementController>().horizontalSpeed = 0;
			mob.GetComponent<MobAnimationController>().idle();
		}
	}
	
	/// <summary>
	/// Only the frozen flags are cleared; the avatar is included because playGame added it to
	/// allActivatedMobs. defrosted makes GameState.activateMob unfreeze mobs activated afterwards.
	/// </summary>
	public void unfreezeGame()
	{
		this.frozen = false;
		gameState.defrosted = true;
		
		gameInput.paused = false;
		
		foreach (GameObject mob in gameState.allActivatedMobs)
		{
			mob.GetComponent<Mob>().frozen = false;
		}
	}
	
	private void Start()
	{
		gameState = GameObject.Find("Game World").GetComponent<GameState>();
	}
	
	/// <summary>
	/// cutsceneFinishedHandler nulls introCutscene, which ends these skip checks.
	/// </summary>
	void Update()
	{
		if (level.introCutscene != null && level.introCutscene.allowSkip && cInput.GetKeyDown("SkipOrClose"))
			level.introCutscene.skip();
	}
	
	/// <summary>
	/// args[0] is the WorldModel that GameLoader dispatches once rendering finishes.
	/// </summary>
	private void gameLoadingCompleteHandler(params object[] args)
	{
		chaseCamera = GameObject.Find("Chase Camera");
		// The chase camera is lifted 999999 units up until playGame moves it behind the avatar.
		chaseCamera.transform.position += Vector3.up * 999999f;
		
		gameLoader = null;
		world = (WorldModel) args[0];
		level.world = world;
		
		level.preloadAudioClips();
		level.preloadLevelMusic();
		
		gameLoadedSignal.dispatch(level);
	}
	
	private IEnumerator playGame()
	{
		intro = false;
		overlay = gui.gameObject.GetComponent<MovieClipOverlayCameraBehaviour>();
		overlay.enableKeyboard = false;
		RenderSettings.fog = false;
		RenderSettings.fogStartDistance = 10.0f;
		RenderSettings.fogEndDistance = 12.0f;
		GameObject.Find("Mob Light").light.enabled = true;
		
		avatar.GetComponent<Avatar>().activated = true;
		avatar.GetComponent<Mob>().activated = true;
		avatar.rigidbody.useGravity = true;
		gameWorld.GetComponent<GameState>().activateMob(avatar);
		// The avatar spawns near one edge of the entrance room, with grid rows mapped to negative
		// world z: bounds.y 10 and height 6 give z = -(10 + 6 - 2.5) = -13.5, and x sits 0.5 past
		// the room centre.
		avatar.transform.position = new Vector3(world.entrance.center.x + 0.5f, 0.1f, (world.entrance.bounds.y + world.entrance.bounds.height - 2.5f) * -1.0f);
		
		chaseCamera.camera.enabled = true;
			
		// Seeding SmoothFollow's effective position and rotation from the look target starts the
		// follow at the target rather than at the camera's old spot.
		chaseCamera.transform.position = new Vector3(avatar.transform.position.x, 10.0f, avatar.transform.position.z - 10.0f);
		chaseCameraFollow = chaseCamera.GetComponent<SmoothFollow>();
		chaseCameraFollow.target = avatar.transform.Find("look");
		chaseCameraFollow.effectivePosition = chaseCameraFollow.target.position;
		chaseCameraFollow.effectiveRotation = chaseCameraFollow.target.rotation;
		
		gameInput = gameObject.AddComponent<GameInput>();
		gameInput.avatar = avatar;
		gameInput.toggleMapSignal.add(toggleMapHandler);
		gameInput.pauseGameSignal.add(pauseGameHandler);
		gameInput.cameraPitchSignal.add(cameraPitchHandler);
		gameInput.toggleGuideSignal.add(toggleGuideHandler);
		
		gui.game.hud.showHP();
		gui.game.hud.showCoins();
		gui.game.hud.showBuffs();
		gui.game.hud.showCompass(avatar);
        gui.game.hud.showTimer(avatar);
		if (_TinyKeepMain.isMobile()) gui.game.hud.showTouchButtons();
		
		// Invoke runs unfreezeGame after two seconds of scaled time; Time.timeScale is raised to
		// the maximum just below.
		Invoke("unfreezeGame", 2.0f);
		
		Time.timeScale = _TimeManager.maxTimeScale;
		_TinyKeepMain.continuation = false;
		_TinyKeepMain.continuationLevel = null;
		_TinyKeepMain.continuationAppearance = null;
		if (!level.cameraBumper) avatar.transform.Find("bumper").gameObject.GetComponent<CameraBumper>().isEnabled = false;

		level.startPlaying();

		// startTime is read once recordTime is on, so FixedUpdate accumulates timePlayed from this
		// reading.
		recordTime = true;
		startTime = avatarAppearance.timePlayed;

		GameObject.Find("+Main").GetComponent<_DemoManager>().resetOnIdle = true;
		yield return null;
	}

	private void FixedUpdate()
	{
		if (recordTime && _TimeManager.getNormalizedTimescale() != 0)
		{
			// In FixedUpdate, Time.deltaTime is the fixed step, and dividing by Time.timeScale
			// counts real time: at 0.3, steps come 0.3 times as often, each adding 0.02 / 0.3 with
			// a 0.02 step, so one real second still adds about one.
			avatarAppearance.timePlayed += Time.deltaTime / Time.timeScale;
		}
	}

	private void cameraPitchHandler(params object[] args)
	{
		float rotation = (float) args[0];
		chaseCameraFollow.height -= rotation;
		// The follow height is clamped to 2..5: at height 4.5, a rotation of -1 gives 5.5, which
		// is held at 5.
		chaseCameraFollow.height = Mathf.Max(chaseCameraFollow.height, 2.0f);
		chaseCameraFollow.height = Mathf.Min(chaseCameraFollow.height, 5.0f);
	}
	
	private void toggleMapHandler(params object[] args)
	{
		gui.game.toggleAutoMap((bool) args[0]);
	}
	
	private void toggleGuideHandler(params object[] args)
	{
		gui.game.toggleGuide((bool) args[0]);
	}
	
	/// <summary>
	/// Ignored after disablePause, after death, while a letter is shown, or when the game GUI
	/// refuses. Pausing freezes everything, stops iTween on the camera container and sets
	/// Time.timeScale to 0; resuming unfreezes and restores the maximum scale.
	/// </summary>
	private void pauseGameHandler(params object[] args)
	{
		if (allowPause && !dead && !gui.game.showingLetter && gui.game.allowPause())
		{
			gamePaused = !gamePaused;
			
			if (gamePaused)
			{
				overlay.enableMouse = true;
				overlay.enableMouseOver = true;
				freezeGame();
				iTween.Stop(GameObject.Find("Chase Camera Container"));
				Time.timeScale = 0.0f;
			}
			else
			{
				unfreezeGame();
				Time.timeScale = _TimeManager.maxTimeScale;
			}
			
			pauseGameSignal.dispatch(gamePaused);
		}
	}

	/// <summary>
	/// Hides the skip prompt, blacks the screen out for 2.5 and hands playGame and playLevelMusic
	/// to CR with 2.0 and 3.5.
	/// </summary>
	private void cutsceneFinishedHandler(params object[] args)
	{
		gui.game.hud.toggleClosePrompt(false, 0);
		level.introCutscene = null;
		gui.game.temporaryBlackout(2.5f);
		CR.getInstance().startCoroutine(playGame, 2.0f);
		CR.getInstance().startCoroutine(playLevelMusic, 3.5f);
	}
	
	private IEnumerator playLevelMusic()
	{
		// The dark setup in playIntro turns enableMusic off, so such runs get no level music.
		if (GameObject.Find("+Main").GetComponent<_TinyKeepMain>().enableMusic && level.levelMusicPlayer != null)
		{
			level.levelMusicPlayer.PlayPlaylist();
		}
		
		yield return null;
	}
}
