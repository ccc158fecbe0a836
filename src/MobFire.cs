/*
 * Burns a mob. Start tints its models burnt when it burns or is wildfire, unless it is a boss. It
 * also schedules repeated burnHealth damage and, for burning or wildfire mobs, a cutFire timeout.
 * cutFire sets knockOut, which makes FixedUpdate thin the particles and dim the light each step.
 * disableParticles then stops emission, clears isBurning and destroys this object.
 */
using UnityEngine;

public class MobFire : MonoBehaviour {

	public GameObject burner;

	public bool wildfire;
	
	Light torchLight;
	ParticleEmitter fireParticles;
	ParticleEmitter fireParticlesTrail;
	bool knockOut;
	
	public Mob mob;
	public GameObject mobGameObject;
	public MobBehaviourController behaviour;
	
	void Start () {
		torchLight=GetComponent<Light>();
		fireParticles=GetComponent<ParticleEmitter>();
		
		Transform trailTransform=gameObject.transform.Find("fire_particles_trail");
		if(trailTransform != null){
			fireParticlesTrail=trailTransform.gameObject.GetComponent<ParticleEmitter>();
		}
		
		if(!mob.isBoss){
			if(mob.burns || wildfire){
				Transform modelParent=mobGameObject.transform.Find("models");
				for(int i=0;i<modelParent.childCount;i++){
					GameObject mobModel=modelParent.GetChild(i).gameObject;
                    iTween.ColorTo(mobModel, Colours.BURNT, 7f/2f);
				}
			}
		}

		// The delay between ticks is burnInterval plus the controller's fireproof value.
		Invoke("burnHealth", mob.burnInterval+behaviour.fireproof);
		if(mob.burns || wildfire){
			// Wildfire lasts 15 seconds; other burning mobs last 6.
			Invoke("cutFire", wildfire ? 15f : 6f);
		}
	}
	
	void FixedUpdate () {
		if(knockOut){
			float killRatio=0.99f;
			Particle[] particles=fireParticles.particles;	
			// Keeps the floor of 99% of the particles each step, so 100 become 99 and 50 become
			// 49. At least one goes per step until none remain.
			Particle[] newParticles=new Particle[Mathf.FloorToInt(particles.Length*killRatio)];
			for(int i=0;i<Mathf.FloorToInt(particles.Length*killRatio);i++){
				newParticles[i]=particles[i];
			}
			fireParticles.particles=newParticles;
			
			if(fireParticlesTrail != null){
				particles=fireParticlesTrail.particles;	
				newParticles=new Particle[Mathf.FloorToInt(particles.Length*killRatio)];
				for(int i=0;i<Mathf.FloorToInt(particles.Length*killRatio);i++){
					newParticles[i]=particles[i];
				}
				fireParticlesTrail.particles=newParticles;
			}
			
			if(torchLight!=null){
				torchLight.range *= 0.9f;
				// Range falls 10% per step, and the light is destroyed at 0.1 or less.
				if(torchLight.range <= 0.1f){
					Destroy(torchLight);
					torchLight=null;
				}
			}
			
			GetComponent<TriggerSound>().disable();
			GetComponent<TriggerSound>().enabled=false;
		}
	}

	void burnHealth(){
		// Only burning or wildfire mobs take damage, but ticks still reschedule while hp is above
		// 0.
		if(mob.burns || wildfire){
			behaviour.hit(Vector3.zero, mobGameObject.transform.position, gameObject, 1, true, "none");
		}
		if(mob.hp>0){
			Invoke("burnHealth", mob.burnInterval+behaviour.fireproof);
		}else if(!knockOut){
			cutFire();
		}
	}

	void cutFire(){ 
		knockOut=true;
		Invoke("disableParticles", 1);
		Destroy(burner);
	}

	void disableParticles(){
		mob.isBurning=false;
		fireParticles.emit=false;
		if(fireParticlesTrail != null){
			fireParticlesTrail.emit=false;
		}
		Destroy(gameObject);
	}
}
