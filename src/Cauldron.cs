/*
 * Runs the cauldron that grants the wildfire upgrade. On mobile, entering the trigger interacts at
 * once. Elsewhere it posts an "(E)" prompt and sets this as the Mob's interactor, which
 * OnTriggerExit clears while fading the prompt. interact checks the avatar's sword and bladeOfFire
 * flag. It then posts a description or, once only, enables wildfire, recolours the sword glints
 * and runs shine.
 */
using System.Collections;
using pumpkin.display;
using UnityEngine;

public class Cauldron : Interactor
{
	private bool activated = false;
	public ParticleSystem glow, bubbles;
	public LightFader liquidLight;
    private DisplayObjectContainer interactMessage = new DisplayObjectContainer();

    /// <summary>
    /// cooldown limits the prompt to one post a second, and interactCooldown limits interact to one
    /// run every two seconds. Invoke callbacks clear both.
    /// </summary>
    bool cooldown = false;
    bool interactCooldown = false;

    void OnTriggerEnter(Collider other)
    {
		if (other.tag == "Player" && _TinyKeepMain.isMobile()) { interact(); }
        else
		{
			if (other.tag == "Player" && !cooldown && !activated)
			{
				cooldown = true;
				Invoke("releaseCooldown", 1.0f);
                interactMessage = MessageScreen.post("(E)" + Strings.CAULDRON_EXAMINE, 0.5f, 0, 0, true, 200f);
			}
			if (other.tag == "Player" || other.tag == "Mob")
			{
				// The collider must sit on a child of the object that holds the Mob component.
				other.transform.parent.gameObject.GetComponent<Mob>().interactor = this;
			}
		}
    }
    
    public override void interact()
    {
        base.interact();
		if (!interactCooldown && !activated)
		{
			interactCooldown = true;
			Invoke("releaseInteractCooldown", 2.0f);

			GameObject avatarGameObject = GameObject.Find("avatar");
			GameObject sword = avatarGameObject.GetComponent<MobCombatController>().sword;
			if (sword != null)
			{
				// Only these two sword names count. Any other sword, or no sword, gets the plain
				// description.
				if (sword.name == "maggie_sword" || sword.name == "god_sword")
				{
					if (avatarGameObject.GetComponent<MobBehaviourController>().bladeOfFire)
					{
						if (!activated)
						{
							_Steam.setSimpleAchievement("ACH_ACID");
							activated = true;
							avatarGameObject.GetComponent<MobBehaviourController>().wildfire = true;
							avatarGameObject.GetComponent<Avatar>().appearance.wildfire = true;
							MessageScreen.post(Strings.CAULDRON_DIP2, 1f, 2f, 0f, false, 0f, true);
							Transform swordTransform = sword.transform.Find("maggies_sword_container");
							// The sword container must have children named glint0 and glint1.
							for (int i = 0; i < 2; i++)
							{
								swordTransform.Find("glint" + i).gameObject.GetComponent<LightFader>().targetIntensity = 4;
								swordTransform.Find("glint" + i).gameObject.light.color = Colours.WILDFIRE;
							}
							CR.getInstance().startCoroutine(shine, 0, false);
						}
					}
					else
					{
						MessageScreen.post(Strings.CAULDRON_DIP, 1f, 2f, 0f, false, 0f, true);
					}
				}
				else
				{
					MessageScreen.post(Strings.CAULDRON_DESC, 1f, 2f, 0f, false, 0f, true);
				}
			}
			else
			{
				MessageScreen.post(Strings.CAULDRON_DESC, 1f, 2f, 0f, false, 0f, true);
			}
		}
    }

	IEnumerator shine()
	{
		SoundPlayer.Play2DSound("NewGame/SFX/sfx_shrine_s", 1, 1, "shrine", 0, -1, 0, 0, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, 0, false, false, true, true, true);
		liquidLight.targetIntensity = 8;
		// Flashes the liquid light to 8 for one second, then dims it and stops both particle
		// systems, which leaves the cauldron spent.
		yield return new WaitForSeconds(1);
		liquidLight.targetIntensity = 0;
		glow.Stop();
		bubbles.Stop();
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
		if (!_TinyKeepMain.isMobile())
		{
	        if (other.tag == "Player" || other.tag == "Mob") 
	        {
				other.transform.parent.gameObject.GetComponent<Mob>().interactor = null;
	            Tween.to(interactMessage, 0.5f, "alpha", 0f, "delay", 0f);
	        }
		}
    }
}
