/*
 * Builds a shrine room with dancing orcs. After the base rendering and a translucent slop it
 * centers a shop_shrine prefab, then casts the result of addSpawner to AllSpawner to spawn up to
 * five orcs directly. Each orc has its ai child deactivated, its sword and shield objects hidden,
 * and MobDancer and MobBehaviourController flags set. Once the orcs exist, the spawner is removed
 * from aRoom.spawners and its GameObject destroyed.
 */
using UnityEngine;

public class DancingShrineRoom : RenderRoom
{
	
	/// <summary>
	/// Sets the instance counts to 1 and the center and centerOnly flags true, with exit and
	/// exitOnly false.
	/// </summary>
	public DancingShrineRoom (WorldModel world, GameObject parent) 
                : base(world, parent)
                {
                    //set constraints
                    
                    //A room needs no constraints to be valid
                    
                    //set steering
					minInstances = 1;
					maxInstances = 1;
					core = false;
					center = true;
                    centerOnly = true;
                    
                    exit = false;
                    exitOnly = false;
                }

	public override void renderRoom(WorldRoom aRoom)
	{			
		base.renderRoom(aRoom);
		
		//random props
		Vector3 pos = aRoom.getNextPosition(100);
		if (pos.magnitude > 0)
		{
			//add slop				
			//choose a slop
			int slopChoice = Mathf.FloorToInt(ParkMiller.getInstance().uniform()  * 8);
			GameObject slop = Prefabs.getInstance().fetch(	"_TinyKeep/Prefabs/Environments/" + 
															world.environment.name + 
															"/Cell/slop_" + slopChoice);
			slop.transform.parent = parent.transform;
			slop.transform.position = pos;
			slop.transform.Rotate(Vector3.up, ParkMiller.n() * 360);	//rotate randomly
			Color color = slop.transform.Find("slop").gameObject.renderer.material.color;
			color.a = 0.75f;
			slop.transform.Find("slop").gameObject.renderer.material.color = color;			
		}

        GameObject shrine = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Furniture/shop_shrine");
		shrine.transform.parent = parent.transform;
		shrine.transform.Translate(	room.bounds.x + room.bounds.width * 0.5f,
									0,
									-(room.bounds.y + room.bounds.height * 0.5f));
		// Ceil of the draw times 4 gives 1 to 4 quarter turns; a draw of 0.3 yields 2 × 90 = 180
		// degrees.
		shrine.transform.Rotate(Vector3.up, Mathf.Ceil(ParkMiller.getInstance().uniform() * 4) * 90);	//rotate randomly
		room.gaps.Add(shrine.transform.position, 1);
		
		//spawners
        AllSpawner allSpawner = (AllSpawner)addSpawner();
	
		//hack away all other spawners
		
		for (int s = 0; s < 5; s++)
		{
			// Five attempts; a zero position means no free spot and skips that orc, so between
			// zero and five orcs appear.
			Vector3 spawnPos = aRoom.getNextPosition(100);
			if (spawnPos.sqrMagnitude > 0)
			{
				//armoured or poor orc?
				float rand = UnityEngine.Random.Range(0f, 1f);
				// Random.Range with float bounds includes both ends. A roll of 0.2 gives a
				// warrior, 0.5 a grunt and 0.8 an archer. This roll uses UnityEngine.Random, not
				// ParkMiller.
				GameObject orc = null;
				if (rand <= 0.33f)
				{
					orc = allSpawner.spawnMob(spawnPos, "orc_warrior", "axe", "orc_shield", false);
				}
				else if (rand <= 0.66f)
				{
					orc = allSpawner.spawnMob(spawnPos, "orc_grunt", "orc_club", null, false);
				}
				else
				{
					orc = allSpawner.spawnMob(spawnPos, "orc_archer", null, null, false);
				}
				orc.transform.Rotate(Vector3.up, UnityEngine.Random.Range(0f, 360f));
                orc.transform.Find("ai").gameObject.SetActive(false);

				// Each orc's spot is recorded in room.gaps with radius 0.75.
				room.gaps.Add(spawnPos, 0.75f);
				
				// Sword and shield are deactivated only where the controller holds them.
				MobCombatController cc = orc.GetComponent<MobCombatController>();
				if (cc.sword != null)
				{
					cc.sword.SetActive(false);
				}
				if (cc.shield != null)
				{
					cc.shield.SetActive(false);
				}
				// These flags are set on MobDancer and MobBehaviourController after the orc is
				// spawned and turned.
				orc.GetComponent<MobDancer>().showHideWeapons = false;
				orc.GetComponent<MobDancer>().deactivate = false;
				orc.GetComponent<MobBehaviourController>().shopOrc = true;
			}
		}
		//do the next "cell room" (and not this class) for seamless fusion
		aRoom.spawners.Clear();
		// The list is cleared first, then the spawner is destroyed. Unity defers Destroy to the
		// end of the frame, after the orcs above have already been spawned.
		GameObject.Destroy(allSpawner.gameObject);
    }
}
