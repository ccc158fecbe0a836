/*
 * Names of game objects, kept as string constants. MAIN and SINGLETONS are scene-wide, and the
 * rest belong to particular scenes.
 */
using UnityEngine;

public class GameObjects {
	
	public const string MAIN = "+Main";
	public const string SINGLETONS = "_Singletons";
	
	// scene specific
	
	public const string GAME_WORLD = "Game World";
	public const string DYNAMIC = "Dynamic Dungeon Container";
	public const string STATIC = "Static Dungeon Container";
	public const string FLOOR_COLLIDER = "Floor Collider";
	public const string SPLASH_MUSIC_PLAYER = "Splash Music Player";
	
	/// <summary>
	/// The GUI camera constant holds the name "Main Camera", so anything found through it must
	/// carry that exact name.
	/// </summary>
	public const string GUI_CAMERA = "Main Camera";
	public const string CHASE_CAMERA = "Chase Camera";
	public const string MOB_LIGHT = "Mob Light";
	
	public const string DIORAMA = "diorama";
	public const string PLAYER_CUSTOMIZE = "player_customize";
	public const string AVATAR = "avatar";
	
	public const string INTRO_LETTER = "Intro Letter";
}
