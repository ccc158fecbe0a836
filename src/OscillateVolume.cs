using UnityEngine;

/// <summary>
/// While enabled, swells the volume of the ambience player's layer group up and down between
/// minVolume and maxVolume, once every period seconds of game time.
/// </summary>
public class OscillateVolume : MonoBehaviour {
	
	public float minVolume = 0.4f;
	public float maxVolume = 1f;
	public float period = 20f;
	
	private SoundGroup group;
	
	void Update() {
		if (group == null) {
			string groupName = GetComponent<AmbiencePlayer>().groupName;
			foreach (SoundGroup soundGroup in GameObject.Find("_Sound Player").GetComponents<SoundGroup>()) {
				if (soundGroup.groupName == groupName) {
					group = soundGroup;
				}
			}
		}
		if (group != null) {
			group.volume = Mathf.Lerp(minVolume, maxVolume, 0.5f + 0.5f * Mathf.Sin(Time.time * 2f * Mathf.PI / period));
		}
	}
}
