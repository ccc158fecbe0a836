/*
 * Plays a random chatter sound from the mob at random intervals, choosing a sound variant between
 * lower and upper. The first sound waits a random delay too. A pass is skipped while the mob is
 * dead, and also while it is inactive or frozen when requireActivation is set.
 */
using UnityEngine;
using System.Collections;

public class MobChatterController : MonoBehaviour
{
	private Mob mob;
	private MobBehaviourController behaviour;
	public string path = "Enemy/mob_skl_chatter_0";
	public int lower = 1;
	public int upper = 8;
	public float frequencyLow = 2.0f;
	public float frequencyHigh = 4.0f;
	public string groupName = "default";
	public bool requireActivation = true;
	
	// Use this for initialization
	void Start ()
	{
		mob = GetComponent<Mob>();
		behaviour = GetComponent<MobBehaviourController>();
		CR.getInstance().startCoroutine(chatterLoop, Random.Range(frequencyLow, frequencyHigh), false);			
	}
	
	private IEnumerator chatterLoop()
	{
		while(true)
		{
			if ((mob.activated && mob.frozen == false) || requireActivation == false)
			{
				if (mob.hp > 0)
				{
					SoundPlayer.Play3DSound(path, lower, upper, gameObject.transform.position, groupName, 0.0, true, -1f, -1f, 0f, -1f, 
						SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1f, behaviour.maxDistance);
				}
			}
			// A fresh wait is drawn on every pass, 2 to 4 seconds with the defaults, so several
			// mobs do not chatter in step.
			yield return new WaitForSeconds(Random.Range(frequencyLow, frequencyHigh));
		}
	}
}
