using UnityEngine;

/// <summary>
/// Plays a level's ambience through SoundPlayer: a looping bed in the "ambience_bed" group, and
/// looping ambience layers in its own group, which OscillateVolume moves. Entries are path
/// prefixes under the sound folder, played as their "_01" clip.
/// </summary>
public class AmbiencePlayer : MonoBehaviour {
	
	public string bed = string.Empty;
	public string bedGroupName = "ambience_bed";
	
	public string[] containers = new string[0];
	public string groupName = "ambience";
	
	public void PlayAmbience() {
		if (bed.Length > 0) {
			SoundPlayer.PlayLoopingMusic(bed, 1, 1, bedGroupName, isMusic: false);
		}
	}
	
	public void PlayAmbienceContainers() {
		foreach (string container in containers) {
			SoundPlayer.PlayLoopingMusic(container, 1, 1, groupName, isMusic: false);
		}
	}
}
