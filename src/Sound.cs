/*
 * Plays one pooled audio clip and keeps its mix live. Play stores base values, optionally builds a
 * gain-scaled copy of the clip, and holds the source muted until Update sees the DSP clock within
 * one second of the start time, then calls PlayScheduled. Refresh runs in Play and in every
 * Update, and multiplies the base values by the SoundGroup's settings and, when flagged, by the
 * SoundPlayer's settings. A non-looping sound calls PlayCompleted once it has finished, and that
 * hands the sound back to SoundPlayer's pool if it is returnable.
 */
using UnityEngine;

public class Sound : MonoBehaviour {
	private SoundPlayer soundPlayer;
	private SoundGroup soundGroup;
	
	private AudioClip audioClip;
	private AudioClip gainClip;
	private AudioLowPassFilter filter;
	
	private float baseVolume;
	private float basePitch;
	private float baseLowpassCutoff;
	
	private bool isScheduled;
	private double scheduledTime;
	
	private bool affectedByMaster;
	private bool affectedByTimeScale;
	
	private bool isMusic;
	
	private bool soundIs3d = true;
	private bool returnable = true;
	
	public static Sound Create() {
		// Adds the component to the object fetched for the default sound prefab path.
		GameObject go = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Etc/default_sound_object");
		return go.AddComponent<Sound>();
	}
	
	public void Play(AudioClip clip, Vector3 pos, SoundGroup soundGroup, double delay, bool is3d, SoundPlayer soundPlayer, float volume, float pitch, float pan2d, float lowpassCutoff, float minDistance, float maxDistance, float dopplerLevel, bool bypass, bool loop, bool gain, bool master, bool timeScale, bool returnable, bool isMusic) {
		this.soundPlayer = soundPlayer;
		this.soundGroup = soundGroup;
		this.returnable = returnable;
		
		this.audioClip = clip;
		
		// A pooled object may still hold the gain copy made for its previous clip, so that copy is
		// destroyed before it is replaced.
		if(gainClip != null) {
			Destroy(gainClip);
			gainClip = null;
		}
		
		this.name = clip.name;
		this.transform.position = pos;
		
		this.soundIs3d = is3d;
		
		this.isScheduled = false;
		
		this.affectedByMaster = master;
		this.affectedByTimeScale = timeScale;
		
		this.baseVolume = volume;
		this.basePitch = pitch;
		this.baseLowpassCutoff = lowpassCutoff;
		
		this.audio.clip = clip;
		this.audio.pan = pan2d;
		
		this.audio.minDistance = minDistance;
		this.audio.maxDistance = maxDistance;
		this.audio.dopplerLevel = dopplerLevel;
		
		this.audio.playOnAwake = false;
		this.audio.loop = loop;
		
		this.isMusic = isMusic;
		
		// Run before the clip starts so the first audible frame already uses the combined volume,
		// pitch and cutoff.
		Refresh();
		
		this.audio.bypassEffects = bypass;
		this.audio.bypassListenerEffects = bypass;
		this.audio.bypassReverbZones = bypass;
		
		if(gain) {
			RewriteClipWithGain();
		}
		
		this.audio.mute = true;
		this.isScheduled = true;
		
		// Example: with a delay of 0.25 and dspTime 10.0, the clip starts on the audio clock at
		// 10.25.
		this.scheduledTime = AudioSettings.dspTime + delay;
		if(!loop) {
			// Example: a delay of 0.2 and a 1.3 s clip call PlayCompleted after 2.0 s. Looping
			// sounds never schedule this.
			Invoke("PlayCompleted", (float) delay + clip.length + 0.5f); // destroying sounds automatically
		}
	}
	
	void Awake() {
		// Added once per object, so a pooled Sound reuses the same filter on every Play.
		this.filter = this.gameObject.AddComponent<AudioLowPassFilter>();
	}
	
	void OnDestroy() {
		if(gainClip != null) {
			Destroy(gainClip);
			gainClip = null;
		}
	}
	
	void Update() {
		if(isScheduled) {
			double time = AudioSettings.dspTime;
			// The one-second lookahead issues PlayScheduled ahead of time for a sample-accurate
			// start; a start at 10.25 is issued in the first Update after dspTime 9.25.
			if(time + 1.0 > scheduledTime) {
				this.audio.mute = false;
				this.isScheduled = false;
				this.audio.PlayScheduled(scheduledTime);
			}
		}
		
		Refresh();
	}
	
	void FixedUpdate() {
		
	}
	
	private void Refresh() {
		// Example: base 0.9 × group 0.5 × master 0.8 gives 0.36; music also multiplies by
		// musicVolume.
		this.audio.volume = baseVolume * soundGroup.volume * ((affectedByMaster) ? soundPlayer.volume : 1.0f) * ((isMusic) ? soundPlayer.musicVolume : 1.0f);
		this.audio.pitch = basePitch * soundGroup.pitch * ((affectedByTimeScale) ? _TimeManager.getNormalizedTimescale() : 1.0f) * ((affectedByMaster) ? soundPlayer.pitch : 1.0f);
		filter.cutoffFrequency = baseLowpassCutoff * soundGroup.lowpassMultiplier * ((affectedByMaster) ? soundPlayer.lowpassMultiplier : 1.0f);
	}
	
	private void RewriteClipWithGain() {
		AudioClip oldClip = this.audioClip;
		float gain = soundPlayer.gain * soundGroup.gain;
		
		// With a combined gain of exactly 1 the original clip is played and no copy is made.
		if(gain != 1.0f) {
			float[] clipData = new float[oldClip.samples * oldClip.channels];
			oldClip.GetData(clipData, 0);
			
			for(int i = 0; i < clipData.Length; i++) {
				clipData[i] *= gain;
			}
			
			// The scaled samples go into a new clip with the same name, length, channels and rate;
			// gainClip keeps it so it can be destroyed later.
			oldClip = AudioClip.Create(oldClip.name, oldClip.samples, oldClip.channels, oldClip.frequency, soundIs3d, false);
			oldClip.SetData(clipData, 0);
			gainClip = oldClip;
		} 
		
		this.audio.clip = oldClip;
	}
	
	private void Unmute() {
		this.audio.mute = false;
	}
	
	private void PlayCompleted() {
		if(returnable) {
			SoundPlayer.ReturnSound(this);
		}
	}
}
