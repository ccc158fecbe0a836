using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays a playlist of music tracks through SoundPlayer. Each entry is a path prefix under the
/// sound folder, played as its "_01" clip (for example "Music/saviour_in_the_dark"). The tracks
/// follow one another and the last one loops.
/// </summary>
public class MusicPlayer : MonoBehaviour {
	
	public string[] playlist = new string[0];
	
	/// <summary>
	/// The SoundPlayer group the tracks play in; fades are applied to it by name.
	/// </summary>
	public string groupName = "music";
	
	/// <summary>
	/// Whether the master volume, pitch and lowpass apply to the tracks.
	/// </summary>
	public bool master = true;
	
	private List<Sound> sounds = new List<Sound>();
	
	public void Preload() {
		foreach (string track in playlist) {
			SoundPlayer.Preload(track + "_01");
		}
	}
	
	public void PlayPlaylist() {
		if (playlist.Length == 0) {
			Debug.Log("Music player " + name + " has an empty playlist");
			return;
		}
		
		kill();
		
		double delay = 0;
		for (int i = 0; i < playlist.Length; i++) {
			Sound sound = SoundPlayer.PlayLoopingMusic(playlist[i], 1, 1, groupName, delay, loop: i == playlist.Length - 1, master: master);
			if (sound != null) {
				sounds.Add(sound);
				delay += sound.audio.clip.length;
			}
		}
	}
	
	/// <summary>
	/// Stops the playlist at once, including tracks still waiting for their turn.
	/// </summary>
	public void kill() {
		foreach (Sound sound in sounds) {
			if (sound != null) {
				sound.audio.Stop();
				Destroy(sound.gameObject);
			}
		}
		sounds.Clear();
	}
}
