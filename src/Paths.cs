/*
 * Resource folder paths under the game's asset root, written as const strings with trailing
 * slashes so file names can be appended directly. The save file location is computed once at
 * runtime.
 */
using UnityEngine;

public class Paths {
	public const string SWF_RESOURCE_PATH = "_TinyKeep/Flash/Bin/TinyKeepUI.swf";

	public const string PREFABS_RESOURCE_PATH = "_TinyKeep/Prefabs/";
	public const string TEXT_RESOURCE_PATH = "_TinyKeep/Text/";

	public const string ETC_RESOURCE_PATH = "_TinyKeep/Prefabs/Etc/";
	public const string DIORAMAS_RESOURCE_PATH = "_TinyKeep/Prefabs/Dioramas/";
	public const string MOBS_RESOURCE_PATH = "_TinyKeep/Prefabs/Mobs/";
	public const string ENVIRONMENTS_RESOURCE_PATH = "_TinyKeep/Prefabs/Environments/";
	public const string ITEMS_RESOURCE_PATH = "_TinyKeep/Prefabs/Items/";
	public const string PARTICLES_RESOURCE_PATH = "_TinyKeep/Prefabs/Particles/";
	public const string TRIGGER_SOUND_PATH = "_TinyKeep/Prefabs/TriggerSounds/";
	/// <summary>
	/// Unlike the other paths, this one is relative and has no asset-root prefix.
	/// </summary>
	public const string GUI_SOUND_PATH = "GUI/";

	/// <summary>
	/// Static rather than const, because Application.persistentDataPath is only known at runtime.
	/// It is evaluated when the class is first initialised.
	/// </summary>
	public static string CONTINUE = Application.persistentDataPath + "/continue.dat";
}
