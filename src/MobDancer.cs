/*
 * Makes an idle mob dance until it is activated. While the mob is inactive, Update picks a random
 * dance clip, hides the sword and shield, and waits for refreshDanceAnimation to mark the dance
 * finished so another can be chosen. Once the mob activates after having danced, the weapons come
 * back, all dance clips stop and this component removes itself when deactivate is set.
 */
using UnityEngine;

public class MobDancer : MonoBehaviour
{
	public bool randomizeTimings;
	public int danceLow = 1;
	public int danceHigh = 4;
	private string danceName = string.Empty;
	public string dancePrefix = "dance";
	public bool showHideWeapons = true;
    public bool deactivate = true;

	private bool dancing;
	
	private Mob mob;
	
	//Function to Disarm
	private GameObject sword;
	private GameObject shield;
	
	private bool dancedBefore;
	
	// Use this for initialization
	void Start ()
	{
		sword = GetComponent<MobCombatController>().sword;
		shield = GetComponent<MobCombatController>().shield;
		
		mob = gameObject.GetComponent<Mob>();
	}
	
	// Update is called once per frame
	void Update ()
	{		
		if (!dancing && mob.activated == false)
		{
			dancedBefore = true;
			
			dancing = true;
			// The upper bound is raised by one because integer Random.Range excludes it; with 1
			// and 4 the clip is the prefix plus _dance1 to _dance4.
			danceName = GetComponent<MobAnimationController>().animationNamePrefix + "_" + dancePrefix + Random.Range(danceLow, danceHigh + 1);
			animation.CrossFade(danceName);
			// With randomizeTimings the next pick comes after a random part of the clip, so
			// several dancers drift out of step.
			Invoke("refreshDanceAnimation", randomizeTimings == true ? Random.Range(0f, animation[danceName].length) : animation[danceName].length);
			
			toggleWeapons(false);
		}
		
		if (dancedBefore == true && mob.activated == true && deactivate)
		{
			dancing = false;
			
			toggleWeapons(true);
			
			// Every clip in the range is stopped, since the one playing is not tracked once a new
			// dance could have started.
			for (int i = danceLow; i < danceHigh+1; i++)
			{
				animation.Stop(GetComponent<MobAnimationController>().animationNamePrefix + "_" + dancePrefix + i);
			}
			
			Destroy(this);
		}
	}
	
	private void refreshDanceAnimation()
	{
		dancing = false;
		
		// Weapons return only if the mob woke up during the dance.
		if (mob.activated == true)
		{
            toggleWeapons(true);
        }
	}
	
	private void toggleWeapons(bool toggle)
	{
        if (showHideWeapons)
		{
            if (sword != null)
			{
                sword.SetActive(toggle);
            }
            if (shield != null)
			{
                shield.SetActive(toggle);
            }
        }				
	}
}
