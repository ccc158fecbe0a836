/*
 * Opens dungeon doors when the player enters the trigger or when openDoor is called elsewhere. A
 * door with both a lockedZone and a lockCrystal opens only if the avatar holds that zone's key.
 * Otherwise it plays lock sounds and a message at most once a second. An open door either plays an
 * animation or, when sliding, moves two halves apart; shutDoor slams them back to their Start
 * positions. Opening also pairs waypoints and may fade in a flare and start music.
 */
using System.Collections;
using UnityEngine;

public class DoorOpener : MonoBehaviour
{
    public GameObject door;
    public GameObject leftDoor, rightDoor;

    public string openAnimationName;
	public string groupName = "default";
	public bool sliding;
	public float slideTime = 1.4f;

    public LensFlare outdoorFlare;
    public float flareDelay;
    public float flareIntensity;
	public string doorMusicName = string.Empty;

    private Door doorState;

    private Light light1, light2;

    bool cooldown = false;

	/// <summary>
	/// showFlare sets this flag, and from then on FixedUpdate brightens the flare toward
	/// flareIntensity.
	/// </summary>
	public bool showingFlare = false;
	public bool credits = false;
	
	private MusicPlayer doorMusicPlayer;
	
	/// <summary>
	/// The local x of each sliding half at Start, which slamDoor uses as the closed position.
	/// </summary>
	float previousLeftDoorX, previousRightDoorX;
	
	/// <summary>
	/// Set by shutDoor so that a slide still in progress skips its final shake and lock sound.
	/// </summary>
	bool slammed = false;
	
	public void shutDoor()
	{
		slammed = true;
		CR.getInstance().startCoroutine(slamDoor, 0, false);
	}
	
	IEnumerator slamDoor()
	{
			// Closes both halves in 0.2 s, then shakes and plays the lock sound once they meet.
			Shake.tiny();
			float closeTime = 0.2f;
			iTween.MoveTo(leftDoor, iTween.Hash("time", closeTime, "x", previousLeftDoorX, "isLocal", true, "easetype", "easeInOutSine"));
			iTween.MoveTo(rightDoor, iTween.Hash("time", closeTime, "x", previousRightDoorX, "isLocal", true, "easetype", "easeInOutSine"));
			yield return new WaitForSeconds(closeTime);
			Shake.medium();
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_skull_lock", 1, 1, transform.position, groupName, 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
	}

    // Use this for initialization
    void Start()
    {
		if (leftDoor != null)
		{
			
			previousLeftDoorX = leftDoor.transform.localPosition.x;
		}
		if (rightDoor != null)
		{
			previousRightDoorX = rightDoor.transform.localPosition.x;
		}
        doorState = door.GetComponent<Door>();
		// Music is set up only when a name is given. The named object must exist and hold a
		// MusicPlayer, which is preloaded here.
		if (doorMusicName.Length > 0)
		{
			doorMusicPlayer = GameObject.Find(doorMusicName).GetComponent<MusicPlayer>();
			doorMusicPlayer.Preload();
		}
    }
    
    void FixedUpdate()
    {
        if (light1 != null)
        {
            // Fades the crystal lights by 10 percent each fixed step, so 1.0 falls to about 0.35
            // after ten steps. A locked door sets the lights when it opens, and playAnimation
            // clears them.
            light1.intensity *= 0.9f;
            light2.intensity *= 0.9f;
        }

        if (showingFlare)
        {
            if (outdoorFlare.brightness < flareIntensity)
            {
                // Brightens by 0.005 each fixed step, so a flareIntensity of 1 takes 200 steps;
                // the last step clamps it.
                outdoorFlare.brightness += 0.005f;
            }
            else
            {
                outdoorFlare.brightness = flareIntensity;
            }
        }
    }
    
    void OnTriggerEnter(Collider collider)
    {
        openDoor(collider);
    }

