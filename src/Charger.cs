/*
 * Calls boss.charged when the player enters this trigger during a charge.
 */
using UnityEngine;

public class Charger : MonoBehaviour
{
	public MaggieBoss boss;
	
	void OnTriggerEnter(Collider c)
	{
		if (boss.charging && c.tag == "Player")
		{
			boss.charged();
		}
	}
}
