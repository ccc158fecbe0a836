/*
 * On desktop, entering the trigger posts an "(E)" prompt and registers the pedestal as the mob's
 * interactor; on mobile, entering calls interact at once. interact checks the gem count, and on
 * success starts freeSword, which grants the achievement and saves the flag, and shine, which
 * flashes the liquid light. Start reads that flag back.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;

/// <summary>
/// Pedestal that frees the god sword once all 10 gems are collected (the gems are kept, not
/// spent); once freed, the saved flag removes the pedestal in every later session.
/// </summary>
public class SwordPedestal : Interactor 
{
	private bool activated;
	private bool cooldown;
	private bool interactCooldown;
	
	public GameObject beam;
	public GameObject sword;
	
	public LightFader liquidLight;
	
	/// <summary>
	/// Starts as an empty container, so the fades in interact and OnTriggerExit have a target even
	/// if no prompt was ever posted.
	/// </summary>
	private DisplayObjectContainer interactMessage = new DisplayObjectContainer();
			
	void Start()
	{
		// The saved string must match exactly the hash that freeSword writes; when nothing is
		// saved, the default "false" is compared instead.
		if(PlayerPrefs.GetString("Sword", "false") == MD5.sum(_TinyKeepMain.uuid + "TinyKeepGodSwordSecret"))
		{
			// Leaves the light in the same settled state that shine ends on after a release.
			liquidLight.stepSize = 0.05f;
			liquidLight.targetIntensity = 1f;
		
			Destroy(beam);
			Destroy(sword);
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player" && _TinyKeepMain.isMobile())
		{
			interact();
		}
		else
		{
			if(other.tag == "Player" && !cooldown && !activated)
			{
				cooldown = true;
				
				Invoke("releaseCooldown", 1f);
					
				interactMessage = MessageScreen.post("(E)"+Strings.PEDESTAL_RELEASE, 0.5f, 0, 0, true, 200f, true);
			}
			
			if(other.tag == "Player" || other.tag == "Mob")
			{
				Mob mobScript = other.transform.parent.gameObject.GetComponent<Mob>();
			
				mobScript.interactor = this;
			}
		}
	}
	
	public override void interact()
	{
		base.interact();
		
		// interactCooldown limits presses to one every 2 s, and activated makes the release happen
		// only once.
		if(!interactCooldown && !activated)
		{
			interactCooldown = true;
			
			Invoke("releaseInteractCooldown", 2f);
		
			Shake.medium();
			
			if(Bitgem.gemCount() < 10)
			{
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_magic_door_lock", 1, 1, transform.position, "default", 0d, true, -1f, 0f);
				SoundPlayer.Play2DSound("NewGame/SFX/sfx_shrine_nomoney_stereo", 1, 2, "shrine_error");
				MessageScreen.post(Strings.PEDESTAL_SWORD_ERROR, 1f, 2, 0, false, 0f, true);
			}
			else
			{
				Destroy(beam);
				
				Tween.to(interactMessage, 0.5f, "alpha", 0f, "delay", 0f);
				
				CR.getInstance().startCoroutine(freeSword);
				CR.getInstance().startCoroutine(shine);
				
				activated = true;
			}
		}
	}
	
	IEnumerator shine()
	{
		SoundPlayer.Play2DSound("NewGame/SFX/sfx_shrine_s", 1, 1, "shrine");
	
		liquidLight.targetIntensity = 8f;
		
		// The light holds at intensity 8 for one second, then eases back to 1 at step 0.05.
		yield return new WaitForSeconds(1f);
		
		liquidLight.stepSize = 0.05f;
		liquidLight.targetIntensity = 1f;
	}
		
	IEnumerator freeSword()
	{
		_Steam.setSimpleAchievement("ACH_GOD");
		
		MessageScreen.post(Strings.PEDESTAL_SWORD_RELEASED, 1, 2, 0, false, 0f, true);
		
		PlayerPrefs.SetString("Sword", MD5.sum(_TinyKeepMain.uuid + "TinyKeepGodSwordSecret"));
		
		yield return null;
	}
	
	void releaseCooldown()
	{
		cooldown = false;
	}

	void releaseInteractCooldown()
	{
		interactCooldown = false;
	}
		
	void OnTriggerExit(Collider other)
	{
		if(!_TinyKeepMain.isMobile())
		{
			if(other.tag == "Player" || other.tag == "Mob")
			{
				Mob mobScript = other.transform.parent.gameObject.GetComponent<Mob>();
			
				mobScript.interactor = null;

				Tween.to(interactMessage, 0.5f, "alpha", 0f, "delay", 0f);
			}
		}
	}
}
