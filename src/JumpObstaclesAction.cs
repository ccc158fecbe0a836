/*
 * While vertical speed is positive, sweeps a sphere forward from just above the feet; if it hits
 * an object tagged SmallObstacle, the mob sprints and jumps half the time. Every other outcome
 * turns sprint off.
 */
using UnityEngine;
using System;

public class JumpObstaclesAction : Node {
	private MobMovementController movement;
	public float footHeight = 0.05f;
	public float rayDistance = 0.5f;
	public float rayThickness = 0.66f;

	public JumpObstaclesAction() {

	}

	public override int run(Blackboard blackboard) {
		if (movement == null) {
			movement = blackboard.parent.GetComponent<MobMovementController>();
		}

		bool hasJumped = false;
		if (movement.verticalSpeed > 0) {
			Vector3 bottom = new Vector3(blackboard.parent.transform.position.x, blackboard.parent.transform.position.y + footHeight, blackboard.parent.transform.position.z);


			// The sphere radius is half of rayThickness (0.33 with defaults) and it travels
			// rayDistance (0.5) against the floor and wall layers only.
			RaycastHit[] hits = Physics.SphereCastAll(new Ray(bottom, blackboard.parent.transform.forward), rayThickness * 0.5f, rayDistance, LayerMaskHelper.OnlyIncluding(new int[] {
				Layers.Floor,
				Layers.Wall,
			}));

			foreach (RaycastHit hit in hits) {
				if (hit.collider.gameObject.tag == "SmallObstacle") {
					// 50% chance to jump
					if (UnityEngine.Random.Range(0f, 1f) <= 0.5f) {
						blackboard.behaviour.sprint();
						blackboard.behaviour.jump();
						hasJumped = true;
					}

					// Only the first SmallObstacle in the hit array is considered, so a failed
					// roll does not go on to later hits.
					break;
				}
			}
		}

		// This also stops a sprint left over from an earlier jump.
		if (!hasJumped) {
			blackboard.behaviour.unsprint();
		}

		return C.SUCCESS;
	}
}
