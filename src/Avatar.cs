/*
 * Player component holding its appearance, zone key maps and a prison key flag. setAppearance
 * stores the appearance and then applies it to this object's model hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Avatar : MonoBehaviour {
	
	public bool activated;
	public Appearance appearance;

	public Dictionary<WorldZone, WorldZone> keys = new Dictionary<WorldZone, WorldZone>();
	public Dictionary<WorldZone, WorldZone> usedKeys = new Dictionary<WorldZone, WorldZone>();

	public bool prisonKey;

	public void setAppearance(Appearance appearance) {
		this.appearance = appearance;
		appearance.applyAppearance(gameObject);
	}

}
