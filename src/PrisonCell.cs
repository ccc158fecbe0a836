/*
 * Lays out the starting prison cell, flagged entrance and entranceOnly. It places two tinted
 * blankets near the center, hay in one corner, a bench and bucket toward the opposite corner, a
 * torch with its TriggerSound disabled, an optional bone pile and the intro letter. Positions are
 * fixed offsets from room.center or room.bounds with small ParkMiller jitter. No spawner is added
 * and gaps are not used.
 */
using UnityEngine;

public class PrisonCell : RenderRoom 
{
	

	public PrisonCell(WorldModel world, GameObject parent)
		: base(world,parent)
	{
		this.entrance=true;
		this.entranceOnly=true;
	}
	
	public override void renderRoom(WorldRoom aRoom)
	{
		base.renderRoom(aRoom);
		
		Debug.Log("Rendering starting prison cell at "+aRoom.center.x+","+aRoom.center.y);
		
		
		GameObject blanket=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/blanket");
		// The blanket keeps its prefab height and sits two units right of center. It is pushed up
		// to 0.95 toward more negative z, since room y maps to negative world z.
		blanket.transform.position=new Vector3(room.center.x+2,blanket.transform.position.y,
			-(room.center.y+ParkMiller.getInstance().uniform()*0.95f));
		blanket.transform.Rotate(Vector3.up,90-ParkMiller.getInstance().uniform()*20f);
		blanket.transform.parent=parent.transform;
		
		//colour the blanket
		Renderer r=blanket.transform.Find("blanket").gameObject.renderer;
		r.material.mainTextureOffset=new Vector2(0.056f,0f);
		r.material.color=Colours.BLANKETS[0];
		
		//add a second blanket
			GameObject blanket2=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/blanket");
			// The second blanket copies the first blanket's height.
			blanket2.transform.position=new Vector3(room.center.x-2,blanket.transform.position.y,
				-(room.center.y-ParkMiller.getInstance().uniform()*0.5f));
			blanket2.transform.Rotate(Vector3.up,90+ParkMiller.getInstance().uniform()*12f);
			blanket2.transform.parent=parent.transform;
			
			r=blanket2.transform.Find("blanket").gameObject.renderer;
			r.material.mainTextureOffset=new Vector2(0.056f,0f);
			r.material.color=Colours.BLANKETS[0];
		
		GameObject hay=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/cell_hey");
		// Hay sits about one unit in from the min-x, max-y corner, jittered up to 0.2 either way.
		// It is turned up to 10 degrees either way and scaled up to 10% larger on x and z.
		hay.transform.position=new Vector3(room.bounds.x+1f+ParkMiller.getInstance().uniform()*0.2f-ParkMiller.getInstance().uniform()*0.2f,hay.transform.position.y,
			-(room.bounds.y+room.bounds.height-1f+ParkMiller.getInstance().uniform()*0.2f-ParkMiller.getInstance().uniform()*0.2f));
		hay.transform.Rotate(Vector3.up,ParkMiller.getInstance().uniform()*10f-ParkMiller.getInstance().uniform()*10f);
		hay.transform.localScale=new Vector3(1f+ParkMiller.getInstance().uniform()*0.1f,1f,1f+ParkMiller.getInstance().uniform()*0.1f);
		hay.transform.parent=parent.transform;
		
		
		GameObject bench=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/cell_bench");
		bench.transform.position=new Vector3(room.bounds.x+room.bounds.width-1f,bench.transform.position.y,
			-(room.bounds.y+1.6f));
		bench.transform.Rotate(Vector3.up,ParkMiller.getInstance().uniform()*-20f);
		bench.transform.parent=parent.transform;
		
		
		GameObject bucket=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/wooden_bucket");
		bucket.transform.position=new Vector3(room.bounds.x+room.bounds.width-1.5f,bucket.transform.position.y,
			-(room.bounds.y+2f));
		bucket.transform.parent=parent.transform;
		
		GameObject torch=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Lanterns/standing_torch");
		torch.transform.position=new Vector3(room.center.x+1.5f,torch.transform.position.y,
			-(room.center.y-1.7f));
		torch.transform.parent=parent.transform;
		torch.transform.Find("standing_torch").gameObject.GetComponent<TriggerSound>().isEnabled=false;
		
		//a pile of bones in the corner
			if(world.environment.addBones 
				&&QualitySettings.GetQualityLevel()>=1
				&&!_TinyKeepMain.isMobile())
			{
			int i=20;
			for(var n=0;n<i;n++)
			{
			// The first bone is forced to bone_1. Later bones pick bone_2 to bone_15 for draws in
			// [0,1).
			int nBody=2+Mathf.FloorToInt(ParkMiller.n()*14);
			if(n==0)
				nBody=1; //bone_1
			GameObject body=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/bone_"+nBody);
			// Each bone starts 0.1 higher than the previous one, from 0.1 up to 2.0 for the
			// twentieth. They spread up to one unit either way around a point two units in from
			// max-x and 1.5 in from max-y.
			body.transform.position=new Vector3(
				room.bounds.x+room.bounds.width-2f+ParkMiller.getInstance().uniform()*1f-ParkMiller.getInstance().uniform()*1f,0.1f+(n*0.1f),
			-(room.bounds.y+room.bounds.height-1.5f+ParkMiller.getInstance().uniform()*1f-ParkMiller.getInstance().uniform()*1f));
			// Three random rotations give each bone an arbitrary orientation.
			body.transform.Rotate(Vector3.up,ParkMiller.n()*360f);
			body.transform.Rotate(Vector3.forward,ParkMiller.n()*360f);
			body.transform.Rotate(Vector3.right,ParkMiller.n()*360f);
			body.transform.parent=parent.transform;
			}
			}
			
			//Intro letter
			GameObject letter=Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/letter");
			letter.name="Intro Letter";
			// The letter lies just above the floor at y 0.03, half a unit off center on both axes,
			// at a fixed 68 degree heading.
			letter.transform.position=new Vector3(room.center.x+0.5f,0.03f,-(room.center.y+0.5f));
			letter.transform.Rotate(Vector3.up,68f);
			letter.transform.parent=parent.transform;
			
			
			
	}
}
