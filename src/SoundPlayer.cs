/*
 * Central audio player with one static instance. It loads clips into a cache, picks a numbered
 * variant, and hands it to a Sound taken from the pool or newly created. Static helpers for music,
 * 2D, GUI and 3D sounds all end in PlaySound with preset flags; PlaySound replaces -1 arguments
 * with defaults, and PlayAudioClip applies random variation. Finished returnable sounds come back
 * through ReturnSound into Pool. Master and group settings are faded with iTween, whose update
 * callbacks write the fields that every Sound reads in Refresh each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayer : MonoBehaviour {
	/// <summary>
	/// Used as both the low and high cutoff in the music, 2D and GUI helpers, so the random cutoff
	/// is always this value there.
	/// </summary>
	public const float MAX_LOWPASS_CUTOFF_FREQ = 22000.0f;
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. Every static method dereferences it, so a call
	/// outside that window throws a NullReferenceException.
	/// </summary>
	private static SoundPlayer instance;
	
	/// <summary>
	/// Keys are full resource paths including soundPath. PlaySound also stores null for a failed
	/// load, so a missing clip is looked up only once.
	/// </summary>
	private Dictionary<string, AudioClip> audioClipCache = new Dictionary<string, AudioClip>();
	/// <summary>
	/// Inactive Sounds waiting for reuse; currentlyPlaying holds only the returnable Sounds that
	/// were started.
	/// </summary>
	private List<Sound> pooled = new List<Sound>();
	private List<Sound> currentlyPlaying = new List<Sound>();
	
	/// <summary>
	/// Filled from the SoundGroup components on this object, keyed by groupName.
	/// </summary>
	private Dictionary<string, SoundGroup> soundGroups = new Dictionary<string, SoundGroup>();
	
	public GameObject audioListenerGameObject;
	
	[Range(0, 1)]
	public float musicVolume = 1.0f;
	
	[Range(0, 1)]
	public float volume = 1.0f;
	
	[Range(1, 5)]
	public float gain = 1.0f;
	
	[Range(0, 5)]
	public float pitch = 1.0f;
	
	[Range(0, 1)]
	public float lowpassMultiplier = 1.0f;
	
	/// <summary>
	/// These defaults replace -1 arguments in PlaySound.
	/// </summary>
	public float defaultVolumeVariation = 0.1f;
	public float defaultPitchVariation = 0.1f;
	public float defaultLowpassCutoffLow = 5000.0f;
	public float defaultMinDistance = 1.0f;
	public float defaultMaxDistance = 10.0f;
	
	public string soundPath = "Sounds";
	
	// static methods
	
	public static void PreloadFolder(string path) {
		instance.PreloadAudioClipFolder(path);
	}
	
	public static void Preload(string path) {
		instance.PreloadAudioClip(path);
	}
	
	// populated via naming convention for music loops
	public static Sound PlayMusic(string pathPrefix, int indexLow, int indexHigh, string groupName = "music", double delay = 0, float volumeVariation = 0.0f, float pitchVariation = 0.0f, float pan2dVariation = 0.0f, float lowpassCutoffLow = MAX_LOWPASS_CUTOFF_FREQ, float lowPassCutoffHigh = MAX_LOWPASS_CUTOFF_FREQ,  float dopplerLevel = 0.0f, bool bypass = false, bool loop = false, bool gain = false, bool master = true, bool timeScale = false, bool isMusic = true) {
		// Plays at the listener's position with is3d off, distances at float.MaxValue, and
		// returnable off, so the Sound is never pooled or tracked.
		return SoundPlayer.Play3DSound(pathPrefix, indexLow, indexHigh, instance.audioListenerGameObject.transform.position, groupName, delay, false, volumeVariation, pitchVariation, pan2dVariation, lowpassCutoffLow, lowPassCutoffHigh, float.MaxValue, float.MaxValue, dopplerLevel, bypass, loop, gain, master, timeScale, false, isMusic);
	}
	
	public static Sound PlayLoopingMusic(string pathPrefix, int indexLow, int indexHigh, string groupName = "music", double delay = 0, float volumeVariation = 0.0f, float pitchVariation = 0.0f, float pan2dVariation = 0.0f, float lowpassCutoffLow = MAX_LOWPASS_CUTOFF_FREQ, float lowPassCutoffHigh = MAX_LOWPASS_CUTOFF_FREQ,  float dopplerLevel = 0.0f, bool bypass = false, bool loop = true, bool gain = false, bool master = true, bool timeScale = false, bool isMusic = true) {
		// Same as PlayMusic, but loop defaults to true, so Sound schedules no completion and the
		// clip keeps playing.
		return SoundPlayer.Play3DSound(pathPrefix, indexLow, indexHigh, instance.audioListenerGameObject.transform.position, groupName, delay, false, volumeVariation, pitchVariation, pan2dVariation, lowpassCutoffLow, lowPassCutoffHigh, float.MaxValue, float.MaxValue, dopplerLevel, bypass, loop, gain, master, timeScale, false, isMusic);
	}
	
	public static Sound Play2DSound(string pathPrefix, int indexLow, int indexHigh, string groupName = "2d", double delay = 0, float volumeVariation = 0f, float pitchVariation = 0f, float pan2dVariation = 0f, float lowpassCutoffLow = MAX_LOWPASS_CUTOFF_FREQ, float lowPassCutoffHigh = MAX_LOWPASS_CUTOFF_FREQ,  float dopplerLevel = 0.0f, bool bypass = false, bool loop = false, bool gain = true, bool master = true, bool timeScale = true) {
		// Returnable and time-scaled, with gain rewriting on by default.
		return SoundPlayer.Play3DSound(pathPrefix, indexLow, indexHigh, instance.audioListenerGameObject.transform.position, groupName, delay, false, volumeVariation, pitchVariation, pan2dVariation, lowpassCutoffLow, lowPassCutoffHigh, float.MaxValue, float.MaxValue, dopplerLevel, bypass, loop, gain, master, timeScale, true, false);
	}
	
	// volumeVariation is per sample
	public static Sound PlayGUISound(string pathPrefix, int indexLow, int indexHigh, string groupName = "gui", double delay = 0, float volumeVariation = 0.0f, float pitchVariation = 0.0f, float pan2dVariation = 0.0f, float lowpassCutoffLow = MAX_LOWPASS_CUTOFF_FREQ, float lowPassCutoffHigh = MAX_LOWPASS_CUTOFF_FREQ,  float dopplerLevel = 0.0f, bool bypass = true, bool loop = false, bool gain = true, bool master = false, bool timeScale = false) {
		// Master defaults to false, so master volume, pitch and lowpass do not apply. Bypass
		// defaults to true, so effects and reverb zones are skipped.
		return SoundPlayer.Play3DSound(pathPrefix, indexLow, indexHigh, instance.audioListenerGameObject.transform.position, groupName, delay, false, volumeVariation, pitchVariation, pan2dVariation, lowpassCutoffLow, lowPassCutoffHigh, float.MaxValue, float.MaxValue, dopplerLevel, bypass, loop, gain, master, timeScale, true, false);
	}
	
	// volumeVariation is per sample
	public static Sound Play3DSound(string pathPrefix, int indexLow, int indexHigh, Vector3 pos, string groupName = "default", double delay = 0, bool is3d = true, float volumeVariation = -1, float pitchVariation = -1, float pan2dVariation = 0, float lowpassCutoffLow = -1, float lowPassCutoffHigh = MAX_LOWPASS_CUTOFF_FREQ, float minDistance = -1, float maxDistance = -1, float dopplerLevel = 0.0f, bool bypass = false, bool loop = false, bool gain = true, bool master = true, bool timeScale = true, bool returnable = true, bool isMusic = false) {
		// The -1 defaults are sentinels that PlaySound swaps for the instance's default fields.
		return instance.PlaySound(pathPrefix, indexLow, indexHigh, pos, groupName, delay, is3d, volumeVariation, pitchVariation, pan2dVariation, lowpassCutoffLow, lowPassCutoffHigh, minDistance, maxDistance, dopplerLevel, bypass, loop, gain, master, timeScale, returnable, isMusic);
	}
	
	public static void ReturnSound(Sound sound) {
		instance.Pool(sound);
	}
	
	/// <summary>
	/// An empty groupName fades the master value; any other name fades that group.
	/// </summary>
	public static void AutomateVolume(float volume, float time, string groupName = "") {
		instance.DoAutomateVolume(volume, time, groupName);
	}
	
	public static void AutomatePitch(float pitch, float time, string groupName = "") {
		instance.DoAutomatePitch(pitch, time, groupName);
	}
	
	public static void AutomateLowpass(float multiplier, float time, string groupName = "") {
		instance.DoAutomateLowpass(multiplier, time, groupName);
	}
	
	// unity
	
	void Awake() {
		instance = this;
		
		// find all known sound groups in the current object and store
		SoundGroup[] groups = this.GetComponents<SoundGroup>();
		foreach(SoundGroup sg in groups) {
			// Add throws on a duplicate groupName. Only components on this same object are found.
			soundGroups.Add(sg.groupName, sg);
		}
	}
	
	void OnDestroy() {
		// release references to these resources if we are destroying this object
		audioClipCache.Clear();
		pooled.Clear();
		currentlyPlaying.Clear();
		soundGroups.Clear();
		instance = null;
	}
	
	// instance methods
	
	public void PreloadAudioClipFolder(string path) {
		// Loads every asset in soundPath/path. The "as AudioClip" cast stores null for assets that
		// are not clips, and the first asset with a given name keeps its key.
		Object[] audioClips = Resources.LoadAll(soundPath + "/" + path);
		foreach(Object ac in audioClips) {
			// convert to path
			string prefix = soundPath + "/" + path + "/" + ac.name;
			if(!audioClipCache.ContainsKey(prefix)) {
				audioClipCache.Add(prefix, ac as AudioClip);
			}
		}
	}
	
	public void PreloadAudioClip(string path) {
		string fullPath = soundPath + "/" + path;
		// The load happens even when the path is already cached; the cached entry is kept in that
		// case.
		AudioClip ac = Resources.Load(fullPath) as AudioClip;
		if(!audioClipCache.ContainsKey(fullPath)) {
			audioClipCache.Add(fullPath, ac);
		}
	}
	
	// volumeVariation is per sample
	public Sound PlaySound(string pathPrefix, int indexLow, int indexHigh, Vector3 pos, string groupName = "default", double delay = 0, bool is3d = true, float volumeVariation = -1, float pitchVariation = -1, float pan2dVariation = 0, float lowpassCutoffLow = -1, float lowPassCutoffHigh = MAX_LOWPASS_CUTOFF_FREQ, float minDistance = -1, float maxDistance = -1, float dopplerLevel = 0.0f, bool bypass = false, bool loop = false, bool gain = true, bool master = true, bool timeScale = true, bool returnable = true, bool isMusic = false) {
		AudioClip ac;
		
		// construct file path postfix string
		string result = string.Empty + Random.Range(indexLow, indexHigh + 1);
		string leadingZero = "0";
		if(result.Length > 1) {
			leadingZero = string.Empty;
		}
		
		string path = soundPath + "/" + pathPrefix + "_" + leadingZero + result;
		
		// Clips not preloaded are loaded here on first use and cached, null included.
		if(audioClipCache.ContainsKey(path)) {
			ac = audioClipCache[path];
		} else {
			Debug.Log("Load sound: " + pathPrefix);
			ac = Resources.Load(path) as AudioClip;
			audioClipCache.Add(path, ac);
		}
		
		// Callers get null for a missing clip and must handle it.
		if(ac == null) {
			Debug.LogWarning("AudioClip not found at: " + path);
			return null;
		}
	
		// Only an exact -1 selects a default; every other value, negatives included, is passed
		// through.
		return PlayAudioClip(ac, pos, groupName, delay, is3d, volumeVariation == -1 ? defaultVolumeVariation : volumeVariation, pitchVariation == -1 ? defaultPitchVariation : pitchVariation, pan2dVariation, lowpassCutoffLow == -1 ? defaultLowpassCutoffLow : lowpassCutoffLow, lowPassCutoffHigh, minDistance == -1 ? defaultMinDistance : minDistance, maxDistance == -1 ? defaultMaxDistance : maxDistance, dopplerLevel, bypass, loop, gain, master, timeScale, returnable, isMusic);
	}
	
	public Sound PlayAudioClip(AudioClip clip, Vector3 pos, string groupName, double delay, bool is3d, float volumeVariation, float pitchVariation,  float pan2dVariation, float lowpassCutoffLow, float lowpassCutoffHigh, float minDistance, float maxDistance, float dopplerLevel, bool bypass, bool loop, bool gain, bool master, bool timeScale, bool returnable, bool isMusic) {
		// get from pool or create
		Sound sound;
		
		if(pooled.Count > 0) {
			// Reuses the oldest pooled Sound first and reactivates it, since Pool deactivated it.
			sound = pooled[0];
			pooled.RemoveAt(0);
			sound.gameObject.SetActive(true);
		} else {
			// New Sounds are parented under this player.
			sound = Sound.Create();
			sound.transform.parent = this.gameObject.transform;
		}
		
		// The indexer throws KeyNotFoundException if no SoundGroup on this object has that name.
		SoundGroup group = soundGroups[groupName];
		// Example: with a volumeVariation of 0.1, the base volume is drawn from 0.9 to 1.1, and
		// the cutoff is drawn between the low and high values, such as 5000 and 22000.
		sound.Play(clip, pos, group, delay, is3d, this, 1 + Random.Range(-volumeVariation, volumeVariation), 1 + Random.Range(-pitchVariation, pitchVariation), Random.Range(-pan2dVariation, pan2dVariation), Random.Range(lowpassCutoffLow, lowpassCutoffHigh), minDistance, maxDistance, dopplerLevel, bypass, loop, gain, master, timeScale, returnable, isMusic);
		
		if(returnable) {
			// Non-returnable Sounds, such as music, are left out of both lists.
			currentlyPlaying.Add(sound);
		}
		
		return sound;
	}
	
	/// <summary>
	/// Reached from Sound.PlayCompleted through ReturnSound. Remove does nothing if the Sound is
	/// not listed.
	/// </summary>
	public void Pool(Sound sound) {
		sound.gameObject.SetActive(false);
		pooled.Add(sound);
		currentlyPlaying.Remove(sound);
	}
	
	public void DoAutomateVolume(float volume, float time, string groupName) {
		if(groupName == string.Empty) {
			// iTween.Stop cancels every tween on the target object, so any master pitch or lowpass
			// fade running there ends as well.
			iTween.Stop(this.gameObject);
			// Tweens from the current value; each tween step calls UpdateMasterVolume on this
			// object.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", this.volume, "to", volume, "time", time, "onupdate", "UpdateMasterVolume", "ignoretimescale", true));
		} else {
			SoundGroup group = soundGroups[groupName];
			iTween.Stop(group.proxy);
			// Group fades run on the proxy object, so a volume fade on one group leaves other
			// groups' tweens alone.
			iTween.ValueTo(group.proxy, iTween.Hash("from", group.volume, "to", volume, "time", time, "onupdate", "UpdateGroupVolume", "ignoretimescale", true));
		}
	}
	
	public void DoAutomatePitch(float pitch, float time, string groupName) {
		if(groupName == string.Empty) {
			// Stopping by name cancels only an earlier master pitch fade.
			iTween.StopByName("SoundPlayerMasterPitch");
			iTween.ValueTo(this.gameObject, iTween.Hash("name", "SoundPlayerMasterPitch", "from", this.pitch, "to", pitch, "time", time, "onupdate", "UpdateMasterPitch", "ignoretimescale", true));
		} else {
			SoundGroup group = soundGroups[groupName];
			iTween.StopByName("SoundPlayerGroupPitch_" + groupName);
			// The name includes the group, so each group's pitch fade is replaced independently.
			iTween.ValueTo(group.proxy, iTween.Hash("name", "SoundPlayerGroupPitch_" + groupName, "from", group.pitch, "to", pitch, "time", time, "onupdate", "UpdateGroupPitch", "ignoretimescale", true));
		}
	}
	
	public void DoAutomateLowpass(float multiplier, float time, string groupName) {
		if(groupName == string.Empty) {
			// No earlier tween is stopped before this lowpass fade starts.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", this.lowpassMultiplier, "to", multiplier, "time", time, "onupdate", "UpdateMasterLowpass", "ignoretimescale", true));
		} else {
			SoundGroup group = soundGroups[groupName];
			iTween.ValueTo(group.proxy, iTween.Hash("from", group.lowpassMultiplier, "to", multiplier, "time", time, "onupdate", "UpdateGroupLowpass", "ignoretimescale", true));
		}
	}
	
	/// <summary>
	/// These setters are tween callbacks; each Sound picks up the new value in its next Refresh.
	/// </summary>
	public void UpdateMasterVolume(float volume) {
		this.volume = volume;
	}
	
	public void UpdateMasterPitch(float pitch) {
		this.pitch = pitch;
	}
	
	public void UpdateMasterLowpass(float multiplier) {
		this.lowpassMultiplier = multiplier;
	}
}
