/*
 * Checks whether a wanted mob is straight ahead. A sphere of radius 0.5 is cast forward from
 * eyesightHeight for up to maximumEyesight. The closest floor or mob collider it hits must belong
 * to a Mob whose name or groupName appears in targetNames.
 */
using UnityEngine;
using System;

public class MobInAimCondition : Node {
	public string[] targetNames;
	public float eyesightHeight = 0.5f;
	public float maximumEyesight = 7.0f;

	public MobInAimCondition() {

	}

	public override int run(Blackboard blackboard) {
		Vector3 eyesight = new Vector3(blackboard.parent.transform.position.x, blackboard.parent.transform.position.y + eyesightHeight, blackboard.parent.transform.position.z);
		RaycastHit hit;
		
		// Floor is in the mask, so ground that is nearer than a mob is hit first and makes the
		// check fail.
		if (Physics.SphereCast(eyesight, 0.5f, blackboard.parent.transform.forward, out hit, maximumEyesight, LayerMaskHelper.OnlyIncluding(new int[] {
			Layers.Floor,
			Layers.Mob,
		}))) {
			// targeting enemy
			if (hit.collider.attachedRigidbody != null) {
				// The Mob is read from the rigidbody's object, so a collider without an attached
				// rigidbody never counts.
				Mob mob = hit.collider.attachedRigidbody.gameObject.GetComponent<Mob>();
				if (mob != null) {
					if (Array.IndexOf(targetNames, mob.name) != -1 || Array.IndexOf(targetNames, mob.groupName) != -1) {
						// The red debug ray is drawn only when a target is found.
						Debug.DrawRay(eyesight, blackboard.parent.transform.forward * maximumEyesight, Color.red);
						return C.SUCCESS;
					}
				}
			}
		}

		return C.FAIL;
	}
}
