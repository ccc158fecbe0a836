/*
 * Rotation angles in degrees, each a multiple of 90, for divider, divider hub, corner and wall
 * pieces, keyed by compass side or corner. Going clockwise from top left, the hub and corner
 * angles each rise by 90 per corner.
 */
using UnityEngine;

public class Angles {
	
	public const float NORTH_DIVIDER_ANGLE = 0.0f;
	public const float SOUTH_DIVIDER_ANGLE = 180.0f;
	public const float EAST_DIVIDER_ANGLE = 90.0f;
	public const float WEST_DIVIDER_ANGLE = 270.0f;

	public const float TOP_LEFT_DIVIDER_HUB_ANGLE = 270.0f;
	public const float TOP_RIGHT_DIVIDER_HUB_ANGLE = 0.0f;
	public const float BOTTOM_LEFT_DIVIDER_HUB_ANGLE = 180.0f;
	public const float BOTTOM_RIGHT_DIVIDER_HUB_ANGLE = 90.0f;
	
	public const float TOP_LEFT_CORNER_ANGLE = 90.0f;
	public const float TOP_RIGHT_CORNER_ANGLE = 180.0f;
	public const float BOTTOM_LEFT_CORNER_ANGLE = 0.0f;
	public const float BOTTOM_RIGHT_CORNER_ANGLE = 270.0f;

	public const float TOP_LEFT_CORNER_2_ANGLE = 180.0f;
	public const float TOP_RIGHT_CORNER_2_ANGLE = 90.0f;
	public const float BOTTOM_LEFT_CORNER_2_ANGLE = 270.0f;
	public const float BOTTOM_RIGHT_CORNER_2_ANGLE = 0.0f;
	
	/// <summary>
	/// Each wall angle is its side's divider angle plus 180, wrapped to 360: north 0 becomes 180,
	/// east 90 becomes 270.
	/// </summary>
	public const float NORTH_WALL_ANGLE = 180.0f;
	public const float SOUTH_WALL_ANGLE = 0.0f;
	public const float EAST_WALL_ANGLE = 270.0f;
	public const float WEST_WALL_ANGLE = 90.0f;
}
