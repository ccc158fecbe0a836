/*
 * Keeps a set of cells and answers overlap queries by checking a query cell against every stored
 * cell in turn. Bounds are read live, so a cell moved after being added is tested at its new
 * position. CellGen and CorridorGen each own one. cleanUp must be the last call, since it drops
 * the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class BruteForceIntersect {

    /// <summary>
    /// Used as a set where each key maps to itself. The cell class has no Equals override, so
    /// lookups match by reference.
    /// </summary>
    private Dictionary<CellGenCell, CellGenCell> cellMap = new Dictionary<CellGenCell, CellGenCell>();

	public BruteForceIntersect () {

    }

    public void addCell(CellGenCell c) {
        if(!cellMap.ContainsKey(c)) {
            cellMap.Add(c, c);
        }
    }

    public void removeCell(CellGenCell c) {
        if(cellMap.ContainsKey(c)) {
            cellMap.Remove(c);
        }
    }

    public void cleanUp() {
        cellMap.Clear();
        cellMap = null;
    }

    public bool hasIntersections(CellGenCell c) {
        // The keys are copied to a list on every call, so each query costs one pass over all
        // stored cells. A cell never counts as intersecting itself.
        List<CellGenCell> allCells = new List<CellGenCell>(cellMap.Keys);
        for(int i=0; i<allCells.Count; i++) {
            CellGenCell otherCell = allCells[i];
            if(c != otherCell && MathUtils.intersects(c.bounds, otherCell.bounds)) {
                return true;
            }
        }
        return false;
    }

    public List<CellGenCell> getIntersections(CellGenCell c, bool nearbyHack=false, int nearbySizeThreshold=0) {
        List<CellGenCell> intersections = new List<CellGenCell>();
        List<CellGenCell> allCells = new List<CellGenCell>(cellMap.Keys);
        for(int i=0; i<allCells.Count; i++) {
            CellGenCell otherCell = allCells[i];
            if(c != otherCell) {
                if(MathUtils.intersects(c.bounds, otherCell.bounds)) {
                    intersections.Add(otherCell);
                } else if(nearbyHack && 
                          c.bounds.width >= nearbySizeThreshold && c.bounds.height >= nearbySizeThreshold &&
                          otherCell.bounds.width >= nearbySizeThreshold && otherCell.bounds.height >= nearbySizeThreshold &&
                          !MathUtils.touching(c.bounds, otherCell.bounds)) {
                    // Nearby rule: two cells that both reach the size threshold in width and
                    // height, and do not already touch, still count as intersecting if growing
                    // each by one unit on every side makes them touch. This keeps a gap between
                    // large cells.
                    Rect allPaddedRect = new Rect(c.bounds.x-1, c.bounds.y-1, c.bounds.width+2, c.bounds.height+2);
                    Rect otherPaddedRect = new Rect(otherCell.bounds.x-1, otherCell.bounds.y-1, otherCell.bounds.width+2, otherCell.bounds.height+2);
                    bool touching = MathUtils.touching(allPaddedRect, otherPaddedRect);
                    if(touching) {
                        intersections.Add(otherCell);
                    }
                }
            }
        }
        return intersections; 
    }

}
