/*
 * Damages mobs and the player touching this body from the front, at most once per half second.
 */
using UnityEngine;

public class FattyDamage : MonoBehaviour {

	public bool isEnabled;

	bool hurtCooldown;

	void OnCollisionEnter (Collision c){
		if(isEnabled){
            if (c.collider.attachedRigidbody != null) {
                if (c.collider.attachedRigidbody.tag == "Mob" || c.collider.attachedRigidbody.tag == "Player") {
					hurt(c.collider.attachedRigidbody.gameObject);
				}
			}
		}
	}

	void OnCollisionStay (Collision c){
		if(isEnabled){
            if (c.collider.attachedRigidbody != null) {
                if (c.collider.attachedRigidbody.tag == "Mob" || c.collider.attachedRigidbody.tag == "Player") {
					hurt(c.collider.attachedRigidbody.gameObject);
				}
			}
		}
	}

	void hurt(GameObject obj){
		if(!hurtCooldown){
			Vector3 difference=(obj.transform.position - gameObject.transform.position).normalized;
			// This is the angle on the XZ plane between the facing and the direction to the
			// victim. Over 37.5 degrees means no hit, so a victim straight to the side at 90
			// degrees is ignored and the cooldown is not started.
			float angle=Vector2.Angle(new Vector2(gameObject.transform.forward.x, gameObject.transform.forward.z), new Vector2(difference.x, difference.z));
			
			if(!(angle<=37.5f)){ return; }

			MobBehaviourController bc=obj.GetComponent<MobBehaviourController>();
			bc.hit(new Vector3(0, 0, 0), gameObject.transform.position, gameObject, 1, true, "generic");
			hurtCooldown=true;
			Invoke("releaseHurtcooldown", 0.5f);
		}
	}

	void releaseHurtcooldown(){
		hurtCooldown=false;
	}
	
}
