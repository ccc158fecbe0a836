/*
 * A wand key item for one world zone. Start fills a shared table from zone names to wand names
 * once. Collecting adds the zone to the avatar's keys, posts the wand's name and shows the zone's
 * gem on the HUD.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;
using System.Collections.Generic;

public class WandKey : Item {

	public WorldZone zone;
	public static Dictionary<string, string> wandNames;
	private TinyKeepGUIManager gui;

	// Use this for initialization
	void Start () {
		collectSoundName = "NewGame/SFX/sfx_magic_key";
		
		gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		if (wandNames == null) {
			wandNames = new Dictionary<string, string>();
			wandNames.Add(WorldZone.ZONE_NAMES[0], "[B] Sapphire");
			wandNames.Add(WorldZone.ZONE_NAMES[1], "[G] Emerald");
			wandNames.Add(WorldZone.ZONE_NAMES[2], "[M] Amethyst");
			wandNames.Add(WorldZone.ZONE_NAMES[3], "[Y] Topaz");
		}
	}

	
	public override void collectItem(GameObject avatar) {
		// Dictionary.Add throws if the avatar already holds this zone's key.
		avatar.GetComponent<Avatar>().keys.Add(zone, zone);
		// Throws KeyNotFoundException unless the zone's name is one of the four names added in
		// Start.
		string wandName = wandNames[zone.zoneName];
		MessageScreen.post(Strings.LOOT_ACQUIRED + wandName + Strings.LOOT_WAND_KEY, 1f, 2.0f, 0.5f, false, 0, false, 1);
		
		gui.game.hud.showGem(zone.zoneName);
	}
}
