/*
 * Damages colliders entering this trigger and pushes them away from it. It can also report to a
 * RotatingSpikes and play fireball crash effects.
 */
using UnityEngine;

public class HurtTrigger : MonoBehaviour {

	public RotatingSpikes notify;

	public bool playerOnly;
	public bool fireball;
	
	public float hitForce;
	
	public int playerDamage=3;
	public int mobDamage=1;
	
	public string type="spikes";
	
	void OnTriggerEnter (Collider other) {
		// Once the linked RotatingSpikes is broken the trigger does nothing; without a link it
		// always applies.
		if(notify==null || !notify.broken){
			if(other.tag=="Player" || (other.tag=="Mob" && !playerOnly)){
				MobBehaviourController bc=other.attachedRigidbody.gameObject.GetComponent<MobBehaviourController>();
				// The push is the unit direction from trigger to victim times hitForce. Players
				// take playerDamage and mobs take mobDamage.
				bc.hit((other.transform.position - gameObject.transform.position).normalized * hitForce, gameObject.transform.position, gameObject, other.tag=="Player" ? playerDamage : mobDamage, true, type, true);
		
				if(notify!=null){
					notify.damage();
				}
				
				if(fireball){
					GameObject crashPuff=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/crash_puff");
					// Effects take the victim's parent and position, so they appear where it was
					// hit.
					crashPuff.transform.parent=other.gameObject.transform.parent;
					crashPuff.transform.position=other.gameObject.transform.position;
					
					GameObject crashFragments=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/crash_fragments");
					crashFragments.transform.parent=other.gameObject.transform.parent;
					crashFragments.transform.position=other.gameObject.transform.position;
					crashFragments.GetComponent<ParticleSystem>().Play();

					SoundPlayer.Play3DSound("NewGame/SFX/sfx_furniture_crash", 1, 3, gameObject.transform.position);
				}
			}
		}
	}
}
