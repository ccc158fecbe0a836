/*
 * Opens a prison cell door once and frees its prisoner. Start reads the MakeshiftPrisonCell from
 * the parent, so this object must sit directly under the cell. On mobile, entering the trigger
 * calls interact directly. Otherwise the player sees an "(E)" prompt naming the prisoner, and the
 * Mob's interactor stays set until exit.
 */
using UnityEngine;
using pumpkin.display;

public class CellDoor : Interactor
{
	const float OPEN_DOOR_ANGLE = 82;
	
    public GameObject rightDoor;
    public GameObject leftDoor;

    public bool opened = false;
	
	public bool isOpen = false;
	
    public Waypoint[] waypointPair;

    bool cooldown = false;

    MakeshiftPrisonCell cell;
    private DisplayObjectContainer interactMessage = new DisplayObjectContainer();

    // Use this for initialization
    void Start()
    {
        cell = gameObject.transform.parent.gameObject.GetComponent<MakeshiftPrisonCell>();
    }
    
    public override void interact()
	{
		base.interact();
        // opened latches on the first call, so later calls do nothing. isOpen flips to true, which
        // swings the doors to -82 and 82 local degrees over two seconds.
        if (!opened)
        {
            opened = true;
			isOpen = !isOpen;
			SoundPlayer.Play3DSound("NewGame/SFX/sfx_prison_door_open", 1, 1, transform.position, "default", 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, -1, 0, false, false, true, true, true, true);
            iTween.RotateTo(leftDoor, iTween.Hash("y", isOpen ? -OPEN_DOOR_ANGLE : 0, "isLocal", true, "time", 2.0f));
            iTween.RotateTo(rightDoor, iTween.Hash("y", isOpen ? OPEN_DOOR_ANGLE : 0, "isLocal", true, "time", 2.0f));
			cell.releasePrisoner();
			Shake.smaller();
            Tween.to(interactMessage, 0.5f, "alpha", 0f, "delay", 0f);
            // Pairs the waypoints on either side of the door, so waypointPair needs at least two
            // entries.
            waypointPair[0].pairUp(waypointPair[1]);
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
		if (other.tag == "Player" && _TinyKeepMain.isMobile()) { interact(); }
        else
		{
			if (other.tag == "Player" && !cooldown && !opened)
			{
				
				// The prompt is posted at most once a second; releaseCooldown clears the flag.
				cooldown = true;
				Invoke("releaseCooldown", 1.0f);
                interactMessage = MessageScreen.post("(E)" + Strings.PRISONER_RELEASE + cell.getPrisonerName(), 0.5f, 0, 0, true, 200f);
			}
			if (other.tag == "Player" || other.tag == "Mob")
			{
				other.transform.parent.gameObject.GetComponent<Mob>().interactor = this;
			}
		}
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

    void releaseCooldown()
    {

        cooldown = false;
    }
    
}
