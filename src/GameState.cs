/*
 * Holds the run's shared mob bookkeeping: which mobs are active, indexed both by group name and by
 * object name, plus kill counts, waypoints and spawn limits. GameEngine activates the avatar
 * through activateMob and walks allActivatedMobs when freezing or unfreezing. defrosted, set by
 * unfreezeGame, decides whether newly activated mobs start unfrozen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameState : MonoBehaviour
{
	public bool alwaysSpawnMaximum;
	public int maxConcurrentMobs;
	public int maxTotalRoomMobs;
	public int numMobs;
	public int numCorpses;
	public int levelIncrement;
	public bool defrosted;
	public GameEngine gameEngine;
	
	public int addedBosses;
	public int bossesToKill;
	public int mobsKilled;
	public int maxCorpses = int.MaxValue;
	public int maxPerSpawn = 3;
	public string spawnType = "humans";

	public Dictionary<string, HashSet<GameObject>> activatedMobs = new Dictionary<string, HashSet<GameObject>>();
	public List<GameObject> allActivatedMobs = new List<GameObject>();
	public List<GameObject> allWaypoints = new List<GameObject>();
	public Dictionary<GameObject, GameObject> activatedWaypoints = new Dictionary<GameObject, GameObject>();
	public Dictionary<string, int> kills = new Dictionary<string, int>();
	
	public int addedRockMonsters;
	
	void Start()
	{			
		activatedMobs.Clear();
	}

	void Update()
	{
		if (gameEngine == null) gameEngine = GameObject.Find("+Main").GetComponent<GameEngine>();
	}
	
	public void killMob(string groupName)
	{
		if (!kills.ContainsKey(groupName))
		{
			kills.Add(groupName, 0);
		}
		// A group's count starts at 0 on its first kill and is then incremented.
		kills[groupName] += 1;		
	}
	
	/// <summary>
	/// A mob goes into two sets, one under its groupName and one under its name; if both are equal,
	/// the HashSet keeps it once. allActivatedMobs is a list, so activating a mob twice lists it
	/// twice.
	/// </summary>
	public void activateMob(GameObject mob)
	{
		Mob mobBehaviour = mob.GetComponent<Mob>();
		string groupName = mobBehaviour.groupName;
		string mobName = mob.name;
		
		if (!activatedMobs.ContainsKey(groupName))
		{
			activatedMobs.Add(groupName, new HashSet<GameObject>());
		}
		HashSet<GameObject> groupMobs = activatedMobs[groupName];
		groupMobs.Add(mob);
		
		if (!activatedMobs.ContainsKey(mobName))
		{
			activatedMobs.Add(mobName, new HashSet<GameObject>());
		}
		groupMobs = activatedMobs[mobName];
		groupMobs.Add(mob);
		
		allActivatedMobs.Add(mob);
		
		if (defrosted) mobBehaviour.frozen = false;
	}
	
	public void deactivateMob(GameObject mob)
	{
		Mob mobBehaviour = mob.GetComponent<Mob>();
		
		if (activatedMobs.ContainsKey(mobBehaviour.groupName))
		{
			HashSet<GameObject> groupMobs = activatedMobs[mobBehaviour.groupName];
			groupMobs.Remove(mob);
		}
		
		if (activatedMobs.ContainsKey(mob.name))
		{
			HashSet<GameObject> groupMobs = activatedMobs[mob.name];
			groupMobs.Remove(mob);
		}
		
		// Removes only one list entry; keys with no set are skipped.
		allActivatedMobs.Remove(mob);
		
		if (defrosted) mobBehaviour.frozen = false;
	}
	
	public List<GameObject> getActivatedMobs(string name)
	{
		if (!activatedMobs.ContainsKey(name))
		{
			// An unknown name yields an empty list and a known one a copy, so callers can change
			// the result without touching the sets.
			return new List<GameObject>();
		}
		
		return activatedMobs[name].ToList();
	}
}
