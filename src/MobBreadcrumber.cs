/*
 * Drops a breadcrumb object at the mob's position every 0.2 seconds while the mob is activated and
 * not frozen, and keeps the crumbs in trail with the newest first. Each crumb removes itself two
 * seconds later through removeBreadcrumb, so the trail covers about the last two seconds of
 * positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MobBreadcrumber : MonoBehaviour
{
	private Mob mob;
	private Transform dynamic;
	
	public List<GameObject> trail = new List<GameObject>();
	
	public void removeBreadcrumb(GameObject crumb)
	{
		// Drops the last entry, which is the oldest crumb because new ones go in at index 0 and
		// every crumb lives the same two seconds.
		trail.RemoveAt(trail.Count-1);
	}
	
	private void Start ()
	{
		mob = GetComponent<Mob>();
		
		CR.getInstance().startCoroutine(startBreadcrumbCycle, 0f, false);
	}
	
	private IEnumerator startBreadcrumbCycle() 
	{
		while (true)
		{
			if (mob.activated && mob.frozen == false)
			{
				GameObject crumb = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Etc/breadcrumb");
				// Only x and z come from the mob; the crumb keeps the prefab's own height.
				crumb.transform.position = new Vector3(transform.position.x, crumb.transform.position.y, transform.position.z);
				if (dynamic == null)
				{
					// Looked up by name on the first crumb only and then cached.
					dynamic = GameObject.Find("Dynamic Dungeon Container").transform;
				}
				crumb.transform.parent = dynamic;
			
				crumb.GetComponent<MobBreadcrumb>().breadcrumber = this;
			
				trail.Insert(0, crumb);
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
}
