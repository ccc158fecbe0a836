/*
 * Centers a stone_skull prefab after the base rendering and a translucent slop. It then uses the
 * spawner from addSpawner to spawn up to five orcs at free spots, each turned randomly with a 1.25
 * radius recorded in room.gaps. Unlike DancingShrineRoom, these orcs keep their ai child and
 * weapons. The spawner is then removed from aRoom.spawners and destroyed.
 */
using UnityEngine;

public class DancingSkullRoom : RenderRoom
{
	/// <summary>
	/// Sets both instance counts to 1 and lastZone true; core is false.
	/// </summary>
	public DancingSkullRoom (WorldModel world, GameObject parent) 
                : base(world, parent)
                {
                    //set constraints
                    
                    //A room needs no constraints to be valid
                    
                    //set steering
					minInstances = 1;
					maxInstances = 1;
					lastZone = true;
					core = false;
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

		//do chair
		GameObject chair = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Furniture/stone_skull");
		chair.transform.parent = parent.transform;
		chair.transform.Translate(	room.bounds.x + room.bounds.width * 0.5f,
									0,
									-(room.bounds.y + room.bounds.height * 0.5f));
		// Ceil of the draw times 4 gives 1 to 4 quarter turns of the skull.
		chair.transform.Rotate(Vector3.up, Mathf.Ceil(ParkMiller.getInstance().uniform() * 4) * 90);	//rotate randomly
		room.gaps.Add(chair.transform.position, 1.3f);
		
		//spawners
        AllSpawner allSpawner = (AllSpawner)addSpawner();
	
		//hack away all other spawners
		
		for (int s = 0; s < 5; s++)
		{
			// Five attempts; a zero position skips that orc.
			Vector3 spawnPos = aRoom.getNextPosition(100);
			if (spawnPos.sqrMagnitude > 0)
			{
				//elite or poor orc?
				float rand = UnityEngine.Random.Range(0f, 1f);
				// UnityEngine.Random picks the type: rolls up to 0.33 give a warrior, up to 0.66 a
				// grunt, and anything higher an archer.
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

				// Radius 1.25 is recorded at each orc's spawn position.
				room.gaps.Add(spawnPos, 1.25f);
			}
		}
		//do the next "cell room" (and not this class) for seamless fusion
		aRoom.spawners.Clear();
		// Destroy takes effect at the end of the frame, after the spawner list has been cleared
		// and the orcs created.
		GameObject.Destroy(allSpawner.gameObject);
    }
}
