using UnityEngine;

public class WhackObstaclesAction : Node {
	
	public float rayThickness = 0.66f;
	public float rayDistance = 0.5f;
	public float footHeight = 0.05f;
	
	private MobMovementController movement;
	
	public WhackObstaclesAction(){
	}
	
	
	public override int run(Blackboard blackboard){
		// The controller is looked up once and cached, so the node assumes it stays on the same
		// parent.
		if (movement == null) {
			movement = blackboard.parent.GetComponent<MobMovementController>();
		}
		
		// shouldn't smash things if he's barely moving
		if (movement.verticalSpeed > 0) {
			Vector3 foot = new Vector3(blackboard.parent.transform.position.x, blackboard.parent.transform.position.y + footHeight, blackboard.parent.transform.position.z);
			
			// getting everything in the way
			RaycastHit[] hits = Physics.SphereCastAll(new Ray(foot, blackboard.parent.transform.forward), rayThickness * 0.5f, rayDistance, LayerMaskHelper.OnlyIncluding(Layers.DYNAMIC_ENVIRONMENT));
			
			foreach (RaycastHit hit in hits) {
				Rigidbody body = hit.collider.attachedRigidbody;
				
				// discarding objects that are too light
				if (body != null && body.mass >= 1) {
					GameObject obstacle = hit.collider.gameObject;
					
					// found only big/small objets in path, if there's something else in there might still be carried
					if (obstacle.tag == TinyKeepGame.SMALL_OBSTACLE_TAG || obstacle.tag == TinyKeepGame.LARGE_OBSTACLE_TAG) {
						// kicking will be carried as priority
						return C.SUCCESS;
					}
				}
			}
		}
		
		return C.FAIL;
	}
	
}
