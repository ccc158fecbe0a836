/*
 * Snuffs out a standing torch that has been knocked over and spills its oil. Each physics step
 * checks whether the light has dropped more than 0.02 below its starting height. Once it has, the
 * torch retags itself and schedules the oil spill and the emitter shutdown. From then on every
 * step trims the flame particles, dims the light until it is destroyed and turns off the trigger
 * sound. A public call plays the fire trap sound behind a short random cooldown.
 */
using UnityEngine;

public class StandingTorch : MonoBehaviour {
	public GameObject[] oils;
	private Light torchLight;
	private ParticleEmitter fireParticles;
	private ParticleEmitter fireParticlesTrail;
	private bool knockOut;
	private float originalTorchLightPosition;
	private bool fireTrapSoundCooldown;
	
	void Start() {
		this.torchLight = this.gameObject.transform.Find("torch_light").gameObject.GetComponent<Light>();
		this.originalTorchLightPosition = this.torchLight.transform.position.y;
		this.fireParticles = this.gameObject.transform.Find("fire_particles").gameObject.GetComponent<ParticleEmitter>();
		Transform trail = this.gameObject.transform.Find("fire_particles_trail"); //Optional.
		if(trail != null) {
			this.fireParticlesTrail = trail.gameObject.GetComponent<ParticleEmitter>();	
		}
	}
	
	void FixedUpdate () {
		if (!knockOut) {
			if (this.torchLight.transform.position.y < this.originalTorchLightPosition - 0.02f) {
				knockOut = true;
				if (this.gameObject.tag == "StaticObstacle") { //This is to not block wine bottles
					this.gameObject.tag = "SmallObstacle";
				}
				// Oil is released after 0.25 s, but the emitters keep emitting until 1 s, while
				// the steps below already trim their particles.
				Invoke("spillOil", 0.25f);
				Invoke("disableParticles",1.0f);
			}
		}

		if (knockOut) {
			float ratio = 0.99f;
			Particle[] currentParticles = this.fireParticles.particles;
			Particle[] newParticles = new Particle[Mathf.FloorToInt(currentParticles.Length * ratio)];
			for (int i=0; i<Mathf.FloorToInt(currentParticles.Length * ratio); i++) {
				newParticles[i] = currentParticles[i];
			}
			this.fireParticles.particles = newParticles;
			
			if (this.torchLight != null) {
				this.torchLight.range *= 0.9f;
				if (this.torchLight.range <= 0.1f) {
					Debug.Log("Destroy light!");
					this.torchLight.gameObject.transform.parent = null;
					GameObject.Destroy(this.torchLight);
					GameObject.Destroy(this.torchLight.gameObject);
					this.torchLight = null;
				}
			}

			// These two calls run on every step after the knock-over, not just once.
			this.GetComponent<TriggerSound>().disable();
			this.GetComponent<TriggerSound>().enabled = false;
		}
	}
	
	void spillOil() {
		for(int i = 0; i < oils.Length; i++) {
			GameObject go = oils[i];
			go.rigidbody.isKinematic = false;
			Oil oil = go.GetComponent<Oil>();
			oil.parent = this;
			// Only the first six oils, at indices 0 to 5, get true; any later ones get false.
			oil.activate(i <= 5);
		}
	}
	
	void disableParticles() {
		this.fireParticles.emit = false;
		if (this.fireParticlesTrail != null) this.fireParticlesTrail.emit = false;
	}

	void removeFireTrapSoundCooldown() {
		this.fireTrapSoundCooldown = false;
	}
	
	public void playFireTrapSound() {
		if (!fireTrapSoundCooldown) {
			fireTrapSoundCooldown = true;
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_firetrap", 1, 4, this.gameObject.transform.position, "fire_trap", 0, true);
			// The flag blocks repeat plays until this Invoke clears it 0.1 to 0.25 s later.
			Invoke("removeFireTrapSoundCooldown",Random.Range(0.1f,0.25f));
		}
	}
}
