/*
 * Makes a wall collapse the first time a player enters the trigger. The upper and lower slabs,
 * found by name under this object's parent, are each handed to physics after their own random
 * delay, with sound, shake, and dust or bats. Spider webs under the same parent may be removed at
 * Start; otherwise the first falling slab makes them shrink and fade away.
 */
using UnityEngine;
using System.Collections;

public class WallTrap : MonoBehaviour 
{
	private bool trapActivated;
	private bool spiderWebsRemoved;
	
	private GameObject spiderwebs;
	
	public bool trapEnabled = true;
	
	void Start()
	{
		Transform spiderwebsTransform = gameObject.transform.parent.Find("spiderwebs");

		if(spiderwebsTransform != null)
		{
			spiderwebs = spiderwebsTransform.gameObject;
		
			if(ParkMiller.getInstance().uniform() <= 0.33f)
			{
				spiderwebs.transform.parent = null;
				Destroy(spiderwebs);
				spiderwebs = null;
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(trapEnabled)
		{
			if(!trapActivated && other.tag == "Player")
			{
				trapActivated = true;
				
				// The two delays are drawn separately, up to 0.3 s each, so the slabs fall out of
				// step, for example the upper at 0.05 s and the lower at 0.27 s.
				CR.getInstance().startCoroutine(popOutUpperSlab, Random.Range(0f,1f) * 0.3f);	
				CR.getInstance().startCoroutine(popOutLowerSlab, Random.Range(0f,1f) * 0.3f);	
			}
		}
	}
	
	IEnumerator popOutLowerSlab()
	{	
		Transform lowerSlab = gameObject.transform.parent.Find("lower_slab");

		if(lowerSlab != null)
		{
			lowerSlab.gameObject.rigidbody.isKinematic = false;
			lowerSlab.gameObject.rigidbody.WakeUp();
			
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_stone_drop", 1, 3, lowerSlab.gameObject.transform.position, "stone_drop");
			
			removeSpiderWebs();

			Transform dust = gameObject.transform.parent.Find("trap_dust");
		
			if(dust != null)
			{
				dust.gameObject.particleEmitter.emit = true;
			}
			
			if(Random.Range(0f,1f) >= 0.5f)
			{
				Shake.small();
			}
			else
			{			
				Shake.medium();
			}
		}
		
		yield return null;
	}
	
	IEnumerator popOutUpperSlab()
	{		
		Transform upperSlab = gameObject.transform.parent.Find("upper_slab");

		if(upperSlab != null)
		{
			upperSlab.gameObject.rigidbody.isKinematic = false;
			upperSlab.gameObject.rigidbody.WakeUp();
			
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_stone_drop", 1, 3, upperSlab.gameObject.transform.position, "stone_drop");
			
			removeSpiderWebs();

			Transform bats = gameObject.transform.parent.Find("trap_bats");
			
			if(bats != null)
			{
				bats.gameObject.particleSystem.Play();
				
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_prison_bats", 1, 2, bats.gameObject.transform.position, "bats");
			}
			
			if(Random.Range(0f,1f) >= 0.5f)
			{
				Shake.small();
			}
			else
			{			
				Shake.medium();
			}
		}
		
		yield return null;
	}
	
	void removeSpiderWebs()
	{
		// Both slab coroutines call this method; the flag lets only the first call start the
		// tweens.
		if(!spiderWebsRemoved && spiderwebs != null)
		{
			spiderWebsRemoved = true;
	
			iTween.FadeTo(spiderwebs, iTween.Hash("time", 1.0f, "delay", 1.0f, "alpha", 0.0f));
			
			// ScaleBy multiplies the current scale, so y shrinks to 0 and z grows by half over 2 s
			// while the fade runs from 1 s to 2 s; after that, destroySpiderWebs is called on this
			// object.
			iTween.ScaleBy(spiderwebs, iTween.Hash("time", 2f, "y", 0f, "z", 1.5f, 
				"onComplete", "destroySpiderWebs", "onCompleteTarget", gameObject));
		}
	}

	public void destroySpiderWebs()
	{
		// Detaching first removes the webs from the parent's hierarchy at once, since Destroy only
		// completes at the end of the frame.
		spiderwebs.transform.parent = null;
		Destroy(spiderwebs);
	}
}
