/*
 * Centers a cauldron in the room after the base rendering and a translucent slop, recording a
 * radius of 2 around it in room.gaps. On non-mobile builds it then scatters dead skeletons and,
 * when the environment and quality level allow, bones across the room before adding a spawner. The
 * constructor sets both minInstances and maxInstances to 1.
 */
using UnityEngine;

public class CauldronRoom : RenderRoom
{
	public CauldronRoom (WorldModel world, GameObject parent)
                : base(world, parent)
                {
                    //set constraints
                    //A room needs no constraints to be valid
                    
                    //set steering
					minInstances = 1;
					maxInstances = 1;
					core = false;
                }

	public override void renderRoom(WorldRoom aRoom)
	{
		base.renderRoom(aRoom);
		
		//random props
		Vector3 pos = aRoom.getNextPosition(100);
		// A zero vector from getNextPosition means no free spot, so the slop is skipped.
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
			// Renderer.material is this renderer's own instance, so the 0.75 alpha affects only
			// this slop.
			Color color = slop.transform.Find("slop").gameObject.renderer.material.color;
			color.a = 0.75f;
			slop.transform.Find("slop").gameObject.renderer.material.color = color;			
		}

		//add cauldron
		GameObject cauldron = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Furniture/cauldron");
		cauldron.transform.parent = parent.transform;
		// Half the width and height from the bounds origin gives the center, with room y negated
		// into world z; a room at y 4 with height 6 puts the cauldron at z -7.
		cauldron.transform.Translate(	room.bounds.x + room.bounds.width * 0.5f,
																0,
																-(room.bounds.y + room.bounds.height * 0.5f));
		// Ceil of the draw times 4 gives 1 to 4 quarter turns for draws in (0,1); a draw of 0.6
		// yields 3 × 90 = 270 degrees.
		cauldron.transform.Rotate(Vector3.up, Mathf.Ceil(ParkMiller.getInstance().uniform() * 4) * 90);	//rotate randomly
		room.gaps.Add(cauldron.transform.position, 2);
		
		if (!_TinyKeepMain.isMobile())
		{
			// Skeleton count is the floor of twice the ParkMiller.n() draw.
			int numSkeletons = Mathf.FloorToInt(ParkMiller.n() * 2);
			for (int n = 0; n < numSkeletons; n++)
			{
				//fetch from disk
				GameObject skel = Prefabs.getInstance().fetch(	"_TinyKeep/Prefabs/Environments/" + 
																world.environment.name + 
																"/Cell/dead_skeleton");
				// Placed anywhere in the bounds inset one unit per side at height 1, then tumbled
				// about the forward and up axes; placement does not read room.gaps.
				skel.transform.Translate(	room.bounds.x +  1 + ParkMiller.getInstance().uniform() * (room.bounds.width - 2),
											1,
											-(room.bounds.y + 1 + ParkMiller.getInstance().uniform() * (room.bounds.height - 2)));
				skel.transform.parent = parent.transform;
				skel.transform.Rotate(Vector3.forward, ParkMiller.getInstance().uniform() * 360);	//rotate randomly
				skel.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);	//rotate randomly
			}
		}
		
		// Bones require the environment's addBones flag, quality level 1 or higher, and a
		// non-mobile build.
		if (world.environment.addBones == true && QualitySettings.GetQualityLevel() >= 1 && !_TinyKeepMain.isMobile())
		{
			int numBones = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 20);
			for (int n = 0; n < numBones; n++)
			{
				//fetch from disk
				int boneChoice = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 16);
				// Picks bone_0 to bone_15 when the draw is below 1.
				GameObject bone = Prefabs.getInstance().fetch(	"_TinyKeep/Prefabs/Environments/" + 
																world.environment.name + 
																"/Cell/bone_" + boneChoice);
				bone.transform.Translate(	room.bounds.x +  1 + ParkMiller.getInstance().uniform() * (room.bounds.width - 2),
											1,
											-(room.bounds.y + 1 + ParkMiller.getInstance().uniform() * (room.bounds.height - 2)));
				bone.transform.parent = parent.transform;
				bone.transform.Rotate(Vector3.forward, ParkMiller.getInstance().uniform() * 360);	//rotate randomly
				bone.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);	//rotate randomly
			}
		}
		
		//spawners
		addSpawner();
	}
}
