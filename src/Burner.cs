/*
 * Sets the player or a mob on fire when it enters this trigger, but only after startUpDelay. Start
 * schedules enableBurn with Invoke, and until it runs every entry is ignored.
 */
using UnityEngine;

public class Burner : MonoBehaviour
{
	public float startUpDelay;
	public bool wildfire = false;

	GameObject mobGameObject;

	bool burns = false;

	// Use this for initialization
	void Start ()
	{
		Invoke("enableBurn", startUpDelay);
	}
	
	void enableBurn()
	{
		burns = true;
	}

	void OnTriggerEnter(Collider other)
	{
		if (burns)
		{
			if (other.tag == "Player" || other.tag == "Mob")
			{
				mobGameObject = other.attachedRigidbody.gameObject;
				Mob mobState = mobGameObject.GetComponent<Mob>();
				// A Mob catches fire only if its burns flag is set, unless this is a wildfire
				// burner, which ignites anything. The isBurning check stops a second fire from
				// being added.
				if (mobState.burns || wildfire)
				{
					if (!mobState.isBurning)
					{
						mobState.isBurning = true;
						SoundPlayer.Play3DSound("NewGame/SFX/sfx_firetrap", 1, 4, gameObject.transform.position, "fire_trap",
							0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
						// Wildfire burners load the "_green" particle prefab. The spawned MobFire
						// is parented to the victim and linked to its Mob, object and behaviour
						// controller.
						GameObject particles = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/mob_fire" + (wildfire ? "_green" : string.Empty));
						particles.transform.parent = mobGameObject.transform;
						particles.transform.localPosition = new Vector3(0, 0.5f, 0);
						MobFire mobFire = particles.GetComponent<MobFire>();
						mobFire.mob = mobState;
						mobFire.mobGameObject = mobGameObject;
						mobFire.behaviour = mobGameObject.GetComponent<MobBehaviourController>();
					}
				}
			}
		}
	}
}
