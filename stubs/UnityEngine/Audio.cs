// Stand-in for the Unity engine (UnityEngine): silent audio (sources keep what is set; a clip plays for its length).
using System;

namespace UnityEngine {
	/// <summary>
	/// Clips only store sample arrays and a length, and sources make no sound: they count playback
	/// time once per frame until that length is reached.
	/// </summary>
	public class AudioClip : Object {
		public float length;
		public int samples, frequency = 44100, channels = 2;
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
		/// <summary>
		/// Unity takes this from the audio system's clock, but this stub uses the simulated real
		/// clock, which moves 1/60 s per frame.
		/// </summary>
		public static double dspTime { get { return Time.realtimeSinceStartup; } }
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1, pan, dopplerLevel = 1, minDistance = 1, maxDistance = 500, time;
		public bool loop, mute, playOnAwake = true, bypassEffects, bypassListenerEffects, bypassReverbZones;
		bool playing;
		double startAt = -1;
		int playFrame;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; time = 0; startAt = -1; playFrame = Time.frameCount; Tick.add(this); }
		public void PlayScheduled(double at) { Play(); startAt = at; }
		public void Stop() { playing = false; time = 0; }
		// A clip plays for its length in real time (a blank clip until the next frame), then stops unless it loops.
		internal bool tick() {
			if (destroyed || !playing) return false;
			if (playFrame == Time.frameCount || (startAt >= 0 && AudioSettings.dspTime < startAt)) return true;
			float len = clip == null ? 0 : clip.length;
			time += 1f / 60 * Math.Abs(pitch);
			if (time >= len) {
				if (loop && len > 0) time %= len;
				else { playing = false; time = 0; return false; }
			}
			return true;
		}
	}

	public class AudioLowPassFilter : Behaviour { public float cutoffFrequency = 5000; }
	public class AudioReverbZone : Behaviour {
		public int reverb = 200;
		public float decayTime = 1.49f;
	}
}
