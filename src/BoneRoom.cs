/*
 * Dresses a room with scattered debris on top of the base room rendering, then adds a spawner. It
 * places one translucent slop prop at a free position, a random number of hey_ piles on non-mobile
 * builds, and bones when the environment and quality level allow. Each prefab is fetched by a path
 * built from world.environment.name and parented under parent. It is then placed at a spot from
 * aRoom.getNextPosition or anywhere inside room.bounds inset by one unit. Every random choice
 * comes from ParkMiller, so the layout follows that generator's sequence.
 */
using UnityEngine;

public class BoneRoom : RenderRoom
{
	/// <summary>
	/// Sets only the base-class steering fields (minInstances 1, core false, entrance true); no
	/// size or doorway constraint is set.
	/// </summary>
	public BoneRoom (WorldModel world, GameObject parent)
                : base(world, parent)
                {
                    //set constraints
                    //A room needs no constraints to be valid
                    
                    //set steering
					minInstances = 1;
					core = false;
					entrance = true;
                }

	public override void renderRoom(WorldRoom aRoom)
	{
		base.renderRoom(aRoom);
		
		//random props
		Vector3 pos = aRoom.getNextPosition(100);
		// A zero vector from getNextPosition is treated as no free spot, so the slop is skipped
		// rather than placed at the origin.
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
			// Renderer.material yields this renderer's own material instance, so setting alpha to
			// 0.75 tints only this slop and not other objects that share the prefab's material.
			Color color = slop.transform.Find("slop").gameObject.renderer.material.color;
			color.a = 0.75f;
			slop.transform.Find("slop").gameObject.renderer.material.color = color;			
		}
		
		if (!_TinyKeepMain.isMobile())
		{
			// Up to 20 hey_ piles are attempted, each needing its own free position; a failed
			// lookup skips that pile, so fewer may appear.
			int numBones = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 20);
			for (int n = 0; n < numBones; n++)
			{
				pos = aRoom.getNextPosition(100);
				if (pos.magnitude > 0)
				{
					// Selects hey_0 to hey_8 when the draw is below 1.
					int heyType = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 9);
					//fetch from disk
					GameObject heyPile = Prefabs.getInstance().fetch(	"_TinyKeep/Prefabs/Environments/" + 
																	world.environment.name + 
																	"/Cell/hey_" + heyType);
					heyPile.transform.parent = parent.transform;
					heyPile.transform.position = pos;
					heyPile.transform.Rotate(Vector3.up, ParkMiller.n() * 360);	//rotate randomly
				}
			}
		}
				
		if (!_TinyKeepMain.isMobile())
		{
			int numSkeletons = 0;
			for (int n = 0; n < numSkeletons; n++)
			{
				//fetch from disk
				GameObject skel = Prefabs.getInstance().fetch(	"_TinyKeep/Prefabs/Environments/" + 
																world.environment.name + 
																"/Cell/dead_skeleton");
				skel.transform.Translate(	room.bounds.x +  1 + ParkMiller.getInstance().uniform() * (room.bounds.width - 2),
											1,
											-(room.bounds.y + 1 + ParkMiller.getInstance().uniform() * (room.bounds.height - 2)));
				skel.transform.parent = parent.transform;
				skel.transform.Rotate(Vector3.forward, ParkMiller.getInstance().uniform() * 360);	//rotate randomly
				skel.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);	//rotate randomly
			}
		}
		
		// Bones need all three conditions: the environment's addBones flag, quality level 1 or
		// higher, and a non-mobile build.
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
				// Bones skip the free-position lookup and land anywhere in the room inset one unit
				// per side. With bounds.x 10 and width 8, x spans 11 to 17 for draws in [0,1).
				// Room y is negated into world z, and the height of 1 lifts the bones off the
				// floor.
				bone.transform.Translate(	room.bounds.x +  1 + ParkMiller.n() * (room.bounds.width - 2),
											1,
											-(room.bounds.y + 1 + ParkMiller.n() * (room.bounds.height - 2)));
				bone.transform.parent = parent.transform;
				bone.transform.Rotate(Vector3.forward, ParkMiller.getInstance().uniform() * 360);	//rotate randomly
				bone.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);	//rotate randomly
			}
		}
		
		//spawners
		addSpawner();
	}
}
