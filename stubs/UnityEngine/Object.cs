// Stand-in for the Unity engine (UnityEngine): Object with the engine's null semantics, Component, Behaviour, MonoBehaviour.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int nextId = 1;
		internal bool destroyed, destroyPending;
		int id = nextId++;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }
		internal void newId() { id = nextId++; }

		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object o) { Scene.destroy(o); }
		/// <summary>
		/// Unity keeps only root objects and warns for any other; this stub instead marks the root
		/// of whatever hierarchy o belongs to.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) {
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) { return Scene.instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Scene.instantiate(original, position, rotation); }
	}


	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public Light light { get { return go.light; } }
		public AudioSource audio { get { return go.audio; } }
		public Animation animation { get { return go.animation; } }
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour mb && go != null && go.live && mb.awoken) Scene.call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		internal void setEnabledRaw(bool v) { on = v; }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public void Invoke(string method, float time) { Scene.invokes.Add(new Scene.Invocation { owner = this, method = method, due = Time.time + time }); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.start(this, routine); }
		public void StopAllCoroutines() { Coroutine.stopAll(this); }
	}
}
