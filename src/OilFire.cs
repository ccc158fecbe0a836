/*
 * Puts a fire out on a timer unless it is permanent. Fifteen seconds after Start, cutFire destroys
 * the burner and raises knockOut, and FixedUpdate then fades the fire a little on every physics
 * step while that flag holds. The particle arrays shrink to 99% and the light range drops by 10%
 * until the light is removed. One second after cutFire, disableParticles stops emission and
 * destroys the whole object.
 */
using UnityEngine;

public class OilFire : MonoBehaviour {
	
	public GameObject burner;
	public bool permanent;
	
	Light torchLight;
	ParticleEmitter fireParticles;
	ParticleEmitter fireParticlesTrail;
	
	/// <summary>
	/// Set only by cutFire and never cleared, so once true the fade runs on every FixedUpdate until
	/// the object is destroyed.
	/// </summary>
	bool knockOut;
	
	void Start() {
		torchLight = GetComponent<Light>();
		fireParticles = GetComponent<ParticleEmitter>();
		
		Transform trailTransform = gameObject.transform.Find("fire_particles_trail");
		if (trailTransform != null) {
			fireParticlesTrail = trailTransform.gameObject.GetComponent<ParticleEmitter>();
		}
		
		if (!permanent) {
			Invoke("cutFire", 15f);
		}
	}
	
	void FixedUpdate() {
		
		if (knockOut) {
			float scale = 0.99f;
		
			Particle[] old = fireParticles.particles;
			// FloorToInt drops at least one particle once the count reaches 100. Below that, 50
			// becomes floor(49.5) = 49, and a single particle becomes floor(0.99) = 0, which
			// empties the emitter.
			Particle[] particles = new Particle[Mathf.FloorToInt(old.Length * scale)];
			for (int i=0; i<Mathf.FloorToInt(old.Length * scale); i++) {
				particles[i] = old[i];
			}
			fireParticles.particles = particles;
			
			if (fireParticlesTrail != null) {
				old = fireParticlesTrail.particles;
				particles = new Particle[Mathf.FloorToInt(old.Length * scale)];
				for (int i=0; i<Mathf.FloorToInt(old.Length * scale); i++) {
					particles[i] = old[i];
				}
				fireParticlesTrail.particles = particles;
			}
			
			if (torchLight != null) {
				torchLight.range *= 0.9f;
				
				// From range 10, forty-four steps of ×0.9 give about 0.097, which is the first
				// value at or under 0.1, so the light is destroyed on that step.
				if (torchLight.range <= 0.1f) {
					Destroy(torchLight);
					torchLight = null;
				}
			}
			
			// This runs on every knocked-out step and needs a TriggerSound component on this
			// object.
			GetComponent<TriggerSound>().disable();
			GetComponent<TriggerSound>().enabled = false;
		}
	}
	
	void cutFire() {
		knockOut = true;
		// Emission stops one second after the fade starts, and the same call destroys the object.
		Invoke("disableParticles", 1f);
		
		Destroy(burner);
	}
	
	void disableParticles() {
		fireParticles.emit = false;
		if (fireParticlesTrail != null) {
			fireParticlesTrail.emit = false;
		}
		
		Destroy(gameObject);
	}
}
