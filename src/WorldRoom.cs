using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A room of the world. bounds and center are whole map numbers; gaps map world positions to the
/// radius that props keep clear of.
/// </summary>
public class WorldRoom {

	public Rect bounds;
	public Vector2 center;
	public bool centerCell;
	public List<WorldCell> cells = new List<WorldCell>();
	public List<WorldCell> doorways = new List<WorldCell>();
	public WorldZone zone;
	public WorldZone key;
	public Dictionary<Vector3, float> gaps = new Dictionary<Vector3, float>();
	public List<Spawner> spawners = new List<Spawner>();
	public RenderRoom renderRoom;

	public WorldRoom(Rect bounds, bool centerCell) {
		this.bounds = bounds;
		this.centerCell = centerCell;
		center = new Vector2(bounds.x + Mathf.FloorToInt(bounds.width * 0.5f), bounds.y + Mathf.FloorToInt(bounds.height * 0.5f));
	}

	/// <summary>
	/// A random tile centre inside the walls, in world space (x, 0, -y), that is clear of every gap;
	/// Vector3.zero when none is found within tries.
	/// </summary>
	public Vector3 getNextPosition(int tries = 100) {
		for(int i=0; i<tries; i++) {
			float x = bounds.x + 1 + Mathf.FloorToInt(ParkMiller.n() * (bounds.width - 2)) + 0.5f;
			float y = bounds.y + 1 + Mathf.FloorToInt(ParkMiller.n() * (bounds.height - 2)) + 0.5f;
			Vector3 position = new Vector3(x, 0, -y);
			if(!tooClose(position)) {
				return position;
			}
		}
		return Vector3.zero;
	}

	public bool tooClose(Vector3 worldPos) {
		foreach(KeyValuePair<Vector3, float> gap in gaps) {
			Vector2 offset = new Vector2(worldPos.x - gap.Key.x, worldPos.z - gap.Key.z);
			if(offset.magnitude < gap.Value) {
				return true;
			}
		}
		return false;
	}
}
