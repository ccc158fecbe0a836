using UnityEngine;

public class Directions {
	// note the unintuitive sign in the x and y components 
	// results from the world-to-screen coords transformation
	public static Vector2 NORTH = new Vector2(0, -1); 
	/// <summary>
	/// Opposite directions are exact negations, so a direction can be reversed by negating it.
	/// </summary>
	public static Vector2 SOUTH = new Vector2(0, 1);
	public static Vector2 EAST = new Vector2(1, 0);
	public static Vector2 WEST = new Vector2(-1, 0);
}
