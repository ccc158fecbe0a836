/*
 * Swings a wall of spikes open when a player or mob enters the trigger, hurts everyone standing in
 * it shortly after, and then either swings back and re-arms or breaks apart for good.
 * OnTriggerEnter schedules every later step by Invoke: damageSpikes after 0.1 s, loadSpikes after
 * 2 s with armTrap 2 s after that, or breakTrap after 0.5 s once the trap breaks. damageSpikes
 * hits whoever is in the stepped list, which the enter and exit handlers keep up to date.
 */
using UnityEngine;
using System.Collections.Generic;
				
public class SpikeWallTrap : MonoBehaviour 
{
	public GameObject spikes;

	private bool activated;
	
	private float brokenChance;
	
	private bool broken;
	
	/// <summary>
	/// This is added before each roll, so the break chance climbs to 0.3, 0.6, 0.9 and then 1.2,
	/// and the fourth activation breaks the trap whatever the roll.
	/// </summary>
	private float brokenChanceIncrement = 0.3f;
	
	private List<Collider> stepped = new List<Collider>();

	void Start()
	{
		
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player" || other.tag == "Mob")
		{
			stepped.Remove(other);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player" || other.tag == "Mob")
		{
			stepped.Add(other);
		
			if(!activated && !broken)
			{
				activated = true;
				
				iTween.RotateTo(spikes, iTween.Hash("y", 90f, "time", 0.6f, "isLocal", true, "easetype", "easeOutBack"));
				
				Shake.smaller();
				
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_spiketrap_mayan_open", 1, 1, spikes.transform.position, "default", 0d, true, -1f, 0f);
				
				if(!broken)
				{
					brokenChance += brokenChanceIncrement;
					
					// A huge mob breaks the trap on its first activation; because of ||, its
					// component is only looked up when the roll fails.
					if(Random.Range(0f,1f) <= brokenChance || other.attachedRigidbody.gameObject.GetComponent<MobBehaviourController>().huge)
					{
						broken = true;
						Invoke("breakTrap", 0.5f);
					}
				}
				
				if(!broken)
				{
					Invoke("loadSpikes", 2.0f);
				}
				
				Invoke("damageSpikes", 0.1f);
			}
		}
	}
	
	void breakTrap()
	{
		// Destroy takes effect at the end of the frame, so the lines below still run and the
		// spikes are left free to fall under physics.
		Destroy(gameObject);
		
		spikes.rigidbody.isKinematic = false;
		spikes.rigidbody.WakeUp();
	
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_spiketrap_wheel_break", 1, 1, spikes.transform.position, "wall_trap_break");

		for(int i = 1; i <= 2; i ++) //particles
		{
			GameObject fx = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Particles/trap_break_" + i);
		
			fx.transform.parent = gameObject.transform.parent;
			fx.transform.position = gameObject.transform.position;
		
			fx.GetComponent<ParticleSystem>().Play();
		}
	}
	
	void damageSpikes()
	{
		foreach(Collider c in stepped)
		{
			if(c != null)
			{
				MobBehaviourController script = c.attachedRigidbody.gameObject.GetComponent<MobBehaviourController>();

				script.hit(new Vector3(0,0,0), gameObject.transform.position, spikes, 5, true, "spikes", false, false);
			}
		}
	}
	      
	void loadSpikes()
	{
		Invoke("armTrap", 2f);
		
		iTween.RotateTo(spikes, iTween.Hash("y", 7f, "time", 2f, "isLocal", true, "easeType", "easeOutBack"));
		
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_spiketrap_mayan_close", 1, 1, spikes.transform.position, "default", 0d, true, -1f, 0f);
	}
	
	void armTrap()
	{
		activated = false;
	}
}
