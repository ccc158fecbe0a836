// Stand-in for the Unity engine (UnityEngine): plain physics (bodies keep their values, casts and overlaps hit nothing).
using System;

namespace UnityEngine {
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static string LayerToName(int l) { return l == 0 ? "Default" : ""; }
		public static int NameToLayer(string n) { return n == "Default" ? 0 : -1; }
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity, centerOfMass, inertiaTensor;
		public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7, sleepVelocity, sleepAngularVelocity;
		public bool isKinematic, useGravity = true, freezeRotation, detectCollisions = true;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyConstraints constraints;
		public int solverIterationCount = 6;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode m) { AddForce(new Vector3(x, y, z), m); }
		public void AddForce(Vector3 f, ForceMode m) {
			if (isKinematic) return;
			switch (m) {
				case ForceMode.Force: velocity += f * Time.fixedDeltaTime / mass; break;
				case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				default: velocity += f; break;
			}
		}
		public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
		public void AddRelativeForce(Vector3 f, ForceMode m) { AddForce(transform.TransformDirection(f), m); }
		public void AddForceAtPosition(Vector3 f, Vector3 p) { AddForce(f, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode m) { AddForce(f, m); }
		public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
		public void AddTorque(Vector3 t, ForceMode m) {
			if (isKinematic) return;
			switch (m) {
				case ForceMode.Force: angularVelocity += t * Time.fixedDeltaTime / mass; break;
				case ForceMode.Acceleration: angularVelocity += t * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: angularVelocity += t / mass; break;
				default: angularVelocity += t; break;
			}
		}
		public void AddRelativeTorque(Vector3 t) { AddTorque(transform.TransformDirection(t)); }
		public void AddRelativeTorque(Vector3 t, ForceMode m) { AddTorque(transform.TransformDirection(t), m); }
		public void AddExplosionForce(float force, Vector3 pos, float radius) { }
		public void AddExplosionForce(float force, Vector3 pos, float radius, float up) { }
		public void AddExplosionForce(float force, Vector3 pos, float radius, float up, ForceMode m) { }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void WakeUp() { }
		public void Sleep() { }
		public bool IsSleeping() { return false; }
		public void SetDensity(float d) { }
	}

	public class PhysicMaterial : Object {
		public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness;
	}

	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public PhysicMaterial material, sharedMaterial;
		public Rigidbody attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public Vector3 ClosestPointOnBounds(Vector3 p) { Bounds b = bounds; return Vector3.Max(b.min, Vector3.Min(b.max, p)); }
		public bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
	}
	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}
	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds { get { float d = radius * 2 * transform.lossyScale.x; return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d)); } }
	}
	public class CapsuleCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		public int direction = 1;
		public override Bounds bounds {
			get {
				Vector3 s = new Vector3(radius * 2, radius * 2, radius * 2);
				s[direction] = Math.Max(height, radius * 2);
				return new Bounds(transform.TransformPoint(center), Vector3.Scale(s, transform.lossyScale));
			}
		}
	}
	public class MeshCollider : Collider { public Mesh sharedMesh; public bool convex, smoothSphereCollisions; }
	public class CharacterController : Collider {
		public float radius = 0.5f, height = 2, slopeLimit = 45, stepOffset = 0.3f;
		public Vector3 center, velocity;
		public bool isGrounded;
		public CollisionFlags Move(Vector3 motion) { transform.position += motion; return CollisionFlags.None; }
		public bool SimpleMove(Vector3 speed) { transform.position += speed * Time.deltaTime; return false; }
	}
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct SoftJointLimit { public float limit, spring, damper, bounciness; }
	public struct JointDrive { public float positionSpring, positionDamper, maximumForce; }
	public enum ConfigurableJointMotion { Locked, Limited, Free }
	public class Joint : Component {
		public Rigidbody connectedBody;
		public Vector3 anchor, axis = Vector3.right, connectedAnchor;
		public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
	}
	public class CharacterJoint : Joint {
		public Vector3 swingAxis = Vector3.up;
		public SoftJointLimit lowTwistLimit, highTwistLimit, swing1Limit, swing2Limit;
	}
	public class HingeJoint : Joint { public bool useLimits, useSpring, useMotor; }
	public class FixedJoint : Joint { }
	public class SpringJoint : Joint { public float spring, damper, minDistance, maxDistance; }
	public class ConfigurableJoint : Joint {
		public ConfigurableJointMotion xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion;
		public SoftJointLimit linearLimit, lowAngularXLimit, highAngularXLimit, angularYLimit, angularZLimit;
		public JointDrive xDrive, yDrive, zDrive, angularXDrive, angularYZDrive, slerpDrive;
		public Quaternion targetRotation = Quaternion.identity;
		public Vector3 targetPosition, targetVelocity, targetAngularVelocity, secondaryAxis = Vector3.up;
	}

	public struct RaycastHit {
		public Vector3 point, normal, barycentricCoordinate;
		public float distance;
		public int triangleIndex;
		public Vector2 textureCoord;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }
	public class Collision {
		public Vector3 relativeVelocity;
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public static class Physics {
		public const int DefaultRaycastLayers = -5, AllLayers = -1, IgnoreRaycastLayer = 4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
		public static void IgnoreLayerCollision(int a, int b) { }
		public static void IgnoreLayerCollision(int a, int b, bool ignore) { }
		public static bool Raycast(Vector3 o, Vector3 d) { return false; }
		public static bool Raycast(Vector3 o, Vector3 d, float dist) { return false; }
		public static bool Raycast(Vector3 o, Vector3 d, float dist, int mask) { return false; }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit, float dist) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit, float dist, int mask) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray r) { return false; }
		public static bool Raycast(Ray r, float dist) { return false; }
		public static bool Raycast(Ray r, float dist, int mask) { return false; }
		public static bool Raycast(Ray r, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray r, out RaycastHit hit, float dist) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray r, out RaycastHit hit, float dist, int mask) { hit = new RaycastHit(); return false; }
		public static RaycastHit[] RaycastAll(Ray r) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray r, float dist) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray r, float dist, int mask) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 o, Vector3 d, float dist) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 o, Vector3 d, float dist, int mask) { return new RaycastHit[0]; }
		public static bool Linecast(Vector3 a, Vector3 b) { return false; }
		public static bool Linecast(Vector3 a, Vector3 b, int mask) { return false; }
		public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit, int mask) { hit = new RaycastHit(); return false; }
		public static bool SphereCast(Vector3 o, float r, Vector3 d, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool SphereCast(Vector3 o, float r, Vector3 d, out RaycastHit hit, float dist) { hit = new RaycastHit(); return false; }
		public static bool SphereCast(Vector3 o, float r, Vector3 d, out RaycastHit hit, float dist, int mask) { hit = new RaycastHit(); return false; }
		public static bool SphereCast(Ray ray, float r) { return false; }
		public static bool SphereCast(Ray ray, float r, float dist) { return false; }
		public static bool SphereCast(Ray ray, float r, float dist, int mask) { return false; }
		public static bool SphereCast(Ray ray, float r, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool SphereCast(Ray ray, float r, out RaycastHit hit, float dist) { hit = new RaycastHit(); return false; }
		public static bool SphereCast(Ray ray, float r, out RaycastHit hit, float dist, int mask) { hit = new RaycastHit(); return false; }
		public static RaycastHit[] SphereCastAll(Ray ray, float r) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Ray ray, float r, float dist) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Ray ray, float r, float dist, int mask) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Vector3 o, float r, Vector3 d) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Vector3 o, float r, Vector3 d, float dist) { return new RaycastHit[0]; }
		public static RaycastHit[] SphereCastAll(Vector3 o, float r, Vector3 d, float dist, int mask) { return new RaycastHit[0]; }
		public static Collider[] OverlapSphere(Vector3 p, float r) { return new Collider[0]; }
		public static Collider[] OverlapSphere(Vector3 p, float r, int mask) { return new Collider[0]; }
		public static bool CheckSphere(Vector3 p, float r) { return false; }
		public static bool CheckSphere(Vector3 p, float r, int mask) { return false; }
		public static bool CheckCapsule(Vector3 a, Vector3 b, float r) { return false; }
		public static bool CheckCapsule(Vector3 a, Vector3 b, float r, int mask) { return false; }
	}
}
