// Scene 0 as the host builds it: the objects the game finds by name at launch and when a game starts.
using System.Collections.Generic;
using UnityEngine;

public static class Scene0 {
	/// <summary>
	/// Each name becomes its own SoundGroup component on "_Sound Player". OscillateVolume looks up
	/// its group there by groupName.
	/// </summary>
	static readonly string[] soundGroups = {
		"default", "music", "2d", "gui", "gui2", "furniture", "ambience", "ambience_bed", "splash_music", "level_music",
		"hell_music", "boss_music", "hell_boss_music", "maggie_boss_music", "door_music", "intro_cutscene", "voiceovers",
		"access_voice", "bats", "beacon", "beacon_lock", "bell", "camera", "chest_collect", "crash", "demon_voices",
		"door_last", "dragon", "dragonball", "earthquake", "explosion", "fire_trap", "heavy_impact", "maggie_voice",
		"maggie_voice_2", "maggie_voice_3", "maggie_voice_bones", "magic_door", "matrix", "orc_voices", "paper", "potion",
		"shrine", "shrine_error", "skeleton_mage_spells", "skull", "skull_boom", "skull_stereo", "spike_trap_down",
		"stone_door_locked", "stone_drop", "teleport_cutscene", "wall_trap_break", "zone_door_locked"
	};

	// Music player name, then the sound group its tracks play in (the group the code fades).
	static readonly string[] musicPlayers = {
		"Splash", "splash_music", "Prison", "level_music", "Prison 2", "level_music", "Prison Plus", "level_music",
		"Jungle", "level_music", "Desolation", "level_music", "Test", "level_music", "Hell", "hell_music",
		"Hell Boss", "hell_boss_music", "Prison Boss", "boss_music", "Prison Boss Drums", "boss_music",
		"Skeleton", "boss_music", "Maggie Boss", "maggie_boss_music", "Murderous Credits", "music", "Orc Dance", "music"
	};

	/// <summary>
	/// Each name gets an "X Ambience Player" object with an AmbiencePlayer and a disabled
	/// OscillateVolume.
	/// </summary>
	static readonly string[] ambiencePlayers = { "Prison", "Jungle", "Desolation", "Hell", "Cave" };

	/// <summary>
	/// Every object is made inactive and set up first, then all are activated, so Awake sees the
	/// fields set as the scene file would have them.
	/// </summary>
	public static void Build() {
		// Collects every object made below, so that all of them can be activated together once
		// setup is complete.
		List<GameObject> made = new List<GameObject>();

		GameObject chaseContainer = make(made, "Chase Camera Container");
		GameObject chase = make(made, "Chase Camera");
		// The camera hangs under a container because Shake finds "Chase Camera Container" by name
		// and shakes that object, which leaves SmoothFollow's own moves on the camera alone.
		chase.transform.parent = chaseContainer.transform;
		chase.AddComponent<Camera>().enabled = false;
		chase.AddComponent<AudioListener>();
		chase.AddComponent<CC_BrightnessContrastGamma>();
		chase.AddComponent<SmoothFollow>();
		chase.AddComponent<FastBloom>();
		chase.AddComponent<CC_PhotoFilter>();
		chase.AddComponent<SSAOEffect>().enabled = false;
		chase.AddComponent<CC_Sharpen>().enabled = false;
		chase.AddComponent<CC_RadialBlur>().enabled = false;

		GameObject sound = make(made, "_Sound Player");
		foreach (string group in soundGroups) {
			sound.AddComponent<SoundGroup>().groupName = group;
		}
		// The SoundPlayer is pointed at the chase camera, which is the object that holds the
		// AudioListener.
		sound.AddComponent<SoundPlayer>().audioListenerGameObject = chase;

		// The array is read in pairs. For example, at i = 0 it makes "Splash Music Player" with
		// groupName "splash_music".
		for (int i = 0; i < musicPlayers.Length; i += 2) {
			make(made, musicPlayers[i] + " Music Player").AddComponent<MusicPlayer>().groupName = musicPlayers[i + 1];
		}
		foreach (string ambience in ambiencePlayers) {
			GameObject player = make(made, ambience + " Ambience Player");
			player.AddComponent<AmbiencePlayer>();
			player.AddComponent<OscillateVolume>().enabled = false;
		}

		// The MovieClipOverlayCameraBehaviour here supplies the stage that Player.Find searches.
		GameObject gui = make(made, "Main Camera");
		gui.AddComponent<Camera>();
		gui.AddComponent<MovieClipOverlayCameraBehaviour>();

		GameObject world = make(made, "Game World");
		world.AddComponent<GameState>();
		world.AddComponent<WorldRenderer>();
		make(made, "Dynamic Dungeon Container");
		make(made, "Static Dungeon Container");
		make(made, "Mob Light").AddComponent<Light>().enabled = false;
		make(made, "Floor Collider").AddComponent<BoxCollider>();
		make(made, "Ceiling Collider").AddComponent<BoxCollider>();

		// "+Main" is made last, so it comes last in the list and is activated after every other
		// object here.
		GameObject main = make(made, "+Main");
		main.AddComponent<_TinyKeepMain>();
		main.AddComponent<_DemoManager>();

		// Objects are activated in the order they were made, and activating each one runs the
		// Awake of its components.
		foreach (GameObject o in made) {
			o.SetActive(true);
		}
	}

	static GameObject make(List<GameObject> made, string name) {
		GameObject o = new GameObject(name);
		// The object is deactivated before any component is added, so no Awake runs until Build
		// activates it.
		o.SetActive(false);
		made.Add(o);
		return o;
	}
}
