using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Components are written as 0–255 and divided by 255 because Color takes 0–1. Alpha defaults to 1.
/// </summary>
public class Colours {
	// Unity's build-in too few colours, and the existing ones don't cover 
	// the full palette needed by the game, so here we'll define them.
	
	// http://en.wikipedia.org/wiki/Web_colors
	public static List<Color> HAIR = new List<Color>() {
		new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f), // white
		new Color(232.0f / 255.0f, 232.0f / 255.0f, 232.0f / 255.0f), // white smoke
		new Color(209.0f / 255.0f, 209.0f / 255.0f, 209.0f / 255.0f), // ash grey
		new Color(186.0f / 255.0f, 186.0f / 255.0f, 186.0f / 255.0f), // silver
		new Color(163.0f / 255.0f, 163.0f / 255.0f, 163.0f / 255.0f), // grey
		new Color(140.0f / 255.0f, 140.0f / 255.0f, 140.0f / 255.0f), // medium grey
		new Color(155.0f / 255.0f, 255.0f / 255.0f, 189.0f / 255.0f), // bud 
		new Color(255.0f / 255.0f, 247.0f / 255.0f, 205.0f / 255.0f), // ivory 
		new Color(255.0f / 255.0f, 130.0f / 255.0f, 130.0f / 255.0f), // ruddy
	};
	
	/// <summary>
	/// The greys step down by 29: 255, 226, 197, 168, 139. HAIR's greys step by 23, from 255 to
	/// 140.
	/// </summary>
	public static List<Color> SKINS = new List<Color>() {
		new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f), // white
		new Color(226.0f / 255.0f, 226.0f / 255.0f, 226.0f / 255.0f), // ash grey
		new Color(197.0f / 255.0f, 197.0f / 255.0f, 197.0f / 255.0f), // silver
		new Color(168.0f / 255.0f, 168.0f / 255.0f, 168.0f / 255.0f), // grey
		new Color(139.0f / 255.0f, 139.0f / 255.0f, 139.0f / 255.0f), // medium grey
	};
	
	/// <summary>
	/// Ruddy also appears in HAIR, and mango has the same value as DARK_BELT_LIGHT. Changing one of
	/// these does not change the other.
	/// </summary>
	public static List<Color> CLOTHES = new List<Color>() {
		new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f), // white
		new Color(255.0f / 255.0f, 180.0f / 255.0f, 180.0f / 255.0f), // light pink
		new Color(167.0f / 255.0f, 186.0f / 255.0f, 255.0f / 255.0f), // baby blue
		new Color(154.0f / 255.0f, 145.0f / 255.0f,  97.0f / 255.0f), // khaki
		new Color(122.0f / 255.0f, 180.0f / 255.0f, 127.0f / 255.0f), // pastel green
		new Color(114.0f / 255.0f, 114.0f / 255.0f, 114.0f / 255.0f), // light charcoal
		new Color( 50.0f / 255.0f,  50.0f / 255.0f,  50.0f / 255.0f), // charcoal
		new Color(255.0f / 255.0f, 163.0f / 255.0f, 105.0f / 255.0f), // mango
		new Color(255.0f / 255.0f, 130.0f / 255.0f, 130.0f / 255.0f), // ruddy
	};
	
	public static List<Color> BLANKETS = new List<Color>() {
		new Color(255.0f / 255.0f, 192.0f / 255.0f, 155.0f / 255.0f), // melon
		new Color(245.0f / 255.0f, 255.0f / 255.0f, 235.0f / 255.0f), // mintcream
	};
	
	// Misc.s
	public static Color BURNT = new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f);
	/// <summary>
	/// Dead and exploded demons use darker greys than BURNT at 100: 50 and 30.
	/// </summary>
	public static Color DEMON_DEAD = new Color(50.0f / 255.0f, 50.0f / 255.0f, 50.0f / 255.0f);
	public static Color DEMON_EXPLODED = new Color(30.0f / 255.0f, 30.0f / 255.0f, 30.0f / 255.0f);
	public static Color FIRE_BLADE = new Color(255.0f / 255.0f, 98.0f / 255.0f, 0.0f / 255.0f);
	public static Color WILDFIRE = new Color(027.0f / 255.0f, 167.0f / 255.0f, 000.0f / 255.0f);
	public static Color DARK_BELT_LIGHT = new Color(255.0f / 255.0f, 163.0f / 255.0f, 105.0f / 255.0f);
	public static Color GREEN_SECURITY_LIGHT = new Color(109.0f / 255.0f, 167.0f / 255.0f, 98.0f / 255.0f);
}
