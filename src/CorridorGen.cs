/*
 * Turns room-graph edges into corridors. It builds one bone per edge in roomGen.combinedEdges,
 * then takes every non-room cell that overlaps a widened box around any bone segment as a corridor
 * cell. generate runs bones before capture, and RoomGen must already have filled combinedEdges and
 * nonRoomCells. Each captured cell appears once in corridorCells, in first-capture order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CorridorGen {

    public List<CorridorBone> bones = new List<CorridorBone>();
    public List<CellGenCell> corridorCells = new List<CellGenCell>();
    /// <summary>
    /// Set of cells already captured, each key mapping to itself, so no cell is added to
    /// corridorCells twice.
    /// </summary>
    private Dictionary<CellGenCell, CellGenCell> corridorCellMap = new Dictionary<CellGenCell, CellGenCell>();
    private RoomGen roomGen;
    private BruteForceIntersect intersect = new BruteForceIntersect();
    private DunGenConfig config;

	public CorridorGen (DunGenConfig config, RoomGen roomGen) {
        this.config = config;
        this.roomGen = roomGen;
	}

    public IEnumerator generate() {

        Debug.Log("CorridorGen started...");
        yield return null;

        //build bones for corridors
        yield return CR.getInstance().startCoroutine(boneRooms);

        // capture all cells overlapping bones
        yield return CR.getInstance().startCoroutine(captureCorridors);

        Debug.Log("CorridorGen complete!");
        yield return null;
    }

    public void cleanUp() {
        corridorCells.Clear();
        corridorCells = null;
        roomGen = null;
        config = null;
        bones.Clear();
        bones = null;
        intersect.cleanUp();
        intersect = null;
        corridorCellMap.Clear();
        corridorCellMap = null;
    }

    private IEnumerator boneRooms() {
        Debug.Log("Generating bones...");
        yield return null;

        for(int i=0; i<roomGen.combinedEdges.Count; ++i) {
            RoomGenEdge e = roomGen.combinedEdges[i];
            CorridorBone b = new CorridorBone(e, config);
            bones.Add(b);
        }

        Debug.Log("Generated " + bones.Count + " bones!");
        yield return null;
    }

    private IEnumerator captureCorridors() {

        Debug.Log("Capturing corridors...");
        yield return null;

        // build intersect map
        for(int i=0; i<roomGen.nonRoomCells.Count; ++i) {
            // Cells from roomGen.nonRoomCells are the only candidates for capture.
            intersect.addCell(roomGen.nonRoomCells[i]);
        }

        yield return null;

        // capture
        for(int i=0; i<bones.Count; ++i) {
            CorridorBone bone = bones[i];
            for(int j=0; j<bone.boneVertices.Count-1; ++j) {
                Vector2 vertex1 = bone.boneVertices[j];
                Vector2 vertex2 = bone.boneVertices[j+1];
                // The capture box covers the segment's extent, padded on each side by half of
                // corridorCaptureSize plus the bone's oversize. Example: vertices (2, 3) and (10,
                // 3), capture size 3 and no oversize give x = round(0.5) = 0, y = round(1.5) = 2,
                // height 3 and width 11. Height is passed before width.
                CellGenCell capture = new CellGenCell(Mathf.RoundToInt(Mathf.Min(vertex1.x, vertex2.x)-(config.corridorCaptureSize+bone.oversize)*0.5f),
                                                      Mathf.RoundToInt(Mathf.Min(vertex1.y, vertex2.y)-(config.corridorCaptureSize+bone.oversize)*0.5f),
                                                      Mathf.RoundToInt(Mathf.Max(vertex1.y, vertex2.y) - Mathf.Min(vertex1.y, vertex2.y) + (config.corridorCaptureSize+bone.oversize)),
                                                      Mathf.RoundToInt(Mathf.Max(vertex1.x, vertex2.x) - Mathf.Min(vertex1.x, vertex2.x) + (config.corridorCaptureSize+bone.oversize)),
                                                      config);
                // Plain overlap only; the nearby rule is off here.
                List<CellGenCell> intersections = intersect.getIntersections(capture);
                for(int k=0; k<intersections.Count; ++k) {
                    CellGenCell corridor = intersections[k];
                    if(!corridorCellMap.ContainsKey(corridor)) {
                        corridorCellMap.Add(corridor, corridor);
                        corridorCells.Add(corridor);
                    }
                }
            }

            // After bone i, progress is reported as i over the bone count, and the coroutine
            // yields once per bone.
            ProgressTracker.getInstance().updateTask("corridorGen", (float)i/(float)bones.Count);
            yield return null;
        }
        
        Debug.Log("Captured " + corridorCells.Count + " corridor cells!");
        ProgressTracker.getInstance().finishTask("corridorGen");
        yield return null;
    }

        

}
