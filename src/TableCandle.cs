/*
 * Puts out a holder with three candles once it is knocked down. Each physics step compares the
 * shared light's world height with its starting height. After a drop of more than 0.02 it stops
 * all three flame emitters. From then on every step trims their particles and dims the light until
 * it is destroyed.
 */
using UnityEngine;

public class TableCandle : MonoBehaviour {
	private Light candleLight;
	private bool knockOut;
	private ParticleEmitter[] fireParticlesArray = new ParticleEmitter[3];
	private float originalCandleLightPosition;
	
	void Start () {
		this.candleLight = this.gameObject.transform.Find("candle_light").gameObject.GetComponent<Light>();
		
		this.originalCandleLightPosition = this.candleLight.transform.position.y;
		// All three children must exist under these names, because Find returns null for a missing
		// child and the gameObject access then throws.
		this.fireParticlesArray[0] = this.gameObject.transform.Find("candle_1_fire_particles").gameObject.GetComponent<ParticleEmitter>();
		this.fireParticlesArray[1] = this.gameObject.transform.Find("candle_2_fire_particles").gameObject.GetComponent<ParticleEmitter>();
		this.fireParticlesArray[2] = this.gameObject.transform.Find("candle_3_fire_particles").gameObject.GetComponent<ParticleEmitter>();
	}
	
	void FixedUpdate () {
		if (!knockOut) {
			if (this.candleLight.transform.position.y < this.originalCandleLightPosition - 0.02f) {
				knockOut = true;
				foreach (ParticleEmitter fireParticles in fireParticlesArray) {
					fireParticles.emit = false;				
				}
			}
		}

		if (knockOut) {
			float ratio = 0.99f;
			foreach (ParticleEmitter fireParticles in fireParticlesArray) {
				Particle[] currentParticles = fireParticles.particles;
				// Each emitter keeps the floor of 99% of its particles per step, so it loses at
				// least one while any remain: 120 gives 118, and 5 gives 4.
				Particle[] newParticles = new Particle[Mathf.FloorToInt(currentParticles.Length * ratio)];
				for (int i = 0; i < Mathf.FloorToInt(currentParticles.Length * ratio); i++) {
					newParticles[i] = currentParticles[i];
				}
				fireParticles.particles = newParticles;
			}
			
			if (this.candleLight != null) {
				this.candleLight.range *= 0.9f;
				if (this.candleLight.range <= 0.1f) {
					Debug.Log("Destroy light!");
					this.candleLight.gameObject.transform.parent = null;
					GameObject.Destroy(this.candleLight);
					GameObject.Destroy(this.candleLight.gameObject);
					this.candleLight = null;
				}
			}
		}
	}
}
