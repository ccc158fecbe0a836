/*
 * Forwards update calls made on a group's proxy object to that group's own setters.
 */
using UnityEngine;

public class SoundGroupProxy : MonoBehaviour {
	public SoundGroup owner;
	
	public void UpdateGroupVolume(float volume) {
		owner.UpdateGroupVolume(volume);
	}
	
	public void UpdateGroupPitch(float pitch) {
		owner.UpdateGroupPitch(pitch);
	}
	
	public void UpdateGroupLowpass(float multiplier) {
		owner.UpdateGroupLowpass(multiplier);
	}
}
