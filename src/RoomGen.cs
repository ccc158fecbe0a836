using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Picks the room cells and links them: a Gabriel graph over room centres, its minimum spanning
/// tree so every room is reached, and a random excessEdges share of the other edges for loops.
/// </summary>
public class RoomGen {

	public List<CellGenCell> roomCells = new List<CellGenCell>();
	public List<CellGenCell> nonRoomCells = new List<CellGenCell>();
	public List<RoomGenEdge> combinedEdges = new List<RoomGenEdge>();
	private List<CellGenCell> allCells;
	private DunGenConfig config;

	public RoomGen(DunGenConfig config, List<CellGenCell> allCells) {
		this.config = config;
		this.allCells = allCells;
	}

	public IEnumerator generate() {
		Debug.Log("RoomGen started...");
		yield return null;

		for(int i=0; i<allCells.Count; i++) {
			CellGenCell cell = allCells[i];
			if(cell.isExit || cell.centerCell || (cell.bounds.width >= config.roomSizeThreshold && cell.bounds.height >= config.roomSizeThreshold)) {
				roomCells.Add(cell);
			} else {
				nonRoomCells.Add(cell);
			}
		}
		Debug.Log("Found " + roomCells.Count + " rooms!");
		ProgressTracker.getInstance().updateTask("roomGen", 0.25f);
		yield return null;

		// Gabriel graph: two rooms are joined when no third centre lies inside the circle whose
		// diameter is the line between them.
		List<RoomGenEdge> edges = new List<RoomGenEdge>();
		for(int i=0; i<roomCells.Count; i++) {
			for(int j=i+1; j<roomCells.Count; j++) {
				Vector2 a = roomCells[i].center;
				Vector2 b = roomCells[j].center;
				Vector2 mid = (a + b) * 0.5f;
				float radiusSq = (a - b).sqrMagnitude * 0.25f;
				bool blocked = false;
				for(int k=0; k<roomCells.Count && !blocked; k++) {
					if(k != i && k != j && (roomCells[k].center - mid).sqrMagnitude < radiusSq) {
						blocked = true;
					}
				}
				if(!blocked) {
					edges.Add(new RoomGenEdge(roomCells[i], roomCells[j]));
				}
			}
		}
		ProgressTracker.getInstance().updateTask("roomGen", 0.5f);
		yield return null;

		// Kruskal: shortest edges first, kept when they join two separate groups.
		edges.Sort(delegate(RoomGenEdge e1, RoomGenEdge e2) {
			return (e1.room1.center - e1.room2.center).sqrMagnitude.CompareTo((e2.room1.center - e2.room2.center).sqrMagnitude);
		});
		Dictionary<CellGenCell, int> group = new Dictionary<CellGenCell, int>();
		for(int i=0; i<roomCells.Count; i++) {
			group[roomCells[i]] = i;
		}
		List<RoomGenEdge> leftover = new List<RoomGenEdge>();
		for(int i=0; i<edges.Count; i++) {
			RoomGenEdge edge = edges[i];
			int group1 = group[edge.room1];
			int group2 = group[edge.room2];
			if(group1 != group2) {
				foreach(CellGenCell cell in roomCells) {
					if(group[cell] == group2) {
						group[cell] = group1;
					}
				}
				edge.room1.linked = true;
				edge.room2.linked = true;
				combinedEdges.Add(edge);
			} else {
				leftover.Add(edge);
			}
		}
		ProgressTracker.getInstance().updateTask("roomGen", 0.75f);
		yield return null;

		int excess = Mathf.RoundToInt(leftover.Count * config.excessEdges);
		for(int i=0; i<excess; i++) {
			int index = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * leftover.Count);
			combinedEdges.Add(leftover[index]);
			leftover.RemoveAt(index);
		}

		Debug.Log("RoomGen complete with " + combinedEdges.Count + " edges!");
		ProgressTracker.getInstance().finishTask("roomGen");
		yield return null;
	}

	public void cleanUp() {
		roomCells.Clear();
		roomCells = null;
		nonRoomCells.Clear();
		nonRoomCells = null;
		combinedEdges.Clear();
		combinedEdges = null;
		allCells = null;
		config = null;
	}
}
