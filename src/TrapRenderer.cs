/*
 * Scatters spike traps over corridor floor cells as a coroutine, yielding a frame per trap so that
 * progress can be reported. renderTraps runs renderCorridorTraps through CR when the level wants
 * traps. It then drops its world and parent references, so each instance renders once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapRenderer {
	
	private WorldModel world;
	private GameObject parent;
	private Level level;
	
	public TrapRenderer( WorldModel world, GameObject parent, Level level ) {
		this.world = world;
		this.parent = parent;
		this.level = level;
	}
	
	public IEnumerator renderTraps() {
		Debug.Log("Rendering traps...");
		
		yield return null;
		
		#region Corrdior Traps
		if ( level.addTraps ) {
			yield return CR.getInstance().startCoroutine(renderCorridorTraps, 0f, false);
		}
		#endregion
		
		world = null;
		parent = null;
		
		Debug.Log("Traps rendered!");
		
		yield return null;
	}
	
	private IEnumerator renderCorridorTraps() {
		Debug.Log("Rendering corridor traps...");
		
		yield return null;
		
		List<WorldCell> cells = new List<WorldCell>( world.grid.Values );
		
		int added = 0;
		// The target is the ceiling of cells times trapChance, so 400 cells at 0.05 gives 20.
		// Cells are then drawn at random until that many traps are placed.
		int toAdd = Mathf.CeilToInt( cells.Count * level.environment.trapChance );
		
		while ( added < toAdd ) {
			var cellIndex = Mathf.FloorToInt( ParkMiller.n() * cells.Count );
			var cell = cells[cellIndex];
			if ( cell.type == WorldCell.FLOOR && cell.room == null ) {
				if ( !level.coreTrapsOnly || ( level.coreTrapsOnly && cell.coreCorridor ) ) {
					// Any EMPTY orthogonal neighbour marks the cell as walled, which leaves only
					// floor cells with non-empty cells on all four sides.
					bool walled = false;
					walled = world.grid[(cell.position.x-1)+","+cell.position.y].type == WorldCell.EMPTY ? true : walled;
					walled = world.grid[(cell.position.x+1)+","+cell.position.y].type == WorldCell.EMPTY ? true : walled;
					walled = world.grid[cell.position.x+","+(cell.position.y-1)].type == WorldCell.EMPTY ? true : walled;
					walled = world.grid[cell.position.x+","+(cell.position.y+1)].type == WorldCell.EMPTY ? true : walled;
					if ( !walled ) {
						GameObject spikeTrap = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/"+world.environment.name+"/Traps/spike_trap");
						spikeTrap.transform.Translate( cell.position.x, 0, -cell.position.y );
						spikeTrap.transform.parent = parent.transform;
						added++;
						// Progress is reported as the fraction of the target placed so far.
						ProgressTracker.getInstance().updateTask("trapRenderer1", (float)added / (float)toAdd);
						yield return null;
					}
				}
			}
		}
		
		Debug.Log("Added " + added +" traps!");
		
		ProgressTracker.getInstance().finishTask("trapRenderer1");
		yield return null;
	}

}
