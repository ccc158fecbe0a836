/*
 * Lets the player set off Maggie's steal. On desktop, entering the trigger posts an "(E)" prompt,
 * but only before the betrayal, and makes this the mob's interactor; on mobile, entering calls
 * interact directly. interact picks its response from Maggie's betrayal flag and her mob's hp.
 */
using UnityEngine;
using pumpkin.display;

public class SwordStealer : Interactor 
{
	private bool cooldown;
	public Maggie maggie;
	private bool chatCooldown;
	
	private DisplayObjectContainer interactMessage = new DisplayObjectContainer();
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player" && _TinyKeepMain.isMobile())
		{
			interact();
		}
		else
		{
			if(other.tag == "Player" && !cooldown && !maggie.betrayal)
			{
				cooldown = true;
				
				Invoke("releaseCooldown", 1f);
				
				interactMessage = MessageScreen.post("(E)"+Strings.MAGGIE_SWORD_INTERACT, 0.5f, 0, 0, true, 200f, true);
			}
			
			if(other.tag == "Player" || other.tag == "Mob")
			{
				Mob mobScript = other.transform.parent.gameObject.GetComponent<Mob>();
			
				mobScript.interactor = this;
			}
		}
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
	
	public override void interact()
	{
		base.interact();
	
		if(!maggie.betrayal && maggie.maggieMob.hp > 0)
		{
			maggie.steal();
		}
		
		// This check runs after steal, so if steal sets betrayal, the prompt fades in the same
		// call.
		if(maggie.betrayal && maggie.maggieMob.hp > 0)
		{
			Tween.to(interactMessage, 0.5f, "alpha", 0f, "delay", 0f);
		}
		
		// Once Maggie's mob is dead, each interaction only shakes, clangs and shows the stuck
		// message, at most once a second.
		if(maggie.maggieMob.hp <= 0 && !chatCooldown)
		{
			chatCooldown = true;
			
			Invoke("releaseChatCooldown", 1f);
			
			Shake.smaller();
		
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_furniture_metal", 1, 11, gameObject.transform.position);
			
			MessageScreen.post(Strings.MAGGIE_SWORD_STUCK, 1f, 2, 0, false, 0f, true);
		}
	}
	
	void releaseCooldown()
	{
		cooldown = false;
	}
	
	void releaseChatCooldown()
	{
		chatCooldown = false;
	}
}
