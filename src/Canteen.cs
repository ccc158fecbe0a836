/*
 * Furnishes a room whose minShortestSide is 6 as an eating area. After the base rendering and a
 * translucent slop, it places a firepit, a pillar, a beer barrel, a barrel stack and dining sets
 * in that order, and each records its position and radius in room.gaps. Placement uses either
 * jittered offsets around the room center or free spots from room.getNextPosition, and a failed
 * lookup skips that item. Once all furniture is down, the gap list is cleared and only the
 * pillar's entry is put back before the spawner is added.
 */
using UnityEngine;

public class Canteen : RenderRoom
{
	//gaps
    const float STANDING_TORCH_GAP = 2;
    /// <summary>
    /// Radius stored in room.gaps with each object's position.
    /// </summary>
    const float DINING_SET_GAP = 2;
    const float BARREL_STACK_GAP = 1.5f;
    const float BEER_BARREL_GAP = 1;
    const float PILLAR_GAP = 1;

	//selectors
	const int NUM_DINING_SETS = 4;
    /// <summary>
    /// Variant counts: the drawn index is appended after "_0", so 4 dining sets cover _00 to _03
    /// and 2 barrel stacks cover _00 and _01 when draws are below 1.
    /// </summary>
    const int NUM_BARREL_STACKS = 2;
    
	/// <summary>
	/// Sets minShortestSide to 6 and minInstances to 1; core is false.
	/// </summary>
	public Canteen (WorldModel world, GameObject parent)
                : base(world, parent)
                {
                    //set constraints
					minShortestSide = 6;
                    
                    //A room needs no explicit constraints to be valid apart from the above
                    
                    //set steering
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

		addStandingTorch();
        GameObject pillar = addPillar();
		addBeerBarrel();
        addBarrelStack();
		addDiningSets();
		
        // Clearing drops every radius recorded so far, including the torch, barrel, stack and
        // dining sets. Afterwards room.gaps holds just the pillar, which is why addPillar returns
        // its GameObject.
        room.gaps.Clear();
		room.gaps.Add(pillar.transform.position, PILLAR_GAP);
        
		
		//spawners
		addSpawner();
	}

	private void addStandingTorch()
	{
		GameObject torch = Prefabs.getInstance().fetch(	"_TinyKeep/Prefabs/Environments/" + 
														world.environment.name + 
														"/Lanterns/firepit");
		torch.transform.parent = parent.transform;
		
		// Offset is the center plus one quarter-extent draw minus another. With width 12, x stays
		// within 3 units either side of the center when both draws lie in [0,1).
		torch.transform.Translate(	room.bounds.x + room.bounds.width  * 0.5f + ParkMiller.n() * room.bounds.width  * 0.25f  - ParkMiller.n() *  room.bounds.width * 0.25f, 
									0,
									-(room.bounds.y + room.bounds.height * 0.5f + ParkMiller.n() * room.bounds.height * 0.25f - ParkMiller.n() * room.bounds.height * 0.25f));
		torch.transform.Rotate(Vector3.up, ParkMiller.n() * 360);	//rotate randomly
		room.gaps.Add(torch.transform.position, STANDING_TORCH_GAP);
	}
	
	private GameObject addPillar()
	{
        // Starting at the zero vector forces at least one pass. The loop redraws until the
        // position is nonzero and room.tooClose no longer rejects it. No object is fetched until a
        // position is accepted.
        Vector3 pillarPosition = new Vector3(0,0,0);
        //prevent pillar overlap
        while (pillarPosition.sqrMagnitude == 0 || room.tooClose(pillarPosition))
        {
            pillarPosition = new Vector3(	room.bounds.x + room.bounds.width  * 0.5f  + ParkMiller.n() * room.bounds.width  * 0.25f - ParkMiller.n() * room.bounds.width * 0.25f, 
                                            0,
                                            -(room.bounds.y + room.bounds.height * 0.5f + ParkMiller.n() * room.bounds.height * 0.25f - ParkMiller.n() * room.bounds.height * 0.25f));
        }
        
		GameObject pillar = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Walls/pillar_men");
		pillar.transform.parent = parent.transform;
		
		pillar.transform.Translate(pillarPosition);
        
		// Only quarter turns are possible: a draw of 0.6 gives floor(2.4) = 2, times 90 = 180
		// degrees.
		pillar.transform.Rotate(Vector3.up, Mathf.FloorToInt(ParkMiller.n() * 4) * 90);
		
        room.gaps.Add(pillar.transform.position, PILLAR_GAP);
        
        // Returned so renderRoom can restore this pillar's gap after it clears the list.
        return pillar;
	}
	
	private void addBeerBarrel()
	{
		// A zero vector means no free spot, so no barrel is created and no gap is added.
		Vector3 barrelPosition = room.getNextPosition(100);
        if (barrelPosition.magnitude > 0)
		{
			GameObject barrel = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Furniture/barrel_01");
			barrel.transform.parent = parent.transform;
			barrel.transform.position = barrelPosition;
			barrel.transform.Rotate(Vector3.up, ParkMiller.n() * 360);	//rotate randomly
            room.gaps.Add(barrel.transform.position, BEER_BARREL_GAP);
		}
	}
    

	private void addBarrelStack()
	{
		Vector3 stackPosition = room.getNextPosition(100);
        if (stackPosition.magnitude > 0)
        {
			// This index is appended after "barrel_stack_0" to pick the prefab.
			int stackChoice = Mathf.FloorToInt(ParkMiller.n() * NUM_BARREL_STACKS);
			GameObject stack = Prefabs.getInstance().fetch(	"_TinyKeep/Prefabs/Environments/" + 
															world.environment.name + 
															"/Furniture/barrel_stack_0" + stackChoice);
			stack.transform.parent = parent.transform;
			stack.transform.position = stackPosition;
			stack.transform.Rotate(Vector3.up, ParkMiller.n() * 360);	//rotate randomly
			room.gaps.Add(stack.transform.position, BARREL_STACK_GAP);
		}
	}
    
    
	private void addDiningSets()
	{		
		float area = room.bounds.width * room.bounds.height;
		// One attempt per 13 square units of floor, rounded down. A 6 by 8 room (area 48) gets 3
		// attempts, and each attempt without a free spot is skipped.
		int numSets = Mathf.FloorToInt(area / 13);
		int setChoice = 0;
		for (int d = 0; d < numSets; d++)
		{
			//get a set
			setChoice = Mathf.FloorToInt(ParkMiller.n() * NUM_DINING_SETS);
			
			//get a position
			Vector3 setPosition = room.getNextPosition(100);
            // The variant draw above has already consumed a random value even when this check
            // skips the set, so later draws shift either way.
            if (setPosition.magnitude > 0)
            {	
			//spawn a set
            GameObject set = Prefabs.getInstance().fetch(	"_TinyKeep/Prefabs/Environments/" + 
															world.environment.name + 
															"/Furniture/low_caste_dining_set_0" + setChoice);
			set.transform.parent = parent.transform;
			set.transform.position = setPosition;
            set.transform.Rotate(Vector3.up, ParkMiller.n() * 360);	//rotate randomly
				room.gaps.Add(set.transform.position, DINING_SET_GAP);
			}
		}
	}
}
