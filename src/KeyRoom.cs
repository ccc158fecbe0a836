/*
 * Dresses a key room once the base room is built. It places a large chest holding the zone's wand
 * key near the middle, an optional slop patch and storage props scaled to floor area, then adds a
 * spawner. Entries added to room.gaps last only until fillKeyRoom1 clears them at its end.
 */
using UnityEngine;

public class KeyRoom : RenderRoom 
{
private const float STORAGE_GAP = 1f;
		private const int NUM_BARREL_STACKS = 2;
		private const int NUM_BOXES = 5;
		private const int NUM_COFFINS = 1;
		private const int NUM_VASES = 4;
		private const float KEY_CHEST_GAP = 2f;
	

	public KeyRoom(WorldModel world, GameObject parent)
		: base(world,parent)
	{
		this.core=false;
		this.key=true;
		this.entrance=false;
		this.exit=false;
		this.minInstances=int.MaxValue;
	}
	
	public override void renderRoom(WorldRoom aRoom)
	{
		base.renderRoom(aRoom);
		
		
		fillKeyRoom1();
		addSpawner();
	}
	
	private void fillKeyRoom1()
	{
		GameObject chest=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+
			world.environment.name+"/Furniture/large_chest");
		chest.transform.parent=parent.transform;
		// Each axis is the room midpoint plus the difference of two draws times a quarter span, so
		// the chest can drift either way. Room y maps to negative world z.
		chest.transform.Translate(room.bounds.x+room.bounds.width*0.5f+
			ParkMiller.n()*room.bounds.width*0.25f-ParkMiller.n()*room.bounds.width*0.25f,
			0f,-(room.bounds.y+room.bounds.height*0.5f+
			ParkMiller.n()*room.bounds.height*0.25f-ParkMiller.n()*room.bounds.height*0.25f));
		chest.transform.Rotate(Vector3.up,ParkMiller.n()*360f);
		room.gaps.Add(chest.transform.position,KEY_CHEST_GAP);
	
		// The Chest component sits on a grandchild. The key goes into its container and is tagged
		// with room.key as its zone.
		Chest chestComponent=chest.transform.Find("large_chest")
				.Find("large_chest").gameObject.GetComponent<Chest>();
		GameObject key=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/"+room.key.zoneName+"_wand_key");
		key.transform.parent=chestComponent.container.transform;
		key.transform.position=chest.transform.position;
		chestComponent.content=key;
		key.GetComponent<WandKey>().zone=room.key;
		
		//add a slop patch
		Vector3 pos=room.getNextPosition(100);
		// A zero vector from getNextPosition is treated as no spot found.
		if(pos.magnitude>0)
		{
			int nSlop=(int)Mathf.Floor((ParkMiller.getInstance().uniform())*8);
			GameObject slop=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/slop_"+nSlop);
			slop.transform.parent=parent.transform;
			slop.transform.position=pos;
			slop.transform.Rotate(Vector3.up,ParkMiller.n()*360f);
			Color col=slop.transform.Find("slop").gameObject.renderer.material.color;
			col.a=0.75f;
			slop.transform.Find("slop").gameObject.renderer.material.color=col;
		}
		
		//Add some storage boxes
		float ar=room.bounds.width*room.bounds.height;
		// There is one attempt per six square units, so a 10 by 12 room gets 20. A failed position
		// skips the prop but still spends the attempt.
		int nBoxes=Mathf.FloorToInt(ar/6f);
		for(var n=0;n<nBoxes;n++)
		{
		int t=Mathf.FloorToInt((ParkMiller.n())*4);
		// tMax is the chosen kind's variant count, so t=1 and a draw of 0.5 give box_2.
		int tMax=t==0?NUM_BARREL_STACKS:(t==1?NUM_BOXES:(t==2?NUM_COFFINS:NUM_VASES));
		int nBox=Mathf.FloorToInt((ParkMiller.n())*tMax);
			string boxModel=t==0?"/Furniture/barrel_stack_0":(t==1?"/Storage/box_":(t==2?"/Storage/coffin_":"/Storage/vases_"));
			
			pos=room.getNextPosition(100);
			if(pos.magnitude>0)
			{
			GameObject box=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+
				world.environment.name+boxModel+nBox);
			box.transform.position=pos;
			box.transform.Rotate(Vector3.up,ParkMiller.n()*360f);
			box.transform.parent=parent.transform;
			
			room.gaps.Add(box.transform.position,STORAGE_GAP);
			}
		}

		room.gaps.Clear();
	}
}
