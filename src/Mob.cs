/*
 * Holds per-creature state: hit points, behaviour flags, and the Interactor it is currently
 * registered with, which Beacon sets and clears. Start copies the configured hp into maxHp, so
 * maxHp holds whatever hp was at startup.
 */
using UnityEngine;
using pumpkin.text;

public class Mob : MonoBehaviour {
	
	
	public int hp = 3;
	public int maxHp;
	public bool avatar;
	public bool activated = false;
	public Interactor interactor;
	public Appearance appearance;
	public bool inPlay = true;
	public bool burns = true;
	public bool burnsArrow = true;
	public bool destroyCorpse = true;
	
	public bool counted = false;
	public float burnInterval = 1.5f;
	
	public bool frozen = false;
	public bool isBurning = false;
	
	public bool isBoss = false;
	public bool dropsPrisonKey = false;
	public bool slowDeath = false;
	public bool exploded = false;
	
	public string groupName;
	
	
	// Use this for initialization
	void Start () {
		maxHp = hp;
	}
}
