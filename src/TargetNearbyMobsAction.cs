/*
 * Builds the list of mobs this mob can sense and stores it under targetsName. Every activated mob
 * of each name in targetNames, other than the parent itself, is added when it is within
 * touchingDistance. It is also added when it is within maximumEyesight, inside half the fov angle
 * of the facing direction on the ground plane, and not hidden by floor or wall. Succeeds when the
 * list is not empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TargetNearbyMobsAction : Node {
	public string[] targetNames;
	public string targetsName = "targets";
	public float touchingDistance = 0.7f;
	public string fovName = "fov";
	public float maximumEyesight = 7.0f;
	public float eyesightHeight = 1.2f;

	private GameState gameState;

	public TargetNearbyMobsAction() {

	}

	void Start() {
		gameState = GameObject.Find("Game World").GetComponent<GameState>();
	}

	public override int run(Blackboard blackboard) {
		List<GameObject> targets;
		// The list is created once and reused, cleared on each run.
		if (!blackboard.things.ContainsKey(targetsName)) {
			targets = new List<GameObject>();
			blackboard.things[targetsName] = targets;
		}

		targets = (List<GameObject>)blackboard.things[targetsName];
		targets.Clear();

		Vector3 eye = new Vector3(blackboard.parent.transform.position.x, blackboard.parent.transform.position.y + eyesightHeight, blackboard.parent.transform.position.z);

		foreach (String targetName in targetNames) {
			List<GameObject> activatedMobs = gameState.getActivatedMobs(targetName);
			foreach (GameObject mob in activatedMobs) {
				if (mob != blackboard.parent) {
					// Both points use the same height offset, so the line runs from eye to eye.
					Vector3 target = new Vector3(mob.transform.position.x, mob.transform.position.y + eyesightHeight, mob.transform.position.z);
					Vector3 tar = target - eye;
					// Squared distances are compared with squared limits; with defaults, touching
					// means within 0.49 (0.7 units) and sight means within 49 (7 units). Touching
					// mobs skip the angle and wall tests.
					float distance = tar.sqrMagnitude;
					float touchingDist = touchingDistance * touchingDistance;
					if (distance <= touchingDist) {
						// the enemy has nearly touching us
						targets.Add(mob);
					} else {
						float maxDist = maximumEyesight * maximumEyesight;
						if (distance < maxDist) {
							// line of sight of eyesight height
							Vector3 normalized = tar.normalized;

							// Only x and z are used, so height does not affect the angle; for
							// example, a fov of 90 accepts mobs up to 45 degrees to either side.
							float angle = Vector2.Angle(
								new Vector2(blackboard.parent.transform.forward.x, blackboard.parent.transform.forward.z), 
								new Vector2(normalized.x, normalized.z));
							// The fov entry must be a boxed float in degrees.
							if (angle <= (float)blackboard.things[fovName] * 0.5F) {
								// have to make sure the enemy is not behind a wall
								if (!Physics.Linecast(eye, target, LayerMaskHelper.OnlyIncluding(new int[] {
									Layers.Floor,
									Layers.Wall,
								}))) {
									targets.Add(mob);
								}
							}
						}
					}
				}
			}
		}

		return targets.Count > 0 ? C.SUCCESS : C.FAIL;
	}
}
