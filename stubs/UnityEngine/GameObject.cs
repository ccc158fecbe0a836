// Stand-in for the Unity engine (UnityEngine): GameObject (components, activity, tags, layers, lookup).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Holds one game object's component list, with its Transform added first, and reports every
	/// change to the Scene registry. Construction registers the object unless told not to.
	/// SetActive reports deactivation before the flag flips and activation after it. AddComponent
	/// wakes a MonoBehaviour at once when the object is live. Lookups skip destroyed components.
	/// </summary>
	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal bool inScene, keep, placeholder, selfActive = true;
		Transform tr;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool scene) {
			this.name = name;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			if (scene) Scene.register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return inScene && selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		internal bool live { get { return !destroyed && activeInHierarchy; } }

		public void SetActive(bool value) {
			if (selfActive == value) return;
			bool was = activeInHierarchy;
			if (!value) Scene.deactivating(this);
			selfActive = value;
			if (!was && activeInHierarchy) Scene.activated(this);
		}

		public Component AddComponent(Type t) {
			Component c = (Component)Activator.CreateInstance(t);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour mb && live) Scene.awake(mb);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() { foreach (Component c in comps) if (c is T x && !c.destroyed) return x; return default(T); }
		public T[] GetComponents<T>() { List<T> l = new List<T>(); foreach (Component c in comps) if (c is T x && !c.destroyed) l.Add(x); return l.ToArray(); }
		public T GetComponentInChildren<T>() {
			foreach (Transform t in tr.all()) if (t.gameObject.activeInHierarchy || !t.gameObject.inScene) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool inactive) {
			List<T> l = new List<T>();
			foreach (Transform t in tr.all()) if (inactive || t.gameObject.activeInHierarchy || !t.gameObject.inScene) l.AddRange(t.gameObject.GetComponents<T>());
			return l.ToArray();
		}

		public static GameObject Find(string name) {
			string first = name, rest = null;
			if (name.StartsWith("/")) name = name.Substring(1);
			int i = name.IndexOf('/');
			if (i >= 0) { first = name.Substring(0, i); rest = name.Substring(i + 1); } else first = name;
			foreach (GameObject g in Scene.objects) {
				if (g.name != first || !g.activeInHierarchy || g.destroyed) continue;
				if (rest == null) return g;
				Transform t = g.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}
