/*
 * Scatters clutter over accepted floor cells using nested coroutines. renderJunk runs
 * renderCorridorJunk through CR, then drops its world and parent references. renderCorridorJunk
 * samples random cells until it has accepted ceil(cell count × junkCount) of them. A cell is
 * accepted if it is a floor cell outside the entrance room with no empty orthogonal neighbour.
 * Each accepted cell independently rolls for blocks, hey piles, slop, bones and a skeleton, then
 * yields one frame and reports progress under "junkRenderer1".
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class JunkRenderer {

	/// <summary>
	/// The number of block prefabs: suffixes 0–8 pick block_00 to block_08.
	/// </summary>
	private const int BLOCK_TYPES = 9;

	private WorldModel   world;

	private GameObject   parent;
	
	public JunkRenderer (WorldModel world, GameObject parent) {
		this.world  = world;
		this.parent = parent;
	}

	public IEnumerator renderJunk () {
		Debug.Log("Rendering junk...");
		yield return null;

		// This renders pile of crap in corridors
		yield return CR.getInstance().startCoroutine(renderCorridorJunk);

		// The references are cleared here, so this instance cannot render junk again.
		world  = null;
		parent = null;

		Debug.Log("Junk rendered!");
		yield return null;

	}

	private IEnumerator renderCorridorJunk () {
		Debug.Log("Rendering corridor junk...");
		yield return null;

		// Candidates come from the whole grid, not just corridors. Room cells qualify too, except
		// those in the entrance room.
		List<WorldCell> cells = new List<WorldCell>(world.grid.Values);
		int             added = 0;
		// For example, 1200 cells with junkCount 0.05 gives 60 piles. With junkCount 0, the loop
		// never runs.
		int             toAdd = Mathf.CeilToInt((cells.Count) * world.environment.junkCount);

		// Rejected picks neither advance added nor yield; only accepted cells move the loop
		// forward.
		while (added < toAdd) {

			// Cells are never removed from the list, so one cell can be picked repeatedly and
			// collect several piles.
			int cellIndex = Mathf.FloorToInt(ParkMiller.n() * cells.Count);
			WorldCell cell = cells[cellIndex];

			if (cell.type == WorldCell.FLOOR && cell.room != world.entrance) {
				bool walled = false;
				// Any EMPTY orthogonal neighbour marks the cell as walled and rejects it.
				walled = (world.grid[(cell.position.x - 1) + "," + cell.position.y    ].type == WorldCell.EMPTY) ? true : walled;
				walled = (world.grid[(cell.position.x + 1) + "," + cell.position.y    ].type == WorldCell.EMPTY) ? true : walled;
				walled = (world.grid[cell.position.x     + "," + (cell.position.y - 1)].type == WorldCell.EMPTY) ? true : walled;
				walled = (world.grid[cell.position.x     + "," + (cell.position.y + 1)].type == WorldCell.EMPTY) ? true : walled;

				if (!walled) {

					// Roughly half of accepted cells get 0–5 blocks on non-mobile builds, each
					// spawned 0.1 higher than the last.
					if (ParkMiller.n() >= 0.5f && !_TinyKeepMain.isMobile()) {

						int numBlocks = Mathf.FloorToInt(ParkMiller.n() * 6);
						for (int i = 0; i < numBlocks; i++) {

							int suffix      = Mathf.FloorToInt(ParkMiller.n() * BLOCK_TYPES);
							GameObject block = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Blocks/block_0" + suffix);
							block.transform.Translate(cell.position.x, 1f + (i * 0.1f), -cell.position.y);
							block.transform.Rotate(Vector3.up,      ParkMiller.n() * 360f);
							block.transform.Rotate(Vector3.forward, ParkMiller.n() * 360f);
							block.transform.Rotate(Vector3.right,   ParkMiller.n() * 360f);

							// Size grows with the magnitude of a normal draw passed through
							// MathUtils.normalize over 0–4, and is then multiplied by junkScale.
							float blockScale = (0.35f + (MathUtils.normalize(Mathf.Abs(ParkMiller.getInstance().normal()), 0f, 4f) * 0.75f)) * world.environment.junkScale;
							block.transform.localScale = new Vector3(blockScale, blockScale, blockScale);
							block.transform.parent = parent.transform;

							// Each block prefab must have an "activator" child whose Activator
							// target has a rigidbody. Its mass is multiplied by junkScale × 1.5,
							// so junkScale 2 triples it.
							Activator act = block.transform.Find("activator").GetComponent<Activator>();
							act.target.rigidbody.mass *= (world.environment.junkScale * 1.5f);

						}

					}

					// Each hey pile picks one of nine prefabs, hey_0 to hey_8.
					if (ParkMiller.n() >= 0.9f  && !_TinyKeepMain.isMobile()) {

						int heyType      = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 9);
						GameObject heyPile = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/hey_" + heyType);
						heyPile.transform.Translate(cell.position.x, 0f, -cell.position.y);
						heyPile.transform.parent = parent.transform;
						heyPile.transform.Rotate(Vector3.up, ParkMiller.n() * 360f);

					}

					// Slop appears only on cells outside any room, at alpha 0.4, fainter than the
					// 0.75 used by the beacon and gem rooms.
					if (ParkMiller.n() <= world.environment.slopChance && cell.room == null) {

						int slopType = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 8);
						GameObject slop = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/slop_" + slopType);
						slop.transform.Translate(cell.position.x, 0f, -cell.position.y);
						slop.transform.parent = parent.transform;
						slop.transform.Rotate(Vector3.up, ParkMiller.n() * 360f);

						Color slopColor = slop.transform.Find("slop").gameObject.renderer.material.color;
						slopColor.a = 0.4f;
						slop.transform.Find("slop").gameObject.renderer.material.color = slopColor;

					}

					// Bones need addBones, a quality level of at least 1, a roll at or below
					// boneChance, and a non-mobile build. Each success adds 0–7 stacked bones.
					if (world.environment.addBones && QualitySettings.GetQualityLevel() >= 1 && ParkMiller.n() <= world.environment.boneChance && !_TinyKeepMain.isMobile()) {						

						int numBones = Mathf.FloorToInt(ParkMiller.n() * 8);
						for (int i = 0; i < numBones; i++) {							
							int suffix       = Mathf.FloorToInt(ParkMiller.n() * 16);
							GameObject bone  = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/bone_" + suffix);
							bone.transform.Translate(cell.position.x, 1f + (i * 0.1f), -cell.position.y);
							bone.transform.Rotate(Vector3.up,      ParkMiller.n() * 360f);
							bone.transform.Rotate(Vector3.forward, ParkMiller.n() * 360f);
							bone.transform.Rotate(Vector3.right,   ParkMiller.n() * 360f);
							bone.transform.parent = parent.transform;
						}

					}

					if (ParkMiller.n() <= world.environment.deadSkeletonChance && !_TinyKeepMain.isMobile()) {

						GameObject skeleton = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/dead_skeleton");
						skeleton.transform.Translate(cell.position.x, 1f, -cell.position.y);
						skeleton.transform.parent = parent.transform;
						skeleton.transform.Rotate(Vector3.forward,  ParkMiller.getInstance().uniform() * 360f);
						skeleton.transform.Rotate(Vector3.up,       ParkMiller.getInstance().uniform() * 360f);

					}

					// The cell counts toward toAdd even if every roll above placed nothing.
					added++;

					ProgressTracker.getInstance().updateTask("junkRenderer1", (float)added / (float)toAdd);
					yield return null;
				}
			}
		}

		Debug.Log("Added " + added + " piles of junk!");
		ProgressTracker.getInstance().finishTask("junkRenderer1");
		yield return null;
	}
	
	
}
