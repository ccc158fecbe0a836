/*
 * Fills a room with an optional pool of slop, a large tree at its centre and, on higher quality
 * non-mobile settings, scattered bones, then adds a spawner. treeIndex persists on the instance,
 * so successive rooms rendered by the same object alternate between the two tree prefabs.
 */
using UnityEngine;

public class TreeRoom : RenderRoom {
	
	private int treeIndex;
	
	public TreeRoom( WorldModel world, GameObject parent ) : base( world, parent ) {
		this.minInstances = 2;
		this.maxInstances = 3;
		
		this.core = true;
	}
	
	public override void renderRoom( WorldRoom aRoom ) {
		
		base.renderRoom( aRoom );
		
		// Lava 
		Vector3 lavaPosition = aRoom.getNextPosition( 100 );
		// A zero vector from getNextPosition is taken as no position, and the slop is skipped.
		if ( lavaPosition.magnitude > 0f ) {
			// Picks one of eight variants, slop_0 to slop_7.
			int lavaIndex = Mathf.FloorToInt( ParkMiller.getInstance().uniform() * 8f );
			GameObject slop = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/slop_"+lavaIndex);
			slop.transform.parent = parent.transform;
			slop.transform.position = lavaPosition;
			slop.transform.Rotate( Vector3.up, ParkMiller.n() * 360f );
			
			Color lavaColor = slop.transform.Find("slop").gameObject.renderer.material.color;
			lavaColor.a = 0.75f;
			slop.transform.Find("slop").gameObject.renderer.material.color = lavaColor;
		}
		
		// Tree
		GameObject tree1 = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Furniture/big_tree_0"+treeIndex);
		tree1.transform.parent = parent.transform;
		tree1.transform.Translate( room.bounds.x + room.bounds.width * 0.5f, 0, -( room.bounds.y + room.bounds.height * 0.5f ) );
		// Ceil rounds the turn to whole degrees, from 0 to 360.
		tree1.transform.Rotate( Vector3.up, Mathf.Ceil( ParkMiller.getInstance().uniform() * 360 ) );
		room.gaps.Add(tree1.transform.position, 1.5f);
		
		// Cycles 0, 1, 0 and so on, so big_tree_00 and big_tree_01 alternate.
		treeIndex++;
		if ( treeIndex > 1 ) {
			treeIndex = 0;
		}

		// Dead bodies / Bones
		if ( world.environment.addBones && QualitySettings.GetQualityLevel() >= 1 && !_TinyKeepMain.isMobile() ) {
			// Places up to 19 bones, each chosen from sixteen prefabs, one unit inside the bounds
			// and tumbled about two axes.
			int numBones = Mathf.FloorToInt( ParkMiller.getInstance().uniform() * 20f );
			for ( int i = 0; i < numBones; i++ ) {
				int boneIndex = Mathf.FloorToInt( ParkMiller.getInstance().uniform() * 16f );
				GameObject bone = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/bone_"+boneIndex);
				bone.transform.Translate( room.bounds.x + 1f + ParkMiller.getInstance().uniform() * ( room.bounds.width - 2f ), 1f, -( room.bounds.y + 1f + ParkMiller.getInstance().uniform() * ( room.bounds.height - 2f ) ) );
				bone.transform.parent = parent.transform;
				bone.transform.Rotate( Vector3.forward, ParkMiller.getInstance().uniform() * 360f );
				bone.transform.Rotate( Vector3.up, ParkMiller.getInstance().uniform() * 360f );
			}
		}
		
		addSpawner();
		
	}
}
