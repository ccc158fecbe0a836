// Stand-in for the Unity engine (UnityEngine): silent audio (sources keep what is set; a clip plays for its length).
using System;

namespace UnityEngine {
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }
	public enum AudioReverbPreset { Off, Generic, PaddedCell, Room, Bathroom, Livingroom, Stoneroom, Auditorium, Concerthall, Cave, Arena, Hangar, CarpetedHallway, Hallway, StoneCorridor, Alley, Forest, City, Mountains, Quarry, Plain, ParkingLot, SewerPipe, Underwater, Drugged, Dizzy, Psychotic, User }

	public class AudioClip : Object {
		public float length;
		public int samples, frequency = 44100, channels = 2;
		public bool isReadyToPlay = true;
		float[] data = new float[0];
		public bool GetData(float[] d, int offset) { Array.Copy(data, offset, d, 0, Math.Max(0, Math.Min(d.Length, data.Length - offset))); return true; }
		public bool SetData(float[] d, int offset) {
			if (data.Length < offset + d.Length) Array.Resize(ref data, offset + d.Length);
			Array.Copy(d, 0, data, offset, d.Length);
			return true;
		}
		public static AudioClip Create(string name, int samples, int channels, int frequency, bool _3D, bool stream) {
			return new AudioClip { name = name, samples = samples, channels = channels, frequency = frequency, length = (float)samples / frequency };
		}
	}

	public static class AudioSettings {
		public static double dspTime { get { return Time.realtimeSinceStartup; } }
		public static int outputSampleRate = 44100;
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
		public static bool pause;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1, pan, panLevel = 1, spread, dopplerLevel = 1, minDistance = 1, maxDistance = 500, time, reverbZoneMix = 1;
		public bool loop, mute, playOnAwake = true, bypassEffects, bypassListenerEffects, bypassReverbZones, ignoreListenerVolume, ignoreListenerPause;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		public AudioVelocityUpdateMode velocityUpdateMode;
		internal bool playing, paused;
		internal double startAt = -1;
		internal int playFrame;
		public bool isPlaying { get { return playing && !paused; } }
		public int timeSamples { get { return clip == null ? 0 : (int)(time * clip.frequency); } set { time = clip == null ? 0 : (float)value / clip.frequency; } }
		public void Play() { playing = true; paused = false; time = 0; startAt = -1; playFrame = Time.frameCount; Tick.add(this); }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); startAt = AudioSettings.dspTime + delay; }
		public void PlayScheduled(double at) { Play(); startAt = at; }
		public void SetScheduledStartTime(double at) { startAt = at; }
		public void SetScheduledEndTime(double at) { }
		public void Stop() { playing = false; paused = false; time = 0; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) { }
		internal bool tick() {
			if (destroyed) return false;
			if (!playing) return false;
			if (paused || playFrame == Time.frameCount || (startAt >= 0 && AudioSettings.dspTime < startAt)) return true;
			float len = clip == null ? 0 : clip.length;
			time += Time.deltaTime * Math.Abs(pitch);
			if (time >= len) {
				if (loop && len > 0) time %= len;
				else { playing = false; time = 0; return false; }
			}
			return true;
		}
	}

	public class AudioLowPassFilter : Behaviour { public float cutoffFrequency = 5000, lowpassResonaceQ = 1, lowpassResonanceQ = 1; }
	public class AudioHighPassFilter : Behaviour { public float cutoffFrequency = 5000, highpassResonaceQ = 1; }
	public class AudioEchoFilter : Behaviour { public float delay = 500, decayRatio = 0.5f, wetMix = 1, dryMix = 1; }
	public class AudioReverbFilter : Behaviour { public AudioReverbPreset reverbPreset; public float dryLevel, room, roomHF, roomLF; }
	public class AudioReverbZone : Behaviour {
		public float minDistance = 10, maxDistance = 15;
		public int room = -1000, roomHF = -100, roomLF, reverb = 200;
		public float decayTime = 1.49f;
		public AudioReverbPreset reverbPreset = AudioReverbPreset.Generic;
	}
}
