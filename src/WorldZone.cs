using System.Collections.Generic;

/// <summary>
/// A group of rooms behind one coloured key. While locked, pathfinding treats its cells as closed.
/// </summary>
public class WorldZone {

	/// <summary>
	/// The first three are also the gem colours; the names build key prefab and map asset names.
	/// </summary>
	public static string[] ZONE_NAMES = new string[] { "blue", "green", "magenta", "yellow" };
	public const string CORE_ZONE_NAME = "core";

	public string zoneName;
	public Dictionary<WorldRoom, WorldRoom> rooms = new Dictionary<WorldRoom, WorldRoom>();
	public List<WorldRoom> listRooms = new List<WorldRoom>();

	private bool locked;

	public void lockZone() {
		locked = true;
	}

	public void unlockZone() {
		locked = false;
	}

	public bool isLocked() {
		return locked;
	}
}
