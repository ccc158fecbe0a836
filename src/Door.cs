/*
 * Plain data for a door: its open state, lock crystal, locked zone, waypoint pair and a teleported
 * flag.
 */
using UnityEngine;

public class Door : MonoBehaviour {

	public bool isOpen;

	public GameObject lockCrystal;

	public WorldZone lockedZone;

	public Waypoint[] waypointPair;

	public bool teleported;
}
