/*
 * Switches a target object and its whole child hierarchy between active and inactive, based on
 * whether the avatar is within 11 units and on trigger enter and exit by colliders tagged
 * Activator. Start first marks the hierarchy inactive, then starts a loop through CR that checks
 * the distance every 0.5 to 1 seconds. activate records each object's last state and does work
 * only when that state changes: it toggles furniture sounds and trigger sounds, and removes the
 * ragdoll after enough active time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Activator : MonoBehaviour {
	
	/// <summary>
	/// Last state applied to each object in the hierarchy, which lets activate skip objects whose
	/// state already matches.
	/// </summary>
	private Dictionary<GameObject, bool> activated = new Dictionary<GameObject, bool>();
	public GameObject target;
	
	private Dictionary<Rigidbody, Rigidbody> excludedRigidBodies = new Dictionary<Rigidbody, Rigidbody>();
	public bool toggleRigidBodies = true;
	public bool toggleTriggerSound = false;
	public bool deactivateTriggerSound = true;
	
	public bool toggleRagdoll = false;
	private float timeActive = 0;
	
	/// <summary>
	/// Compared as a square (11 becomes 121), so each check needs no square root.
	/// </summary>
	private float activateDistance = 11;
	private float activateDistanceSq;
	private GameObject avatar;

	// Use this for initialization
	void Start () {
		activateDistanceSq = activateDistance * activateDistance;
		if (collider != null) {
			Debug.LogError("Destroy collider: " + target.name);
			Destroy(collider);
		}
		
		avatar = GameObject.Find("avatar");
		
		// firstTime is true only here; it is when kinematic bodies are recorded and when ragdoll
		// removal is skipped.
		activate(target, false, true);
		CR.getInstance().startCoroutine(updateLoop);
	}
	
	IEnumerator updateLoop() {
		// Unity's destroyed-object comparison makes this false once the component is destroyed,
		// which ends the loop.
		while (this != null) {
			if (avatar != null) {
				bool active = (avatar.transform.position - target.transform.position).sqrMagnitude <= activateDistanceSq;
				activate(target, active);
			}
			yield return new WaitForSeconds(Random.Range(0.5f, 1f));
		}
	}
		
	// Update is called once per frame
	void Update () {
		// Start's activate call adds the target's key before any Update runs, so this lookup finds
		// it.
		if (toggleRagdoll && activated[target]) {
			timeActive += Time.deltaTime;	
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Activator") {
			activate(target, true);
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag == "Activator") {
			activate(target, false);
		}
	}
	
	IEnumerator activateLater() {
		activate(target, true);
		yield return null;
	}
	
	void activate(GameObject obj, bool active, bool firstTime = false) {
		// A missing key counts as a change, so the first call always applies settings; a call with
		// an unchanged state returns without visiting the children.
		if (!activated.ContainsKey(obj) || (activated[obj] != active)) {
			
			if (!activated.ContainsKey(obj)) {
				activated.Add(obj, active);
			} else {
				activated[obj] = active;
			}
			
			if (toggleRigidBodies && obj.rigidbody != null) {
				if (firstTime && obj.rigidbody.isKinematic) {
					excludedRigidBodies.Add(obj.rigidbody, obj.rigidbody);
				}
				FurnitureSound fs = obj.rigidbody.gameObject.GetComponent<FurnitureSound>();
				if (!active) {
					if (fs != null) {
						fs.disabled = true;
					}
				} else {
					if (fs != null) {
						fs.disable();
					}
				}
			}
			
			if (toggleTriggerSound) {
				TriggerSound ts = obj.GetComponent<TriggerSound>();
				if (ts != null) {
					if (active) {
						ts.enable();
					} else if (deactivateTriggerSound) {
						ts.disable();
					}
				}
			}
			
			if (toggleRagdoll) {
				// The ragdoll is removed only on a later deactivation, after Update has counted at
				// least 2 seconds of active time.
				if (!active && !firstTime && timeActive >= 2) {
					Ragdoll ragdoll = obj.GetComponent<Ragdoll>();
					if (ragdoll != null) {
						ragdoll.deRagdollify();
					}
				}
			}
			
			// Recurses depth first with the same flags, so each descendant gets its own dictionary
			// entry and its own change check.
			int childs = obj.transform.childCount;
			for (int i = 0; i < childs; i++) {
				GameObject child = obj.transform.GetChild(i).gameObject;
				activate(child, active, firstTime);
			}
		}
	}
}
