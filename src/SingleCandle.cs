/*
 * Puts out a single candle once it has been knocked down. Each physics step compares the light's
 * world height with its height at start, and after a drop of more than 0.02 it stops the flame
 * emitter, trims its particles and dims the light until the light object is destroyed.
 */
using UnityEngine;

public class SingleCandle : MonoBehaviour {
	private Light candleLight;
	private bool knockOut;
	private ParticleEmitter[] fireParticlesArray = new ParticleEmitter[1];
	private float originalCandleLightPosition;

	void Start () {
		this.candleLight = this.gameObject.transform.Find("candle_light").gameObject.GetComponent<Light>();

		this.originalCandleLightPosition = this.candleLight.transform.position.y;
		this.fireParticlesArray[0] = this.gameObject.transform.Find("candle_1_fire_particles").gameObject.GetComponent<ParticleEmitter>();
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
				// Keeps the floor of 99% of the particles, so a small count loses one per step: 50
				// gives 49, and 0 stays 0.
				Particle[] newParticles = new Particle[Mathf.FloorToInt(currentParticles.Length * ratio)];
				for (int i = 0; i < Mathf.FloorToInt(currentParticles.Length * ratio); i++) {
					newParticles[i] = currentParticles[i];
				}
				fireParticles.particles = newParticles;
			}

			if (this.candleLight != null) {
				// Range falls 10% per step, so a range of 2 reaches 0.1 or less after 29 steps;
				// clearing the field then stops this block from running again.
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
