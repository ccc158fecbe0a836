/*
 * Fills the single center room with up to 40 orcs that stand facing one fixed point, with AI and
 * weapons off and set up as MobDancers. The orcs come from a temporary AllSpawner. Afterwards the
 * room's spawner list is cleared and the spawner's GameObject is destroyed.
 */
using UnityEngine;

public class MoshPitRoom : RenderRoom 
{
	

	public MoshPitRoom(WorldModel world, GameObject parent)
		: base(world,parent)
	{
		this.minInstances=1;
		this.maxInstances=1;
		this.core=false;
		this.center=true;
		this.centerOnly=true;
		this.exit=false;
		this.exitOnly=false;
	
	}
	
	public override void renderRoom(WorldRoom aRoom)
	{
		base.renderRoom(aRoom);
		
		
		//add a sticky slop patch
		Vector3 pos=aRoom.getNextPosition(100);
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
		
		
		//keep clear the space the orcs face
		Vector3 leaderPos=new Vector3(7.81f,0f,-4.1f);
		aRoom.gaps.Add(leaderPos,3.5f);
		
		AllSpawner spawn=(AllSpawner)addSpawner();
		for(var n=0;n<40;n++)
		{
			Vector3 p=aRoom.getNextPosition(100);
			if(p.sqrMagnitude>0)
			{
				// Unity's Random, not ParkMiller, picks the orc type: roughly a third each of
				// warrior, grunt and archer.
				float ch=Random.Range(0f,1f);
				GameObject orc=null;
				if(ch<=0.33f)
					orc=spawn.spawnMob(p,"orc_warrior","axe","orc_shield",false);
				else if(ch<=0.66f)
					orc=spawn.spawnMob(p,"orc_grunt","orc_club",null,false);
				else
					orc=spawn.spawnMob(p,"orc_archer",null,null,false);
				orc.transform.rotation=Quaternion.LookRotation(leaderPos-orc.transform.position);
				// Keeping only the yaw leaves orcs upright even when the target is at a different
				// height.
				orc.transform.rotation=Quaternion.Euler(0f,orc.transform.rotation.eulerAngles.y,0f);
				// With the ai child inactive and weapons hidden, the orc is left to its MobDancer.
				orc.transform.Find("ai").gameObject.SetActive(false);
				room.gaps.Add(p,0.75f);
			
				MobCombatController mcc=orc.GetComponent<MobCombatController>();
				if(mcc.sword!=null)
					mcc.sword.SetActive(false);
				if(mcc.shield!=null)
					mcc.shield.SetActive(false);
				MobDancer dnc=orc.GetComponent<MobDancer>();
				dnc.showHideWeapons=false;
				dnc.deactivate=false;
				dnc.randomizeTimings=true;
				
				orc.GetComponent<MobBehaviourController>().shopOrc=true;
				
				//mute some orcs
				if(UnityEngine.Random.Range(0f,1f)<=0.75f)
				{
					// About three quarters of the orcs lose their chatter component.
					Object.Destroy(orc.GetComponent<MobChatterController>());
				}
			}
		}
		aRoom.spawners.Clear();
		Object.Destroy(spawn.gameObject);
	}
}
