using UnityEngine;

/// <summary>
/// Places a single firepit at the room centre, then adds a spawner.
/// </summary>
public class BrazierRoom : RenderRoom
{
	public BrazierRoom (WorldModel world, GameObject parent)
                : base(world, parent)
                {
                    //set constraints
                    //A room needs no constraints to be valid
                    
                    //set steering
					core = false;
                }

	public override void renderRoom(WorldRoom aRoom)
	{
		base.renderRoom(aRoom);
		
		//fetch from disk
		GameObject firepit = Prefabs.getInstance().fetch(	"_TinyKeep/Prefabs/Environments/" + 
														world.environment.name + 
														"/Lanterns/firepit");
		// The half-unit offset moves the firepit from the centre grid point into the middle of a
		// cell.
		firepit.transform.Translate(	room.center.x + 0.5f,
																0,
																-(room.center.y + 0.5f));
		firepit.transform.parent = parent.transform;
		firepit.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);	//rotate randomly
		// Registering the firepit as a gap keeps later props and spawns away from it.
		aRoom.gaps.Add(firepit.transform.position, 0.75f);
		
		//spawners
		addSpawner();
	}
}
