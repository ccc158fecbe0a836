// Stand-in for the Unity engine (UnityEngine): the scene registry, frame loop, coroutines, Invoke, Time and the Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Runs a simulated frame loop. Host clears all static state and drives Scene.frame, which
	/// moves Time on by 1/60 s and rolls Input. It then calls Start, FixedUpdate, Update, due
	/// coroutines, due Invoke calls, ticks and LateUpdate. After those it carries out deferred
	/// destroys and any pending level load, then compacts the lists. Callbacks are found by name
	/// through reflection and cached per type.
	/// </summary>
	public static class Host {
		public static Action SceneBuilder;
		public static Action FrameHook;
		public static bool QuitRequested { get; internal set; }
		public static void Reset() {
			foreach (GameObject g in Scene.objects.ToArray()) Scene.kill(g, false);
			Scene.objects.Clear();
			Scene.behaviours.Clear();
			Scene.invokes.Clear();
			Scene.pending.Clear();
			Scene.loadPending = false;
			Coroutine.all.Clear();
			Tick.clear();
			Time.reset();
			Input.reset();
			Random.reset();
			QuitRequested = false;
			QualitySettings.reset();
			AudioListener.volume = 1;
			RenderSettings.reset();
			PlayerPrefs.load();
			Resources.reset();
			Screen.reset();
		}
		public static void LoadScene0() { Scene.loadLevel(); }
		public static void Frame() { Scene.frame(); }
		public static void Run(float seconds) { int n = Mathf.RoundToInt(seconds * 60); for (int i = 0; i < n; i++) Scene.frame(); }
		public static void PressKey(KeyCode key) { Input.press(key); }
	}

	public static class Time {
		public static float time, deltaTime, realtimeSinceStartup;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		internal static int frameCount;
		internal static float fixedTime;
		static double clock, realClock;
		internal static void reset() {
			time = deltaTime = realtimeSinceStartup = fixedTime = 0;
			clock = realClock = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1;
			frameCount = 0;
		}
		internal static void advance() {
			// Unity measures deltaTime from real frame time, but here every frame lasts exactly
			// 1/60 s scaled by timeScale, so runs are repeatable.
			deltaTime = 1f / 60 * timeScale;
			clock += 1.0 / 60 * timeScale;
			realClock += 1.0 / 60;
			time = (float)clock;
			realtimeSinceStartup = (float)realClock;
			frameCount++;
		}
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal static readonly List<Coroutine> all = new List<Coroutine>();
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal float resumeAt;
		internal Coroutine waitOn;
		internal int steppedFrame = -1;

		internal static Coroutine start(MonoBehaviour owner, IEnumerator e) {
			Coroutine c = new Coroutine { owner = owner };
			if (e == null) { c.done = true; return c; }
			c.stack.Push(e);
			all.Add(c);
			c.step();
			return c;
		}
		internal static void stopAll(MonoBehaviour owner) { foreach (Coroutine c in all) if (c.owner == (object)owner) c.done = true; }

		internal bool ready() {
			if (done) return false;
			if (waitOn != null) { if (!waitOn.done) return false; waitOn = null; }
			return Time.time >= resumeAt - 1e-5f;
		}
		internal void step() {
			steppedFrame = Time.frameCount;
			resumeAt = 0;
			while (!done) {
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); } catch (Exception ex) { Debug.LogException(ex); done = true; break; }
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator ie) { stack.Push(ie); continue; }
				if (y is Coroutine co) { if (co.done) continue; waitOn = co; return; }
				if (y is WaitForSeconds w) { resumeAt = Time.time + w.seconds; return; }
				// Unlike Unity, any other yielded value, including other YieldInstruction types,
				// just resumes the coroutine on the next frame.
				return;
			}
			all.Remove(this);
			foreach (Coroutine c in all.ToArray()) if (c.waitOn == this && !c.done) { c.waitOn = null; if (c.ready()) c.step(); }
		}
		internal static void runDue() {
			foreach (Coroutine c in all.ToArray()) {
				if (c.done) { all.Remove(c); continue; }
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; all.Remove(c); continue; }
				if (c.steppedFrame != Time.frameCount && c.ready()) c.step();
			}
		}
	}

	internal static class Scene {
		internal class Invocation { public MonoBehaviour owner; public string method; public float due; }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> pending = new List<Object>();
		internal static bool loadPending;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool dirty;

		internal static void register(GameObject g) { g.inScene = true; objects.Add(g); }

		internal static MethodInfo find(Type t, string name) {
			(Type, string) key = (t, name);
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type x = t; x != null && m == null; x = x.BaseType)
				foreach (MethodInfo mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; if (mi.GetParameters().Length == 0) break; }
			methods[key] = m;
			return m;
		}
		internal static object callMethod(MonoBehaviour mb, string name, object arg) {
			MethodInfo m = find(mb.GetType(), name);
			if (m == null) return null;
			try {
				return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { arg }, null);
			} catch (Exception ex) { Debug.LogException(ex); return null; }
		}
		internal static void call(MonoBehaviour mb, string name) {
			MethodInfo m = find(mb.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return;
			object r;
			try { r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null); } catch (Exception ex) { Debug.LogException(ex); return; }
			if (r is IEnumerator e) mb.StartCoroutine(e);
		}

		internal static void awake(MonoBehaviour mb) {
			if (!mb.awoken) { mb.awoken = true; behaviours.Add(mb); call(mb, "Awake"); }
			if (mb.enabled && mb.go.live && !mb.destroyed) call(mb, "OnEnable");
		}
		internal static void activated(GameObject g) {
			foreach (Transform t in g.transform.all())
				foreach (Component c in t.gameObject.comps.ToArray())
					if (c is MonoBehaviour mb && t.gameObject.live && !c.destroyed) awake(mb);
		}
		internal static void deactivating(GameObject g) { if (g.activeInHierarchy) lostActive(g); }
		internal static void lostActive(GameObject g) {
			foreach (Transform t in g.transform.all())
				foreach (Component c in t.gameObject.comps.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !c.destroyed) {
						if (mb.enabled) call(mb, "OnDisable");
						mb.StopAllCoroutines();
					}
		}

		internal static void destroy(Object o) {
			if ((object)o == null || o.destroyed) return;
			if (!o.destroyPending) { o.destroyPending = true; pending.Add(o); }
		}
		internal static void destroyNow(Object o) {
			if ((object)o == null || o.destroyed) return;
			if (o is GameObject g) kill(g, true);
			else if (o is Component c) {
				// Unity refuses to destroy a Transform and logs an error, but this stub skips it
				// silently.
				if (c is Transform) return;
				if (c is MonoBehaviour mb && mb.awoken) {
					if (mb.enabled && c.go.live) call(mb, "OnDisable");
					call(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.go.comps.Remove(c);
				dirty = true;
			} else o.destroyed = true;
		}
		internal static void kill(GameObject g, bool callbacks) {
			if (g.destroyed) return;
			List<Transform> all = g.transform.all();
			if (callbacks)
				foreach (Transform t in all)
					foreach (Component c in t.gameObject.comps.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && !c.destroyed) {
							if (mb.enabled && t.gameObject.live) call(mb, "OnDisable");
							call(mb, "OnDestroy");
						}
			if (g.transform.par != null) g.transform.par.kids.Remove(g.transform);
			g.transform.par = null;
			foreach (Transform t in all) {
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.comps) c.destroyed = true;
			}
			dirty = true;
		}

		internal static void loadLevel() {
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.par == null && !g.keep) kill(g, true);
			compact();
			if (Host.SceneBuilder != null) Host.SceneBuilder();
		}

		internal static void frame() {
			Time.advance();
			Input.update();
			if (Host.FrameHook != null) {
				try { Host.FrameHook(); } catch (Exception ex) { Debug.LogException(ex); }
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && !mb.destroyed && mb.enabled && mb.go.live) {
					mb.started = true;
					call(mb, "Start");
				}
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time) {
				Time.fixedTime += Time.fixedDeltaTime;
				float d = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				each("FixedUpdate");
				Time.deltaTime = d;
			}
			each("Update");
			Coroutine.runDue();
			foreach (Invocation i in invokes.ToArray()) {
				if (i.due > Time.time + 1e-5f) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (!i.owner.go.activeInHierarchy) continue;
				invokes.Remove(i);
				callMethod(i.owner, i.method, null);
			}
			Tick.run();
			each("LateUpdate");
			while (pending.Count > 0) {
				Object[] l = pending.ToArray();
				pending.Clear();
				foreach (Object o in l) destroyNow(o);
			}
			if (loadPending) {
				loadPending = false;
				try { loadLevel(); } catch (Exception ex) { Debug.LogException(ex); }
			}
			compact();
		}
		// Destroyed objects leave the lists here, once per frame.
		internal static void compact() {
			if (!dirty) return;
			dirty = false;
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
		}
		static void each(string name) {
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.enabled && mb.go.live) call(mb, name);
		}

		// A deep copy of the hierarchy; references into the copied hierarchy point at the copies. Awake runs once it is placed.
		internal static Object instantiate(Object original, Vector3? position, Quaternion? rotation) {
			if (original is Component c) {
				GameObject g = (GameObject)instantiate(c.gameObject, position, rotation);
				return g.comps[c.gameObject.comps.IndexOf(c)];
			}
			if (!(original is GameObject src)) {
				Object copy = (Object)cloneShallow(original);
				copy.newId();
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Transform> srcAll = src.transform.all();
			foreach (Transform t in srcAll) {
				GameObject s = t.gameObject;
				GameObject d = new GameObject(s.name, false);
				d.tag = s.tag; d.layer = s.layer; d.placeholder = s.placeholder; d.selfActive = s.selfActive;
				map[s] = d;
				map[t] = d.transform;
				d.transform.localPosition = t.localPosition;
				d.transform.localRotation = t.localRotation;
				d.transform.localScale = t.localScale;
				foreach (Component sc in s.comps) {
					if (sc is Transform || sc.destroyed) continue;
					Component dc = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(sc.GetType());
					dc.go = d;
					dc.newId();
					d.comps.Add(dc);
					map[sc] = dc;
				}
			}
			foreach (Transform t in srcAll) {
				Transform d = (Transform)map[t];
				foreach (Transform k in t.kids) { Transform dk = (Transform)map[k]; dk.par = d; d.kids.Add(dk); }
			}
			foreach (KeyValuePair<object, object> p in map)
				if (p.Key is Component sc && !(sc is Transform)) copyFields(sc, (Component)p.Value, map);
			GameObject root = (GameObject)map[src];
			root.name = src.name + "(Clone)";
			if (position != null) { root.transform.localPosition = position.Value; root.transform.localRotation = rotation.Value; }
			foreach (Transform t in root.transform.all()) register(t.gameObject);
			if (root.activeInHierarchy) activated(root);
			return root;
		}
		static object cloneShallow(object o) {
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		}
		static void copyFields(Component s, Component d, Dictionary<object, object> map) {
			if (s is Behaviour bs) ((Behaviour)d).setEnabledRaw(bs.enabled);
			// Unlike Unity, which copies only serialized fields, this copies every instance field
			// declared below MonoBehaviour, including private and non-serialized ones.
			for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(d, remap(f.GetValue(s), map));
		}
		/// <summary>
		/// Only references to copied objects are redirected, and arrays and List&lt;T&gt; are
		/// copied one level deep. Any other reference, such as a nested serializable class, stays
		/// shared with the original, whereas Unity gives the clone its own copy.
		/// </summary>
		static object remap(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Array a) {
				Array b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) { object e = b.GetValue(i); if (e != null && map.TryGetValue(e, out object me)) b.SetValue(me, i); }
				return b;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList src = (IList)v, dst = (IList)Activator.CreateInstance(t);
				foreach (object e in src) dst.Add(e != null && map.TryGetValue(e, out object me) ? me : e);
				return dst;
			}
			return v;
		}
	}
}
