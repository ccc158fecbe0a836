// Stand-in for the Unity engine (UnityEngine): plain physics (bodies keep their values, casts and overlaps hit nothing).

namespace UnityEngine {
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	// Nothing is simulated: forces change the velocities, which nothing integrates.
	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;
		public void AddForce(Vector3 f, ForceMode m) { if (!isKinematic) velocity += change(f, m); }
		public void AddForce(float x, float y, float z, ForceMode m) { AddForce(new Vector3(x, y, z), m); }
		/// <summary>
		/// The point p is ignored, so an off-centre force gives no spin here, unlike Unity, which
		/// also adds torque from the offset.
		/// </summary>
		public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode m) { AddForce(f, m); }
		public void AddTorque(Vector3 t, ForceMode m) { if (!isKinematic) angularVelocity += change(t, m); }
		Vector3 change(Vector3 f, ForceMode m) {
			switch (m) {
				case ForceMode.Force: return f * Time.fixedDeltaTime / mass;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}
		/// <summary>
		/// WakeUp does nothing and IsSleeping always answers false, where Unity tracks which bodies
		/// are asleep.
		/// </summary>
		public void WakeUp() { }
		public bool IsSleeping() { return false; }
	}

	public class Collider : Component {
		public bool isTrigger;
		public PhysicMaterial material;
		public Rigidbody attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
	}
	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
	}
	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
	}
	public class CapsuleCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		public int direction = 1;
	}
	public class PhysicMaterial : Object { }
	public class MeshCollider : Collider { public Mesh sharedMesh; public bool convex; }
	public class Mesh : Object { }

	public struct SoftJointLimit { }
	public class Joint : Component {
		public Rigidbody connectedBody;
		public Vector3 anchor, axis = Vector3.right;
		public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
	}
	public class CharacterJoint : Joint {
		public Vector3 swingAxis = Vector3.up;
		public SoftJointLimit lowTwistLimit, highTwistLimit, swing1Limit, swing2Limit;
	}
	public class ConfigurableJoint : Joint {
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	public class Collision {
		public Vector3 relativeVelocity;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics {
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
		public static bool Raycast(Vector3 o, Vector3 d, float dist, int mask) { return false; }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit, float dist, int mask) { hit = new RaycastHit(); return false; }
		public static bool Linecast(Vector3 a, Vector3 b, int mask) { return false; }
		public static bool SphereCast(Vector3 o, float r, Vector3 d, out RaycastHit hit, float dist, int mask) { hit = new RaycastHit(); return false; }
		public static bool SphereCast(Ray ray, float r, float dist, int mask) { return false; }
		public static RaycastHit[] SphereCastAll(Ray ray, float r, float dist, int mask) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Vector3 o, float r, Vector3 d, float dist, int mask) { return new RaycastHit[0]; }
		public static Collider[] OverlapSphere(Vector3 p, float r, int mask) { return new Collider[0]; }
	}
}
