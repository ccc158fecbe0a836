/*
 * Centers a pedestal in the room after the base rendering and a translucent slop, recording a
 * radius of 2 around it in room.gaps. On non-mobile builds it then adds dead skeletons and, when
 * the environment and quality level allow, bones scattered over the room. The constructor sets the
 * instance counts to 1 with the center and centerOnly flags. The pedestal is not rotated after
 * fetching.
 */
using UnityEngine;

public class DragonRoom : RenderRoom
{
	/// <summary>
	/// Sets both instance counts to 1 and the center and centerOnly flags true; no size or doorway
	/// constraint is set.
	/// </summary>
	public DragonRoom (WorldModel world, GameObject parent) 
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
			// Renderer.material is this renderer's own instance, so the 0.75 alpha changes only
			// this slop.
			Color color = slop.transform.Find("slop").gameObject.renderer.material.color;
			color.a = 0.75f;
			slop.transform.Find("slop").gameObject.renderer.material.color = color;			
		}

		//add pedestal
		GameObject pedestal = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Furniture/pedestal");
		pedestal.transform.parent = parent.transform;
		// Center of the bounds with room y negated into world z; bounds at x 2 with width 10 give
		// x 7.
		pedestal.transform.Translate(	room.bounds.x + room.bounds.width * 0.5f,
										0,
										-(room.bounds.y + room.bounds.height * 0.5f));
		// The skeletons and bones below are placed without reading this radius.
		room.gaps.Add(pedestal.transform.position, 2);
		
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
				// Anywhere in the bounds inset one unit per side, at height 1; with width 10 at x
				// 2, x spans 3 to 11 for draws in [0,1).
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
				// boneChoice selects bone_0 to bone_15 when the draw is below 1.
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
	}
}
