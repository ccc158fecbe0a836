using UnityEngine;
using System.Collections;
using System.Collections.Generic;
				
public class SpikeTrap : MonoBehaviour 
{
	public GameObject spikes;
	public GameObject plate;
	public bool automatic;
	
	//this bool fixes a bug where spike traps can double-trigger when two players are standing on them
	private bool isActivated;
	
	//a broken spiketrap has fallen out of sync, so that when the player triggers it, the spikes
	//do not come up
	private bool broken;
	
	//the chance that the trap will break, increases each activation
	private float brokenChance;
	
	//the amount that the trap's chance-to-break increments each time it is activated
	private float brokenChanceIncrement = 0.7f; 
	
	//keep track of mobs that are standing on the trap
	private List<Collider> stepped = new List<Collider>();

	/// <summary>
	/// Marks the trap as fired so OnTriggerEnter ignores further entries; only armTrap clears it,
	/// and a jammed trap never schedules armTrap, so a broken trap stays inert.
	/// </summary>
	public void springTrap()
	{
		isActivated = true;
		
		if(broken)
		{
			//the break animation
			iTween.MoveTo(spikes, iTween.Hash("y", 0f, "time", 0.5f, "isLocal", true, "easetype", "linear"));
			
			iTween.MoveTo(plate, iTween.Hash("y", 0.6f, "time", 0.5f, "isLocal", true, "easetype", "linear"));
			
			iTween.RotateTo(plate, iTween.Hash("rotation", new Vector3(Random.Range(-25f,25f), 0, Random.Range(-25f,25f)), 
				"time", 0.5f, "easetype", "linear", "isLocal", true));
			
			// Rattles the plate again half a second later, once the jam tweens above have
			// finished.
			CR.getInstance().startCoroutine(breakEnd, 0.5f);
			
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_spiketrap_jam", 2, 2, spikes.transform.position, "default", 0d, true, 0.1f, 0.07f, 0f, 5000f);
		}
		else
		{
			//the normal spike animation
			iTween.MoveTo(spikes, iTween.Hash("y", 1.2f, "time", 0.75f, "isLocal", true));
			
			Shake.smaller();
			
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_spiketrap_up", 1, 1, spikes.transform.position);
		}
		
		//load the spikes back up if we're not broken
		if(!broken)
		{
			// Rearming runs 2s to start retracting plus 2s more, so a working trap can fire at
			// most once about every 4 seconds.
			Invoke("loadSpikes", 2.0f);
		}
		
		//damage mobs standing on this trap
		if(!broken)
		{
			// Everyone still standing on the plate is hit at the moment it fires; entries left
			// null by destroyed colliders are skipped.
			foreach(Collider c in stepped)
			{
				if(c != null)
				{
					MobBehaviourController script = c.attachedRigidbody.gameObject.GetComponent<MobBehaviourController>();
				
					script.hit(new Vector3(0,0,0), gameObject.transform.position, spikes, 3, true, "spikes", false, false);
				}
			}
		}
		
		//update broke chance
		if(!broken)
		{
			// With an increment of 0.7 the first firing jams 70% of the time and the second always
			// does, since the chance reaches 1.4.
			brokenChance += brokenChanceIncrement;
			
			//roll the dice - break for the next trigger if we're lucky enough
			if(Random.Range(0f,1f) <= brokenChance)
			{
				broken = true;
			}
		}
	}
	
	IEnumerator breakEnd()
	{
		Shake.small();
		
		iTween.RotateTo(plate, iTween.Hash("rotation", new Vector3(Random.Range(-25f,25f), 0, Random.Range(-25f,25f)), 
				"time", 0.1f, "isLocal", true));
		
		yield return null;
	}

	void OnTriggerEnter(Collider other)
	{
		// Only players and mobs are tracked; each must have a rigidbody with a
		// MobBehaviourController, as the hit and huge checks fetch it without a null test.
		if(other.tag == "Player" || other.tag == "Mob")
		{
			stepped.Add(other);
			
			// A huge creature jams the trap before springTrap runs, so it gets the jam animation
			// and takes no damage.
			if(!automatic && !isActivated)
			{
				//if a huge player or mob activates this trap, it's got enough force to break it instantly
				if(other.attachedRigidbody.gameObject.GetComponent<MobBehaviourController>().huge)
				{
					broken = true;
				}
				
				springTrap();
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player" || other.tag == "Mob")
		{
			stepped.Remove(other);
		}
	}
	
	void loadSpikes()
	{
		Invoke("armTrap", 2f);
		
		iTween.MoveTo(spikes, iTween.Hash("y", -2f, "time", 1.5f, "isLocal", true, "easeType", "linear"));
		
		SoundPlayer.Play3DSound("NewGame/SFX/sfx_spiketrap_down", 1, 1, spikes.transform.position, "spike_trap_down");
	}
	
	void armTrap()
	{
		isActivated = false;
	}
}
