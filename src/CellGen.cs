/*
 * Lays out the dungeon's raw cells as integer rectangles. It scatters randomly sized cells around
 * the origin, pushes overlapping ones apart, drops those still overlapping, and adds exit cells
 * beyond the lowest and highest rooms. It then fills every uncovered unit square of the bounding
 * box with a 1x1 cell. generate runs these stages in a fixed order as nested coroutines, each
 * yielding frames so the work spreads across updates. allCells and the intersect set hold the same
 * cells and are kept in step, except for the filler cells, which go only into allCells.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CellGen {

    /// <summary>
    /// Every cell produced, large and filler alike. DunGenMain hands this list to RoomGen.
    /// </summary>
    public List<CellGenCell> allCells = new List<CellGenCell>();
    /// <summary>
    /// Bounding box of all cells before filling, set by fillEmptySpace.
    /// </summary>
    public Rect boundary;
    private BruteForceIntersect intersect = new BruteForceIntersect();
    private DunGenConfig config;

	public CellGen (DunGenConfig config) {
        this.config = config;
	}

    /// <summary>
    /// Order matters. The center cell is added before separation so other cells are pushed away
    /// from it. The exit cells come after removal so they are never discarded as overlapping.
    /// </summary>
    public IEnumerator generate() {

        Debug.Log("CellGen started...");
        yield return null;

        // spawn cells via ParkMiller
        yield return CR.getInstance().startCoroutine(spawnCells);

        // add center cell
        yield return CR.getInstance().startCoroutine(addCenterCell);

        // separation propels overlapping cells outwards
        yield return CR.getInstance().startCoroutine(separateCells);

        // removing those that still overlap
        yield return CR.getInstance().startCoroutine(removeIntersections);

        // add stairs as necessary
        yield return CR.getInstance().startCoroutine(addStarterCell);
        yield return CR.getInstance().startCoroutine(addFinishCell);

        // fill empty space
        yield return CR.getInstance().startCoroutine(fillEmptySpace);

        Debug.Log("CellGen complete!");
        yield return null;
    }

    public void cleanUp() {
        allCells.Clear();
        allCells = null;
        config = null;
        intersect.cleanUp();
        intersect = null;
    }

    /// <summary>
    /// Creates up to numCells cells. One side is drawn from the size distribution, the other is
    /// kept within maxCellSizeMultiple of it, and a coin flip picks which side is the height. Once
    /// maxRooms room-sized cells exist, further room-sized draws are skipped, so fewer than
    /// numCells may be made. Square rooms are then forced in until minRooms is met.
    /// </summary>
    private IEnumerator spawnCells() {

        Debug.Log("Spawning " + config.numCells + " cells...");
        yield return null;

        int numRooms = 0;
        int iterationsBeforeYield = 0;
        for(int i=0; i<config.numCells; i++) {

            int firstSize = getRandomFirstCellSize();
            int secondSize = getRandomSecondCellSize(firstSize);
            float random = ParkMiller.getInstance().uniform();
            int cellHeight = (random <= 0.5f) ? firstSize : secondSize;
            int cellWidth = (random <= 0.5f) ? secondSize : firstSize;

            // A cell counts as a room only if both sides reach roomSizeThreshold.
            if(cellHeight >= config.roomSizeThreshold && cellWidth >= config.roomSizeThreshold) {
                numRooms++;
            }

            // Undo the count for the rejected cell, so numRooms stays the number of rooms actually
            // spawned.
            if(numRooms > config.maxRooms) {
                numRooms--;
                continue;
            }

            // The difference of two uniform draws scaled by spawnRadius falls in (-spawnRadius,
            // spawnRadius) and clusters near zero. Subtracting half the size centers the cell on
            // that point. Example: radius 10, draws 0.7 and 0.2, width 4 give 7 - 2 - 2 = 3. The
            // cast truncates toward zero.
            int cellX = (int)(ParkMiller.getInstance().uniform()*config.spawnRadius - ParkMiller.getInstance().uniform()*config.spawnRadius - cellWidth*0.5f);
            int cellY = (int)(ParkMiller.getInstance().uniform()*config.spawnRadius - ParkMiller.getInstance().uniform()*config.spawnRadius - cellHeight*0.5f);

            // Arguments go height first, then width, matching the CellGenCell constructor.
            CellGenCell cell = new CellGenCell(cellX, cellY, cellHeight, cellWidth, config);
            intersect.addCell(cell);
            allCells.Add(cell);
            iterationsBeforeYield++;

            // Yield once every 20 spawned cells to keep frames short.
            if(iterationsBeforeYield >= 20) {
                iterationsBeforeYield = 0;
                yield return null;
            }
        }

        // Forced rooms are exactly roomSizeThreshold square, the smallest size that counts as a
        // room.
        while(numRooms < config.minRooms) {
            Debug.Log("Adding forced room!");
            int cellX = (int)(ParkMiller.getInstance().uniform()*config.spawnRadius - ParkMiller.getInstance().uniform()*config.spawnRadius - config.roomSizeThreshold*0.5f);
            int cellY = (int)(ParkMiller.getInstance().uniform()*config.spawnRadius - ParkMiller.getInstance().uniform()*config.spawnRadius - config.roomSizeThreshold*0.5f);
            CellGenCell cell = new CellGenCell(cellX, cellY, config.roomSizeThreshold, config.roomSizeThreshold, config);
            intersect.addCell(cell);
            allCells.Add(cell);
            numRooms ++;
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Repeats passes over all cells until a pass finds no intersecting pair (nearby rule included)
    /// or maxSeparateIterations passes have run. Cells move one at a time and in place, so later
    /// cells in a pass react to earlier moves.
    /// </summary>
    private IEnumerator separateCells() {

        Debug.Log("Separating " + allCells.Count + " cells...");
        yield return null;

        int iterations = 0;
        int iterationsBeforeYield = 0;
        bool overlapping = true;
        while(overlapping && iterations < config.maxSeparateIterations) {
            overlapping = false;
            for(int i=0; i<allCells.Count; i++) {
                CellGenCell cell = allCells[i];
                List<CellGenCell> intersecting = intersect.getIntersections(cell, true, config.nearbySizeThreshold);
                for(int j=0; j<intersecting.Count; j++) {
                    overlapping = true;
                    CellGenCell otherCell = intersecting[j];

                    // Points from the other cell toward this one, so the push drives the cells
                    // apart. Coincident centers give no push.
                    Vector2 direction = cell.center - otherCell.center;
                    if(direction.sqrMagnitude > 0) {
                        // Strength falls with squared distance. For example, centers 2 apart with
                        // repelCoefficient 1 add a push of 0.25.
                        float repel = config.repelCoefficient / direction.sqrMagnitude;
                        direction.Normalize();
                        direction = direction * repel;
                        // The center cell never gains velocity, so it stays where it was placed
                        // and the others move around it.
                        if(!cell.centerCell) {
                            cell.velocity = cell.velocity + direction;
                        }
                    }
                }

                // Normalizing keeps only the direction of the summed push, so each move is at most
                // one unit per axis after rounding. For example, (0.6, 0.8) becomes a step of (1,
                // 1). A zero velocity stays zero.
                cell.velocity.Normalize();
                cell.setPosition(Mathf.RoundToInt(cell.bounds.x + cell.velocity.x),
                                 Mathf.RoundToInt(cell.bounds.y + cell.velocity.y));
                // Velocity is reset after each move, so pushes never carry over between passes.
                cell.velocity.Set(0, 0);
            }

            iterations++;
            iterationsBeforeYield++;

            // Every second pass, report passes done over the pass limit and yield.
            if(iterationsBeforeYield >= 2) {
                iterationsBeforeYield = 0;
                ProgressTracker.getInstance().updateTask("cellGen1", (float)iterations/(float)config.maxSeparateIterations);
                yield return null;
            }
        }

        Debug.Log("Finished separating in " + iterations + " iterations!");
        ProgressTracker.getInstance().finishTask("cellGen1");
        yield return null;
    }

    /// <summary>
    /// Marks every cell that overlaps any other in the set; both cells of a pair see each other, so
    /// both are marked. It uses plain overlap without the nearby rule. All marked cells except the
    /// center cell leave allCells and the intersect set together. The logged count includes a
    /// marked center cell that was kept.
    /// </summary>
    private IEnumerator removeIntersections() {

        Debug.Log("Removing intersected cells...");
        yield return null;

        Dictionary<CellGenCell, CellGenCell> marked = new Dictionary<CellGenCell, CellGenCell>();
        for(int i=0; i<allCells.Count; i++) {
            CellGenCell cell = allCells[i];
            if(!marked.ContainsKey(cell) && intersect.hasIntersections(cell)) {
                marked.Add(cell, cell);
            }
        }

        List<CellGenCell> toRemove = new List<CellGenCell>(marked.Keys);
        for(int i=0; i<toRemove.Count; i++) {
            CellGenCell removedCell = toRemove[i];
            if(!removedCell.centerCell) {
                allCells.Remove(removedCell);
                intersect.removeCell(removedCell);
            }
        }
        Debug.Log("Removed " + toRemove.Count + " cells!");
        yield return null;
    }

    /// <summary>
    /// Finds the room-sized cell with the largest bottom edge (y + height) and places a
    /// startingRoomSize square exit cell 5 units past that edge. A cell with a larger edge but
    /// smaller size leaves the current candidate in place.
    /// </summary>
    private IEnumerator addStarterCell() {
        CellGenCell lowest = null;
        for(int i=0; i<allCells.Count; i++) {
            CellGenCell c = allCells[i];
            if(lowest == null || ((c.bounds.y + c.bounds.height) > (lowest.bounds.y + lowest.bounds.height))) {
                if(c.bounds.width >= config.roomSizeThreshold && c.bounds.height >= config.roomSizeThreshold) {
                    lowest = c;
                }
            }
        }
        // Example: candidate center x 12, roomSizeThreshold 5 and bottom edge 20 place the exit at
        // x round(9.5) = 10, y 25.
        CellGenCell small = new CellGenCell(Mathf.RoundToInt(lowest.bounds.center.x - config.roomSizeThreshold*0.5f), 
                                            Mathf.RoundToInt(lowest.bounds.y + lowest.bounds.height + 5f), 
                                            config.startingRoomSize, config.startingRoomSize,
                                            config);
        small.isExit = true;
        allCells.Add(small);
        intersect.addCell(small);
        yield return null;
    }

    /// <summary>
    /// Mirror of addStarterCell at the top. It picks the room-sized cell with the smallest y and
    /// places a finishingRoomSize square exit cell with its y set roomSizeThreshold + 5 units below
    /// that cell's y.
    /// </summary>
    private IEnumerator addFinishCell() {
        CellGenCell highest = null;
        for(int i=0; i<allCells.Count; i++) {
            CellGenCell c = allCells[i];
            if(highest == null || c.bounds.y < highest.bounds.y) {
                if(c.bounds.height >= config.roomSizeThreshold && c.bounds.width >= config.roomSizeThreshold) {
                    highest = c;
                }
            }
        }
        CellGenCell small = new CellGenCell(Mathf.RoundToInt(highest.bounds.center.x - config.roomSizeThreshold*0.5f), 
                                            Mathf.RoundToInt(highest.bounds.y - config.roomSizeThreshold - 5f), 
                                            config.finishingRoomSize, config.finishingRoomSize,
                                            config);
        small.isExit = true;
        allCells.Add(small);
        intersect.addCell(small);
        yield return null;
    }

    /// <summary>
    /// When enabled in config, adds a square cell at the configured offsets. Its flag means
    /// separation never moves it and removal never deletes it.
    /// </summary>
    private IEnumerator addCenterCell() {
        if(config.centerCell) {
            CellGenCell centerCell = new CellGenCell(config.centerCellXOffset, 
                                                     config.centerCellYOffset, 
                                                     config.centerCellSize, config.centerCellSize,
                                                     config);
            centerCell.centerCell = true;

            allCells.Add(centerCell);
            intersect.addCell(centerCell);
        }
        yield return null;
    }

    /// <summary>
    /// Takes the bounding box of all current cells as boundary. It then tests every unit square
    /// inside the box and adds a 1x1 cell wherever no tracked cell overlaps.
    /// </summary>
    private IEnumerator fillEmptySpace() {

        int minX = int.MaxValue;
        int maxX = 0;
        int minY = int.MaxValue;
        int maxY = 0;

        for(int i=0; i<allCells.Count; i++) {
            CellGenCell cell = allCells[i];
            minX = (int)Mathf.Min(minX, cell.bounds.x);
            maxX = (int)Mathf.Max(maxX, cell.bounds.x + cell.bounds.width);
            minY = (int)Mathf.Min(minY, cell.bounds.y);
            maxY = (int)Mathf.Max(maxY, cell.bounds.y + cell.bounds.height);
        }
        boundary = new Rect(minX, minY, maxX-minX, maxY-minY);
        Debug.Log("Cell boundary minX:" + minX + " minY:" + minY + " maxX:" + maxX + " maxY:" + maxY);

        Debug.Log("Filling empty space...");
        yield return null;

        int iterationsBeforeYield = 0;
        int iterations = 0;
        for(int x=minX; x<maxX; ++x) {
            for(int y=minY; y<maxY; ++y) {
                CellGenCell single = new CellGenCell(x, y, 1, 1, config);
                // Filler cells go into allCells but not into the intersect set, so they never
                // block one another or later queries.
                if(!intersect.hasIntersections(single)) {
                    allCells.Add(single);
                }

                iterations++;
                iterationsBeforeYield++;
                // Every 500 squares, report the fraction of the box tested and yield.
                if(iterationsBeforeYield >= 500) {
                    iterationsBeforeYield = 0;
                    ProgressTracker.getInstance().updateTask("cellGen2", (float)iterations/(float)((maxX-minX)*(maxY-minY)));
                    yield return null;
                }
            }
        }
        
        Debug.Log("Total cells: " + allCells.Count);
        ProgressTracker.getInstance().finishTask("cellGen2");
        yield return null;
    }

    /// <summary>
    /// First side length: the size draw mapped onto minCellSize..maxCellSize and rounded.
    /// </summary>
    private int getRandomFirstCellSize() {
        return Mathf.RoundToInt(config.minCellSize + getRandomValueForCellSize()*(config.maxCellSize-config.minCellSize));
    }

    // second cell size dependent on first cell size to avoid cells further skewed to extremes
    private int getRandomSecondCellSize(int firstCellSize) {
        // The second side is kept within a factor of maxCellSizeMultiple of the first, clipped to
        // the global limits. Example: first side 4, multiple 1.7 and limits 1..9 give round(2.35)
        // = 2 and round(6.8) = 7, so the second side lies in 2..7.
        int second_min = Mathf.Max(config.minCellSize, Mathf.RoundToInt(1.0f/config.maxCellSizeMultiple * firstCellSize));
        int second_max = Mathf.Min(Mathf.RoundToInt(firstCellSize*config.maxCellSizeMultiple), config.maxCellSize);
        return Mathf.RoundToInt(second_min + getRandomValueForCellSize()*(second_max - second_min));
    }

    /// <summary>
    /// Takes the magnitude of a normal draw and scales it with MathUtils.normalize against the
    /// range 0..cellGenParkMillerMaxValue.
    /// </summary>
    private float getRandomValueForCellSize() {
        return MathUtils.normalize(Mathf.Abs(ParkMiller.getInstance().normal()), 0f, config.cellGenParkMillerMaxValue, true);
    }



}
