/*
 * Steers the mob away from nearby obstacles. Two spheres are cast diagonally forward-left and
 * forward-right from leg height, and sideways speed is set to push away from the side that hits,
 * using the blackboard effort value. When repelFront is set, a forward cast against floor and
 * walls zeroes vertical speed.
 */
using UnityEngine;

public class RepelSidesAction : Node {
	public string effortName = "effort";
	private MobMovementController movement;
	public float legHeight = 0.35f;
	public float rayDistance = 0.5f;
	public float rayThickness = 0.66f;
	public float effortMultiplier = 1f;
	public bool repelFront;
	public float frontRayDistance = 0.5f;

	public RepelSidesAction() {

	}

	public override int run(Blackboard blackboard) {
		// The effort entry must hold a boxed float.
		float effort = (float)blackboard.things[effortName];

		Vector3 leg = new Vector3(blackboard.parent.transform.position.x, blackboard.parent.transform.position.y + legHeight, blackboard.parent.transform.position.z);

		// Adding right*-1 to forward gives a 45-degree diagonal; Ray normalizes the direction. The
		// Mob layer is included, so other mobs push back as well.
		bool left = Physics.SphereCast(new Ray(leg, (blackboard.parent.transform.right * -1) + blackboard.parent.transform.forward), rayThickness * 0.5F, rayDistance, LayerMaskHelper.OnlyIncluding(new int[] {
			Layers.Floor,
			Layers.Wall,
			Layers.Mob,
		}));
		bool right = Physics.SphereCast(new Ray(leg, (blackboard.parent.transform.right) + blackboard.parent.transform.forward), rayThickness * 0.5F, rayDistance, LayerMaskHelper.OnlyIncluding(new int[] {
			Layers.Floor,
			Layers.Wall,
			Layers.Mob,
		}));

		if (left || right) {
			effortMultiplier = 1f;
			// A left hit gives +effort, a right hit gives -effort, and both together cancel to 0;
			// for example, effort 2 with only the left blocked sets speed 2.
			blackboard.behaviour.setHorizontalSpeed((left ? effort * effortMultiplier : 0) - (right ? effort * effortMultiplier : 0));
		} else {
			// With no side hit, any earlier sideways speed is cleared.
			blackboard.behaviour.setHorizontalSpeed(0);
		}

		if (repelFront) {
			if (movement == null) {
				movement = blackboard.parent.GetComponent<MobMovementController>();
			}

			// The Mob layer is left out here, so only floor and wall geometry ahead stops forward
			// motion.
			if (Physics.SphereCast(new Ray(leg, blackboard.parent.transform.forward), rayThickness * 0.5F, frontRayDistance, LayerMaskHelper.OnlyIncluding(new int[] {
				Layers.Floor,
				Layers.Wall,
			}))) {
				blackboard.behaviour.setVerticalSpeed(0);
			}
		}

		return C.SUCCESS;
	}
}
