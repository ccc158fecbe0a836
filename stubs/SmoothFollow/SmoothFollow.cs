// Stand-in for the SmoothFollow camera script: after everything has moved, the camera eases its copy of
// the target's pose (effectivePosition, effectiveRotation) toward the target at rotationDamping, eases
// its distance and height toward the wanted ones, and sits that far behind and above the eased pose,
// looking at it.
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 2f;
	public float height = 2.5f;
	public float heightDamping = 0.5f;
	public float distanceDamping = 0.5f;
	public float rotationDamping = 7f;
	public Vector3 effectivePosition;
	public Quaternion effectiveRotation = Quaternion.identity;

	float currentDistance;
	float currentHeight;

	void Awake() {
		currentDistance = distance;
		currentHeight = height;
	}

	void LateUpdate() {
		if (target == null) return;
		float dt = Time.deltaTime;
		effectivePosition = Vector3.Lerp(effectivePosition, target.position, rotationDamping * dt);
		effectiveRotation = Quaternion.Slerp(effectiveRotation, target.rotation, rotationDamping * dt);
		currentDistance = Mathf.Lerp(currentDistance, distance, distanceDamping * dt);
		currentHeight = Mathf.Lerp(currentHeight, height, heightDamping * dt);
		Quaternion heading = Quaternion.Euler(0, effectiveRotation.eulerAngles.y, 0);
		transform.position = effectivePosition - heading * Vector3.forward * currentDistance + Vector3.up * currentHeight;
		transform.LookAt(effectivePosition);
	}
}
