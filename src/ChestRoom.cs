/*
 * Places chest_challenge_1 at the room center after the base rendering and records a radius of 3
 * around it in room.gaps. On non-mobile builds it then scatters dead skeletons and, when the
 * environment and quality level allow, bones. The constructor sets maxDoorways to 1 and the
 * instance counts to 1 and 2.
 */
using UnityEngine;

public class ChestRoom : RenderRoom
{
	/// <summary>
	/// Sets maxDoorways to 1 as the only constraint; minInstances is 1, maxInstances 2 and core
	/// false.
	/// </summary>
	public ChestRoom (WorldModel world, GameObject parent) 
                : base(world, parent)
                {
                    //set constraints
                    maxDoorways = 1;

                    //A room needs no explicit constraints to be valid apart from the above

                    //set steering
					minInstances = 1;
					maxInstances = 2;
					core = false;
                }

	public override void renderRoom(WorldRoom aRoom)
	{
		base.renderRoom(aRoom);


		// Fixed at 1, so only chest_challenge_1 is ever fetched.
		int chestType = 1;
		GameObject chest = Prefabs.getInstance().fetch(	"_TinyKeep/Prefabs/Environments/" + 
														world.environment.name + 
														"/Traps/chest_challenge_" + chestType);
		// Odd-sized sides get a half-unit shift and even ones none. With width 7, x is
		// room.center.x + 0.5; with height 6, z is -room.center.y.
		chest.transform.Translate(	room.center.x + (MathUtils.isEven(room.bounds.width) ? 0.0f : 0.5f),
								  	0,
									-(room.center.y + (MathUtils.isEven(room.bounds.height) ? 0.0f : 0.5f)));
		chest.transform.parent = parent.transform;
				
		// The chest's radius is recorded, but the skeletons and bones below are placed without
		// reading room.gaps.
		room.gaps.Add(chest.transform.position, 3f);
		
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
				// Skeletons land anywhere inside the bounds inset one unit per side, raised to
				// height 1.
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
