/*
 * Springs once, the first time the player or a mob steps on it: it lights up, shakes the camera
 * and hits everyone standing on it. stepped tracks colliders currently inside through enter and
 * exit, so the blast also reaches the one that triggered it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CraterTrap : MonoBehaviour
{
    public LightFader lightFader;
    public GameObject particles;

    private bool isActivated = false;
    List<Collider> stepped = new List<Collider>();

    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player" || c.tag == "Mob")
        {
			stepped.Add(c);
            if (!isActivated)
            {
                isActivated = true;
                lightFader.targetIntensity = 2f;
                particles.GetComponent<ParticleSystem>().Play();
                Shake.smaller();
                SoundPlayer.Play3DSound("NewGame/SFX/sfx_furniture_crash", 1, 3, gameObject.transform.position, "default", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_skull_boom", 1, 1, gameObject.transform.position, "default", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
				// isActivated never resets, so later entries only join the list and are never hit.
				// The null check skips colliders whose objects have been destroyed.
				foreach (Collider mob in stepped)
				{
					if (mob != null)
					{
						MobBehaviourController mobBehaviour = mob.attachedRigidbody.gameObject.GetComponent<MobBehaviourController>();
						mobBehaviour.hit(new Vector3(0, 0, 0), gameObject.transform.position, gameObject, 3, true, "spikes");
					}
				}
            }
        }
    }
	
	void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Mob") 
        {
			stepped.Remove(other);
        }
    }
}
