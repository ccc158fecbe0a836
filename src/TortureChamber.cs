/*
 * Dresses a room with a firepit at its centre, hanging cages along its two longer walls, optional
 * stocks and, off mobile, a dead skeleton, then adds a spawner. renderRoom calls the base first
 * and then reads the room field for bounds. addHangingCages walks one wall line of world.grid and
 * splits it into sections at doorway cells, placing one cage per long enough section. Grid y maps
 * to negative world z throughout.
 */
using UnityEngine;

public class TortureChamber : RenderRoom {
	
	private const float MINIMUM_SECTION_SIZE_FOR_CAGE = 2f;
	private const int NUM_HANGING_CAGE_TYPES = 3;
	
	public TortureChamber( WorldModel world, GameObject parent ) : base( world, parent ) {
		this.maxLongestSide = 6;
		this.minInstances = 2;
		
		this.core = false;
	}
	
	public override void renderRoom( WorldRoom aRoom ) {
		
		base.renderRoom( aRoom );
		
		#region Fire
		GameObject campfire = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Lanterns/firepit");
		// The 0.5 puts the firepit on the middle of the centre cell.
		campfire.transform.Translate( room.center.x + 0.5f, 0, -( room.center.y + 0.5f ) );
		campfire.transform.parent = parent.transform;
		campfire.transform.Rotate( Vector3.up, ParkMiller.getInstance().uniform() * 360f );
		aRoom.gaps.Add(campfire.transform.position, 0.75f);
		#endregion
		
		#region Cages
		// Square or tall rooms get cages on the left and right columns, and wider rooms get them
		// on the top and bottom rows. The far line gets offset 1, so both lines sit on the room's
		// outer edges, at x and x + width.
		if ( room.bounds.width <= room.bounds.height ) {
			addHangingCages(   90, (int)room.bounds.x, 					   (int)room.bounds.x, 					  (int)room.bounds.y, (int)(room.bounds.y + room.bounds.height) );
			addHangingCages(   270, (int)(room.bounds.x + ( room.bounds.width - 1f )), (int)(room.bounds.x + ( room.bounds.width - 1f )), (int)room.bounds.y, (int)(room.bounds.y + room.bounds.height), 1f );
		} else {
			addHangingCages(   180, (int)room.bounds.x, (int)(room.bounds.x + room.bounds.width), (int)(room.bounds.y), (int)(room.bounds.y), 0, 0 );
			addHangingCages(    0, (int)room.bounds.x, (int)(room.bounds.x + room.bounds.width), (int)(room.bounds.y + ( room.bounds.height - 1f )), (int)(room.bounds.y + ( room.bounds.height - 1f ) ), 0, 1f );
		}
		#endregion
		
		if ( !_TinyKeepMain.isMobile() ) {
			#region Dead Skeletons
			// Gives 0 or 1 skeleton when n() is below 1, placed one unit inside the bounds at
			// height 1 and tumbled about two axes.
			int numDeadSkeletons = Mathf.FloorToInt( ParkMiller.n() * 2f );
			for ( int i = 0; i < numDeadSkeletons; i++ ) {
				GameObject deadSkeleton = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/dead_skeleton");
				deadSkeleton.transform.Translate( room.bounds.x + 1f + ParkMiller.getInstance().uniform() * ( room.bounds.width - 2f ), 1f, -( room.bounds.y + 1f + ParkMiller.getInstance().uniform() * ( room.bounds.height - 2f ) ) );
				deadSkeleton.transform.parent = parent.transform;
				deadSkeleton.transform.Rotate( Vector3.forward, ParkMiller.getInstance().uniform() * 360f );
				deadSkeleton.transform.Rotate( Vector3.up, ParkMiller.getInstance().uniform() * 360f );
			}
			#endregion
		}
		
		addSpawner();
		
	}
	
	/// <summary>
	/// The loop runs from start to end inclusive along one wall line, because one axis is fixed.
	/// cageLength or cageDepth is updated after the check, so at a doorway or at the last cell it
	/// holds the distance from the section start to the previous cell.
	/// </summary>
	private void addHangingCages( float angle, int startX, int endX, int startY, int endY, float offsetX = 0, float offsetY = 0 ) {
		#region Hanging Cages
		float startLocalX = startX;
		float startLocalY = startY;
		float cageLength;
		float cageDepth;
		cageLength = cageDepth = 0f;
		for ( var i = startX; i <= endX; i++ ) {
			for ( var j = startY; j <= endY; j++ ) {
				var cell = world.grid[i+","+j];
				if ( cell.type == WorldCell.DOORWAY || cell.type == WorldCell.DOORARCH || ( i == endX && j == endY ) ) {
					// For example, take a column starting at y 10 with a doorway at y 14. At the
					// check cageDepth is 3, so a cage goes at z -(10 + 1.5 + 0.5) = -12, and the
					// section restarts at 15.
					if ( cageLength >= MINIMUM_SECTION_SIZE_FOR_CAGE || cageDepth >= MINIMUM_SECTION_SIZE_FOR_CAGE ) {
						int cageId = 0;
						// cageId is 0 half the time; otherwise it is floor(u * 2) + 1, which is 1
						// or 2.
						if ( ParkMiller.getInstance().uniform() >= 0.5f ) {
							cageId = Mathf.FloorToInt( ParkMiller.getInstance().uniform() * ( NUM_HANGING_CAGE_TYPES - 1 ) ) + 1;
						}
						GameObject cage = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/hanging_cage_0"+cageId);
						cage.transform.Translate( startLocalX + cageLength * 0.5f + ( cageLength > 0 ? 0.5f : 0 ) + offsetX, 0, -( startLocalY + cageDepth * 0.5f + ( cageDepth > 0 ? 0.5f : 0 ) + offsetY ) );
						cage.transform.parent = parent.transform;
						cage.transform.Rotate( Vector3.up, angle );
						room.gaps.Add(cage.transform.position, 2.0f);
						
						// Only cage type 2 can get stocks, on a further even chance, at the same
						// spot and angle.
						if ( cageId == 2 && ParkMiller.getInstance().uniform() > 0.5f ) {
							GameObject stocks = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Cell/stocks");
							stocks.transform.Translate( startLocalX + cageLength * 0.5f + ( cageLength > 0 ? 0.5f : 0 ) + offsetX, 0, -( startLocalY + cageDepth * 0.5f + ( cageDepth > 0 ? 0.5f : 0 ) + offsetY ) );
							stocks.transform.parent = parent.transform;
							stocks.transform.Rotate( Vector3.up, angle );
						}
						
					}
					
					// Whichever span was growing decides the axis to restart on; if both are 0,
					// the start stays put.
					if ( cageLength > 0 ) {
						startLocalX = i+1;
					} else if ( cageDepth > 0 ) {
						startLocalY = j+1;
					}
				}
				
				cageLength = i-startLocalX;
				cageDepth = j-startLocalY;
				#endregion
				
			}
		}
	}
}
