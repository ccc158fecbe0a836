/*
 * Builds an L-shaped path between the centers of an edge's two rooms. A coin flip chooses which
 * axis the path follows first to the corner before turning onto the other. If either center lines
 * up with the first or last row or column of the other room, the bone gets oversizeBoneAdd so its
 * corridor is captured wider.
 */
using UnityEngine;
using System.Collections.Generic;

public class CorridorBone {

    public List<Vector2> boneVertices = new List<Vector2>();
    public int oversize;

	public CorridorBone (RoomGenEdge edge, DunGenConfig config) {
        boneVertices.Add(edge.room1.center);

        // 50/50 on which axis to align
        bool horizontal = (ParkMiller.getInstance().uniform() >= 0.5f);
        Vector2 diff = edge.room2.center - edge.room1.center;
        diff.x = (horizontal) ? diff.x : 0;
        diff.y = (horizontal) ? 0 : diff.y;

        // Example: centers (2, 3) and (10, 7) give a corner at (10, 3) when horizontal and (2, 7)
        // otherwise.
        boneVertices.Add(edge.room1.center + diff);
        boneVertices.Add(edge.room2.center);

        if(Mathf.FloorToInt(edge.room1.center.x) == edge.room2.bounds.x ||
           Mathf.FloorToInt(edge.room1.center.x) == edge.room2.bounds.x + (edge.room2.bounds.width - 1) ||
           Mathf.FloorToInt(edge.room1.center.y) == edge.room2.bounds.y ||
           Mathf.FloorToInt(edge.room1.center.y) == edge.room2.bounds.y + (edge.room2.bounds.height - 1) ||
           Mathf.FloorToInt(edge.room2.center.x) == edge.room1.bounds.x ||
           Mathf.FloorToInt(edge.room2.center.x) == edge.room1.bounds.x + (edge.room1.bounds.width - 1) ||
           Mathf.FloorToInt(edge.room2.center.y) == edge.room1.bounds.y ||
           Mathf.FloorToInt(edge.room2.center.y) == edge.room1.bounds.y + (edge.room1.bounds.height - 1)) {
            this.oversize = config.oversizeBoneAdd;
            Debug.Log("Oversize hack detected!");
        }
	}
}
