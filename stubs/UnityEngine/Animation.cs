// Stand-in for the Unity engine (UnityEngine): legacy Animation with named states (no clips: a state runs for its length), particles.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationState {
		public float speed = 1, time, length;
		public int layer;
		public bool enabled;
		internal int playFrame;
		public void AddMixingTransform(Transform mix, bool recursive) { }
		public void RemoveMixingTransform(Transform mix) { }
	}

	public class Animation : Behaviour {
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>
		/// An unknown name makes and stores a new state of length 0, where Unity returns null.
		/// </summary>
		public AnimationState this[string name] {
			get {
				if (!states.TryGetValue(name, out AnimationState s)) { s = new AnimationState(); states[name] = s; }
				return s;
			}
		}
		// Stops the other states of the same layer, as the default PlayMode does.
		public bool Play(string name) {
			AnimationState st = this[name];
			foreach (AnimationState s in states.Values) if (s != st && s.layer == st.layer) s.enabled = false;
			if (!st.enabled) st.time = 0;
			st.enabled = true;
			st.playFrame = Time.frameCount;
			Tick.add(this);
			return true;
		}
		/// <summary>
		/// Both CrossFade forms and CrossFadeQueued start the state at once, without Unity's fade
		/// or queueing.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fade) { Play(name); }
		public AnimationState CrossFadeQueued(string name, float fade, QueueMode q) { Play(name); return this[name]; }
		public void Stop(string name) { if (states.TryGetValue(name, out AnimationState s)) { s.enabled = false; s.time = 0; } }
		internal bool tick() {
			if (destroyed) return false;
			if (!enabled || !gameObject.activeInHierarchy) return true;
			bool any = false;
			foreach (AnimationState s in states.Values) {
				if (!s.enabled) continue;
				any = true;
				if (s.playFrame == Time.frameCount) continue;
				s.time += Time.deltaTime * s.speed;
				if (s.time >= s.length || s.time < 0) { s.enabled = false; s.time = 0; }
			}
			return any;
		}
	}

	// Engine parts that advance on their own each frame (sounds and animations in play).
	internal static class Tick {
		static readonly List<object> live = new List<object>();
		internal static void add(object o) { if (!live.Contains(o)) live.Add(o); }
		internal static void clear() { live.Clear(); }
		internal static void run() {
			foreach (object o in live.ToArray()) {
				bool keep = o is AudioSource a ? a.tick() : o is Animation an && an.tick();
				if (!keep) live.Remove(o);
			}
		}
	}

	public struct Particle {
	}
	public class ParticleEmitter : Component {
		public bool emit = true;
		public float maxSize = 0.1f;
		public Particle[] particles = new Particle[0];
	}

	public class ParticleSystem : Component {
		public float startSize = 1, playbackSpeed = 1;
		public void Play() { }
		public void Stop() { }
	}
}
