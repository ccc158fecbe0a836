/*
 * Plays a random sword impact variant for this surface type at the object's position, in the
 * caller's sound group.
 */
using UnityEngine;

public class ImpactSound : MonoBehaviour {
	
	public string type;
	public int variantFrom=1;
	public int variantTo=11;
	public string groupName="default";
	
	public void playImpactSound (string groupName) {
		SoundPlayer.Play3DSound("NewGame/Player/player_sword_impact_"+type, variantFrom, variantTo, gameObject.transform.position, groupName);
	}
}
