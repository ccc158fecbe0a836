/*
 * Stores the scene object named avatar under targetName, then succeeds.
 */
using UnityEngine;

public class TargetAvatarAction : Node {
	public string targetName = "avatar";
	private GameObject avatar;

	public TargetAvatarAction() {

	}

	public override int run(Blackboard blackboard) {
		// The Find runs again only while the cached reference is null.
		if (avatar == null) {
			avatar = GameObject.Find("avatar");
		}
		blackboard.things[targetName] = avatar;
		return C.SUCCESS;
	}
}