    public void openDoor(Collider collider)
    {
        // Only the player opens doors, and only while the Door is shut. isOpen is set before any
        // delayed effect, so later triggers are ignored.
        if (!doorState.isOpen && collider.tag == "Player")
        {
            if (doorState.lockedZone != null && doorState.lockCrystal != null)
            {
                // The key check uses the Avatar on the collider's parent and looks up the Door's
                // lockedZone.
                if (collider.transform.parent.gameObject.GetComponent<Avatar>().keys.ContainsKey(doorState.lockedZone))
                {
                    // Locked doors always pair the first two waypoints, whereas the unlocked
                    // branch checks the array length first.
                    doorState.waypointPair[0].pairUp(doorState.waypointPair[1]);
                    doorState.isOpen = true;
                    if (!sliding)
                    {
                        SoundPlayer.Play3DSound("NewGame/SFX/sfx_magic_door_open", 1, 1, transform.position, "magic_door", 0, true, -1, 0, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
                        SoundPlayer.Play3DSound("NewGame/SFX/sfx_wooden_door_open", 1, 2, transform.position, groupName, 0.85f, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
                        // The 0.85 s delay matches the crystal's shrink time below, so the
                        // animation or slide starts as the crystal vanishes.
                        Invoke("playAnimation", 0.85f);
                    }
                    else
                    {
                        SoundPlayer.Play3DSound("NewGame/SFX/sfx_magic_door_open", 1, 1, transform.position, "magic_door", 0, true, -1, 0, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
                        SoundPlayer.Play3DSound("NewGame/SFX/sfx_stone_drop", 3, 3, transform.position, "stone_door_locked", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
                        CR.getInstance().startCoroutine(slideDoor, 0.85f, false);
                    }
                    iTween.ScaleTo(doorState.lockCrystal.transform.Find("bitgem").gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.85f));
                    // These light references let FixedUpdate fade the crystal's two lights while
                    // it shrinks.
                    light1 = doorState.lockCrystal.transform.Find("bitgem").Find("light_1").gameObject.light;
                    light2 = doorState.lockCrystal.transform.Find("bitgem").Find("light_2").gameObject.light;

                    Shake.tiny();
                    // usedKeys records each zone once, so the wand-energy message appears only for
                    // the first door opened with that key.
                    if (!collider.transform.parent.gameObject.GetComponent<Avatar>().usedKeys.ContainsKey(doorState.lockedZone))
                    {
                        collider.transform.parent.gameObject.GetComponent<Avatar>().usedKeys.Add(doorState.lockedZone, doorState.lockedZone);
                        string wand = WandKey.wandNames[doorState.lockedZone.zoneName];
                        // Builds a tag from the zone name, so "fire" becomes "[F] Fire". zoneName
                        // must not be empty.
                        string zone = "[" + doorState.lockedZone.zoneName.Substring(0, 1).ToUpper() + "] " + doorState.lockedZone.zoneName.Substring(0, 1).ToUpper() + doorState.lockedZone.zoneName.Substring(1);
                        MessageScreen.post(Strings.ZONE_YOUR + wand + Strings.ZONE_REMOVED_ENERGY + zone + Strings.ZONE_DOOR, 1f, 2f, 0.5f, false, 0, false);
                        
                    }                        
                }
                else
                {
                    // After the locked sound and message play, releaseCooldown re-enables them one
                    // second later.
                    if (!cooldown)
                    {
                        if (!sliding)
                        {
                            SoundPlayer.Play3DSound("NewGame/SFX/sfx_magic_door_lock", 1, 1, transform.position, "default", 0, true, -1, 0, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
                            SoundPlayer.Play3DSound("NewGame/SFX/sfx_wooden_door_locked", 1, 1, transform.position, "zone_door_locked", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
                        }
                        else
                        {
                            SoundPlayer.Play3DSound("NewGame/SFX/sfx_magic_door_lock", 1, 1, transform.position, "default", 0, true, -1, 0, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
                            SoundPlayer.Play3DSound("NewGame/SFX/sfx_stone_drop", 3, 3, transform.position, "stone_door_locked", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
                        }
                        string zone = "[" + doorState.lockedZone.zoneName.Substring(0, 1).ToUpper() + "] " + doorState.lockedZone.zoneName.Substring(0, 1).ToUpper() + doorState.lockedZone.zoneName.Substring(1);
                        MessageScreen.post(Strings.ZONE_LOCKED_DOOR + zone + Strings.ZONE_ENERGY, 1f, 2f, 0.5f, false, 0, false);
                        cooldown = true;
                        Invoke("releaseCooldown", 1.0f);
                        Shake.smaller();
                    }
                }
            }
            else
            {
                doorState.isOpen = true;
                if (!sliding)
                {
                    SoundPlayer.Play3DSound("NewGame/SFX/sfx_wooden_door_open", 1, 2, transform.position, groupName, 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
                    playAnimation();
                }
                else
                {
                    SoundPlayer.Play3DSound("NewGame/SFX/sfx_stone_drop", 3, 3, transform.position, "stone_door_locked", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
                    CR.getInstance().startCoroutine(slideDoor, 0, false);
                }

                // An empty waypointPair skips pairing; otherwise the first two entries are paired.
                if (doorState.waypointPair.Length > 0)
                {
                    doorState.waypointPair[0].pairUp(doorState.waypointPair[1]);
                }

                if (outdoorFlare != null)
                {
                    Invoke("showFlare", flareDelay);
                }
				// Music needs enableMusic on the _TinyKeepMain of "+Main", and playDoorMusic
				// checks it again when the Invoke fires.
				if (doorMusicPlayer != null && GameObject.Find("+Main").GetComponent<_TinyKeepMain>().enableMusic)
				{
					Invoke("playDoorMusic", 0);
				}
            }
        }
    }
	
	void playDoorMusic()
	{
		if (GameObject.Find("+Main").GetComponent<_TinyKeepMain>().enableMusic)
		{

			doorMusicPlayer.PlayPlaylist();
		}
	}

    void playAnimation()
    {
        door.animation.Play(openAnimationName);
        if (doorState.lockCrystal != null)
        {
            // Detaches the crystal before destroying it and drops the light references, so
            // FixedUpdate stops fading them.
            doorState.lockCrystal.transform.parent = null;
            Destroy(doorState.lockCrystal);
            light1 = null;
            light2 = null;
        }
		Shake.smaller();
    }

    void releaseCooldown()
    {
        cooldown = false;
    }

	IEnumerator slideDoor()
	{
			Shake.tiny();
			// Both halves move linearly over slideTime / 0.66, about 2.12 s with the default 1.4:
			// the left half to local x 1.25 and the right half to -3.3.
			iTween.MoveTo(leftDoor, iTween.Hash("time", slideTime / 0.66f, "x", 1.25f, "isLocal", true, "easetype", "linear"));
			iTween.MoveTo(rightDoor, iTween.Hash("time", slideTime / 0.66f, "x", -3.3f, "isLocal", true, "easetype", "linear"));
			// A door with music plays its own final-door sound instead of the usual tilt sound.
			if (doorMusicPlayer != null)
			{
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_stonedoor_last", 1, 1, gameObject.transform.position, "door_last", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
			}
			else
			{
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_skull_tilt", 1, 1, gameObject.transform.position, groupName, 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
			}
			// Waits (1.4 - 0.07) / 0.66, about 2.02 s, so the lock shake and sound land just
			// before the slide ends.
			yield return new WaitForSeconds((slideTime - 0.07f) / 0.66f);
			if (!slammed)
			{
				Shake.smaller();
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_skull_lock", 1, 1, gameObject.transform.position, groupName, 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
			}
	}

    void showFlare()
    {
		// The flare never turns on while credits is set.
		if(!credits){
		
        	showingFlare = true;
		}
    }
	
}
