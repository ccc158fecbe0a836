/*
 * Builds the single room flagged center and centerOnly that holds skeleton_king_2. After the base
 * room it adds an optional slop patch and, on non-mobile builds, a possible body and a bone
 * scatter. It ends with an AllSpawner that places the king with king_sword_2 at the midpoint of
 * the bounds. Prop choices come from ParkMiller draws, so the layout follows that generator's
 * sequence.
 */
using UnityEngine;

public class King2Room : RenderRoom 
{
	public King2Room(WorldModel world, GameObject parent)
		: base(world,parent)
	{
		this.minInstances=1;
		this.maxInstances=1;
		this.exit=false;
		this.exitOnly=false;
		this.center=true;
		this.centerOnly=true;
	}
	
	public override void renderRoom(WorldRoom aRoom)
	{
		base.renderRoom(aRoom);
		
		
		//add a sticky slop patch
		Vector3 pos=aRoom.getNextPosition(100);
		// The slop asks aRoom for a free position. The bodies and bones below read room.bounds
		// directly.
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
		
				//add a couple of dead bodies on the floor
		if(!_TinyKeepMain.isMobile())
		{
		// The floor of a draw times 2 gives 0 or 1 body for draws in [0,1).
		for(int nBodies=Mathf.FloorToInt(ParkMiller.n()*2),n=0;n<nBodies;n++)
		{
			GameObject body=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/dead_skeleton");
			// Bodies land inside a one-unit margin of the bounds at height 1, offset from the
			// prefab's fetched position.
			body.transform.Translate(room.bounds.x+1+
				ParkMiller.getInstance().uniform()*(room.bounds.width-2),1f,
				-(room.bounds.y+1f+ParkMiller.getInstance().uniform()*(room.bounds.height-2)));
			body.transform.parent=parent.transform;
			body.transform.Rotate(Vector3.forward,ParkMiller.getInstance().uniform()*360f);
			body.transform.Rotate(Vector3.up,ParkMiller.getInstance().uniform()*360f);
		}
		}
		
		if(world.environment.addBones 
			&&QualitySettings.GetQualityLevel()>=1
			&&!_TinyKeepMain.isMobile())
		{
		// Bones need the environment flag, quality level 1 or higher and a non-mobile build. There
		// are up to 19 of them, each from bone_0 to bone_15.
		for(int nBones=Mathf.FloorToInt(ParkMiller.getInstance().uniform()*20),n=0;n<nBones;n++)
		{
		int nBody=Mathf.FloorToInt(ParkMiller.getInstance().uniform()*16);
		GameObject body=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/bone_"+nBody);
		body.transform.Translate(room.bounds.x+1+
			ParkMiller.getInstance().uniform()*(room.bounds.width-2),1f,
			-(room.bounds.y+1f+ParkMiller.getInstance().uniform()*(room.bounds.height-2)));
		body.transform.parent=parent.transform;
		body.transform.Rotate(Vector3.forward,ParkMiller.getInstance().uniform()*360f);
		body.transform.Rotate(Vector3.up,ParkMiller.getInstance().uniform()*360f);
		}
		}
		
		//add a spawner which will only spawn the king
		AllSpawner spawn=(AllSpawner)addSpawner();
		GameObject king=spawn.spawnMob(new Vector3(room.bounds.x+room.bounds.width*0.5f,0f,-(room.bounds.y+room.bounds.height*0.5f)),"skeleton_king_2","king_sword_2",null,false);
		king.transform.Rotate(Vector3.up,0f);
	}
}
