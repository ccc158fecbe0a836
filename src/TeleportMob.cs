/// <summary>
/// Holds spawn settings for one mob type: mob, weapon and shield names, a spawn count range from
/// numSpawnLow to numSpawnHigh, and flags that the constructor copies straight in.
/// </summary>
public class TeleportMob {
	
	public string name;
	public string weapon;
	public string shield;
	public int numSpawnLow = 1;
	public int numSpawnHigh = 1;
	public bool shortPortal = true;
	public bool counted = true;
	public bool disableRich = false;
	
	public TeleportMob(string name, string weapon, string shield, int numSpawnLow = 1, int numSpawnHigh = 1, bool shortPortal = true, bool counted = true, bool disableRich = false) {
		this.name = name;
		this.weapon = weapon;
		this.shield = shield;
		this.numSpawnLow = numSpawnLow;
		this.numSpawnHigh = numSpawnHigh;
		this.shortPortal = shortPortal;
		this.counted = counted;
		this.disableRich = disableRich;
	}
}
