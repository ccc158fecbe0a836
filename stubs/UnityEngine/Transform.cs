// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, local and world placement).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		internal Transform par;
		internal readonly List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform() { }

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == par) return;
			Vector3 pos = position, sc = lossyScale;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			if (par != null) par.kids.Remove(this);
			par = p;
			if (p != null) p.kids.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(div(sc.x, ps.x), div(sc.y, ps.y), div(sc.z, ps.z));
			}
			bool now = go.activeInHierarchy;
			if (was && !now) Scene.lostActive(go);
			else if (!was && now) Scene.activated(go);
		}
		static float div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int i) { return kids[i]; }
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
		internal List<Transform> all() {
			List<Transform> l = new List<Transform> { this };
			for (int i = 0; i < l.Count; i++) l.AddRange(l[i].kids);
			return l;
		}

		public Transform Find(string path) {
			Transform t = this;
			foreach (string n in path.Split('/')) {
				Transform next = null;
				foreach (Transform k in t.kids) if (k.go.name == n && !k.go.destroyed) { next = k; break; }
				// Under a placeholder object a missing child is made on the spot, itself a
				// placeholder, so the path goes on instead of failing; Unity returns null for any
				// missing name.
				if (next == null && t.go.placeholder) {
					GameObject g = new GameObject(n, t.go.inScene);
					g.placeholder = true;
					g.transform.par = t;
					t.kids.Add(g.transform);
					next = g.transform;
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public Vector3 position {
			get { return par == null ? localPosition : par.TransformPoint(localPosition); }
			set { localPosition = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return par == null ? localRotation : par.rotation * localRotation; }
			set { localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 lossyScale { get { return par == null ? localScale : Vector3.Scale(par.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 l = localPosition + localRotation * Vector3.Scale(localScale, p);
			return par == null ? l : par.TransformPoint(l);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 l = par == null ? p : par.InverseTransformPoint(p);
			l = Quaternion.Inverse(localRotation) * (l - localPosition);
			return new Vector3(div(l.x, localScale.x), div(l.y, localScale.y), div(l.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 d) { Translate(d, Space.Self); }
		public void Translate(Vector3 d, Space s) { position += s == Space.Self ? TransformDirection(d) : d; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(Vector3 e) { localRotation = localRotation * Quaternion.Euler(e); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space s) {
			if (s == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 p) { LookAt(p, Vector3.up); }
		public void LookAt(Vector3 p, Vector3 worldUp) { Vector3 d = p - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp); }
	}
}
