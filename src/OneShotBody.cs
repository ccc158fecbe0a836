/*
 * Handles a body after it has been thrown. A Player touching a coin-named body that has a CoinDrop
 * child collects its value, and the body is destroyed. Otherwise, the first contact with a wall
 * schedules destroyBody. destroyBody waits until the rigidbody settles, then removes it and the
 * sibling activator and turns the colliders into triggers.
 */
using UnityEngine;

public class OneShotBody : MonoBehaviour {
	
	private bool collided = false;
	
	void OnCollisionEnter(Collision collision) {
		// Requires a child named coin with a CoinDrop; bodies without one fall through to the wall
		// check.
		if (collision.collider.attachedRigidbody != null && collision.collider.attachedRigidbody.gameObject.tag == "Player" && transform.Find("coin") != null && transform.Find("coin").GetComponent<CoinDrop>() != null) {
			if (gameObject.name.Contains("coin")) {
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_coins_pickup", 1, 9, gameObject.transform.position, "default", 0, true, -1, 0, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true, false);
				
				collision.collider.attachedRigidbody.gameObject.GetComponent<MobBehaviourController>().getCoin(transform.Find("coin").GetComponent<CoinDrop>().coinValue);
				Destroy(gameObject);
			}
		} else if (!collided && collision.collider.gameObject.layer == Layers.Wall) {
			collided = true;
			if (gameObject.name.Contains("coin")) {
				// Coins settle sooner, after 0.5 to 1 seconds rather than 1 to 2.
				Invoke("destroyBody", Random.Range(0.5f, 1f));
			} else {
				Invoke("destroyBody", Random.Range(1f, 2f));
			}
		}
	}
	
	void destroyBody() {
		Rigidbody body;
		
		if (collider == null) {
			body = rigidbody;
		} else {
			body = collider.attachedRigidbody;
		}
		
		// Checks again every 0.25 seconds until the body sleeps or its speed drops below about 0.1
		// (0.01 squared).
		if (body.IsSleeping() || body.velocity.sqrMagnitude < 0.010000001f) {
			Destroy(body);
			Transform child = gameObject.transform.parent.Find("activator");
			if (child != null) {
				Destroy(child.gameObject);
			}
			if (gameObject.name.Contains("coin")) {
				Collider coinCollider = transform.Find("coin").collider;
				// Becomes an enlarged trigger: a box size of (1,1,1) becomes (6,7,6) after the
				// scale and lift below.
				coinCollider.isTrigger = true;
				
				((BoxCollider) coinCollider).size = ((BoxCollider) coinCollider).size * 6f + new Vector3(0, 1, 0);
				
				if (!gameObject.name.Contains("pay")) {
					coinCollider.gameObject.layer = 16;
				}
			} else {
				Collider[] colliders = GetComponentsInChildren<Collider>();
				foreach (Collider child2 in colliders) {
					child2.isTrigger = true;
				}
			}
		} else {
			Invoke("destroyBody", 0.25f);	
		}
	}
	
}
