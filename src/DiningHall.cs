/*
 * Lays out a formal hall in a room whose minShortestSide is 6. After the base rendering and a slop
 * prop, it places four pillars at the quarter points, one chandelier at the center and a row of
 * dining sets along the longer axis, then adds a spawner. Each helper recomputes orientation the
 * same way, treating width ≥ height as horizontal, so all three agree on which axis is long.
 */
using UnityEngine;

public class DiningHall : RenderRoom
{
	//gaps
	const float DINING_SET_GAP = 1.24f;
	
	/// <summary>
	/// DINING_SET_GAP is the spacing between neighbouring set centers in the row. NUDGE bounds the
	/// random yaw in degrees either way.
	/// </summary>
	const float NUDGE = 5f;

	public DiningHall (WorldModel world, GameObject parent)
                : base(world, parent)
                {
                    //set constraints
					minShortestSide = 6;

                    //A room needs no explicit constraints to be valid apart from the above

                    //set steering
					maxInstances = 2;
					minInstances = 1;
					core = false;
                }

	public override void renderRoom(WorldRoom aRoom)
	{
		base.renderRoom(aRoom);
		
		//random props
		Vector3 pos = aRoom.getNextPosition(100);
		if (pos.magnitude > 0)
		{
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

		addPillars();
        addChandeliers();
		addDiningSets();
		
		//spawners
		addSpawner();
	}

	private void addPillars()
	{
		// Ties count as horizontal.
		bool horizontalOrientation = room.bounds.width >= room.bounds.height;
		
		//4 Pillars
		for (int x = 0; x < 2; x++)
		{
			for (int z = 0; z < 2; z++)
			{
				GameObject pillar = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Walls/pillar_men");
				// Quarter and three-quarter points: bounds at x 10 with width 12 put pillars at x
				// 13 and 19.
				pillar.transform.Translate(	room.bounds.x + room.bounds.width * 0.25f + x * room.bounds.width * 0.5f,
											0,
											-(room.bounds.y + room.bounds.height * 0.25f + z * room.bounds.height * 0.5f));
				pillar.transform.parent = parent.transform;
				room.gaps.Add(pillar.transform.position, 1f);
				// Horizontal rooms turn the z = 0 row 180 degrees and leave the other row at 0.
				// Vertical rooms turn the x = 0 column 90 degrees and the other 270.
				if (horizontalOrientation)
				{
					if (z == 0)
					{
						pillar.transform.Rotate(Vector3.up, 180);
					}
					else
					{
						pillar.transform.Rotate(Vector3.up, 0);
					}
				}
				else
				{
					if (x == 0)
					{
						pillar.transform.Rotate(Vector3.up, 90);
					}
					else
					{
						pillar.transform.Rotate(Vector3.up, 270);
					}
				}
			}
		}
	}

    
    private void addChandeliers()
	{
        bool horizontalOrientation = room.bounds.width >= room.bounds.height;
        
		//spawn chandeliers
		int numChands = 1;
		// With one chandelier, (c + 1) × width / (numChands + 1) equals width / 2, so it sits at
		// the room center in either orientation.
		for (int c = 0; c < numChands; c++)
		{
			GameObject chand = Prefabs.getInstance().fetch(	"_TinyKeep/Prefabs/Environments/" + 
															world.environment.name + 
															"/Lanterns/chandelier");
			chand.transform.Translate(	room.bounds.x + (horizontalOrientation ? (c + 1) * (room.bounds.width / (numChands + 1)) : room.bounds.width * 0.5f ),
										0,
										-(room.bounds.y + (horizontalOrientation ? room.bounds.height * 0.5f : (c + 1) * (room.bounds.height / (numChands + 1)))));
			chand.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);	//rotate randomly
			chand.transform.parent = parent.transform;
		}
	}

	private void addDiningSets()
	{
		bool horizontalOrientation = room.bounds.width >= room.bounds.height;
		
		//dining sets
		float side = horizontalOrientation ? room.bounds.width : room.bounds.height;
		// One set per 3 units of the long side, so side 12 gives 4 sets.
		int numSets = Mathf.FloorToInt(side / 3);
		string diningSetChoice = "00";
		string diningSetFuirniture = string.Empty;
		// One draw picks bench_ or plain sets for the whole row.
		if (ParkMiller.getInstance().uniform() >= 0.5)
		{
			diningSetFuirniture = "bench_";
		}
		else
		{
			diningSetFuirniture = string.Empty;
		}
		for (int d = 0; d < numSets; d++)
		{
			// d == 0 is tested first, so 4 sets become host, 00, 00, end, and a single set is only
			// host.
			if (d == 0)
			{
				diningSetChoice = "host";
			}
			else if (d == numSets - 1)
			{
				diningSetChoice = "end";
			}
			else
			{
				diningSetChoice = "00";
			}

			GameObject set = Prefabs.getInstance().fetch(	"_TinyKeep/Prefabs/Environments/" + 
															world.environment.name + "/Furniture/" + 
															diningSetFuirniture + 
															"dining_set_" + diningSetChoice);
			set.transform.parent = parent.transform;
			// The row is centered: the first offset is -(numSets - 1) × 1.24 / 2. For 4 sets this
			// gives -1.86, -0.62, 0.62 and 1.86 from the middle of the long side.
			set.transform.Translate(	room.bounds.x + (horizontalOrientation ? room.bounds.width * 0.5f - (numSets - 1) * DINING_SET_GAP * 0.5f + d * DINING_SET_GAP : room.bounds.width * 0.5f ),
										0,
										-(room.bounds.y + (horizontalOrientation ? room.bounds.height * 0.5f : room.bounds.height * 0.5f - (numSets - 1) * DINING_SET_GAP * 0.5f + d * DINING_SET_GAP)));


			if (!horizontalOrientation)
			{
				set.transform.Rotate(Vector3.up, 90);
			}
			// Two draws are subtracted to give a yaw within ±NUDGE degrees when both lie in [0,1).
			set.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * NUDGE - ParkMiller.getInstance().uniform() * NUDGE);	//rotate randomly

		}		
	}
}
