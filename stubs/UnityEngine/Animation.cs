// Stand-in for the Unity engine (UnityEngine): legacy Animation with named states (no clips: a state runs for its length), particles.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationBlendMode { Blend, Additive }
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers, BasedOnClipBounds, BasedOnUserBounds }

	public class AnimationClip : Object { public float length, frameRate = 30; public WrapMode wrapMode; }

	public class AnimationState {
		public string name;
		public float speed = 1, time, weight, length;
		public int layer;
		public bool enabled;
		internal int playFrame;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public AnimationClip clip;
		public float normalizedTime { get { return length > 0 ? time / length : 1; } set { time = value * length; } }
		public float normalizedSpeed { get { return length > 0 ? speed / length : speed; } set { speed = value * length; } }
		public void AddMixingTransform(Transform mix) { }
		public void AddMixingTransform(Transform mix, bool recursive) { }
		public void RemoveMixingTransform(Transform mix) { }
	}

	public class Animation : Behaviour, IEnumerable {
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true, animatePhysics;
		public WrapMode wrapMode;
		public AnimationCullingType cullingType;
		public AnimationState this[string name] {
			get {
				if (!states.TryGetValue(name, out AnimationState s)) { s = new AnimationState { name = name, wrapMode = wrapMode }; states[name] = s; }
				return s;
			}
		}
		public IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }
		public int GetClipCount() { return states.Count; }
		public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode m) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode m) {
			AnimationState st = this[name];
			foreach (AnimationState s in states.Values) if (s != st && (m == PlayMode.StopAll || s.layer == st.layer)) { s.enabled = false; s.weight = 0; }
			if (!st.enabled) st.time = 0;
			st.enabled = true;
			st.weight = 1;
			st.playFrame = Time.frameCount;
			Tick.add(this);
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fade) { Play(name); }
		public void CrossFade(string name, float fade, PlayMode m) { Play(name, m); }
		public AnimationState CrossFadeQueued(string name) { return CrossFadeQueued(name, 0.3f, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string name, float fade) { return CrossFadeQueued(name, fade, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string name, float fade, QueueMode q) { Play(name); return this[name]; }
		public AnimationState PlayQueued(string name) { Play(name); return this[name]; }
		public AnimationState PlayQueued(string name, QueueMode q) { Play(name); return this[name]; }
		public void Blend(string name) { Blend(name, 1); }
		public void Blend(string name, float w) { AnimationState s = this[name]; s.enabled = true; s.weight = w; Tick.add(this); }
		public void Blend(string name, float w, float fade) { Blend(name, w); }
		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { if (states.TryGetValue(name, out AnimationState s)) { s.enabled = false; s.time = 0; } }
		public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0; }
		public void Rewind(string name) { this[name].time = 0; }
		public void Sample() { }
		public void AddClip(AnimationClip c, string name) { this[name].clip = c; this[name].length = c != null ? c.length : 0; }
		public AnimationClip GetClip(string name) { return states.TryGetValue(name, out AnimationState s) ? s.clip : null; }
		internal bool tick() {
			if (destroyed) return false;
			bool any = false;
			if (!enabled || !gameObject.activeInHierarchy) return true;
			foreach (AnimationState s in states.Values) {
				if (!s.enabled) continue;
				any = true;
				if (s.playFrame == Time.frameCount) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if ((w == WrapMode.Default || w == WrapMode.Once) && (s.time >= s.length || s.time < 0)) { s.enabled = false; s.time = 0; }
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

	[Serializable]
	public struct Particle {
		public Vector3 position, velocity;
		public float energy, startEnergy, size, rotation, angularVelocity;
		public Color color;
	}
	public class ParticleEmitter : Component {
		public bool emit = true, enabled = true, useWorldSpace = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3, maxEnergy = 3, minEmission = 50, maxEmission = 50, emitterVelocityScale = 0.05f, angularVelocity, rndAngularVelocity;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		public Particle[] particles = new Particle[0];
		public int particleCount { get { return particles.Length; } }
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { particles = new Particle[0]; }
	}
	public class ParticleAnimator : Component { public bool autodestruct, doesAnimateColor; public Color[] colorAnimation = new Color[5]; }
	public class ParticleRenderer : Renderer { }

	public class ParticleSystem : Component {
		public float startDelay, startLifetime = 5, startSpeed = 5, startSize = 1, startRotation, playbackSpeed = 1, emissionRate = 10, duration = 5, time, gravityModifier;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true, enableEmission = true;
		public int maxParticles = 1000;
		bool playing, paused;
		public int particleCount { get { return 0; } }
		public bool isPlaying { get { return playing && !paused; } }
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !playing; } }
		public bool IsAlive() { return playing; }
		public bool IsAlive(bool withChildren) { return playing; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { playing = true; paused = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { playing = false; paused = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false); }
		public void Pause() { paused = true; }
		public void Pause(bool withChildren) { paused = true; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { }
		public void Simulate(float t) { }
	}
}
