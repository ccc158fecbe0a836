/*
 * Holds the tuning values the generators read, grouped by the stage that uses them, plus static
 * tables for the dungeon size choices. numCells is not set here; DunGenMain sets it from
 * DUNGEON_SIZES or overrideNumCells.
 */
using UnityEngine;
using System;

public class DunGenConfig {

    /// <summary>
    /// These lists each hold three entries, one per size choice, and DUNGEON_SIZES is read at
    /// dungeonSizeIndex.
    /// </summary>
    public static System.Collections.Generic.List<int> DUNGEON_SIZES;
    public static System.Collections.Generic.List<string> DUNGEON_SIZES_NAMES;
    public static System.Collections.Generic.List<string> DUNGEON_SIZES_DESCRIPTIONS;
    public static System.Collections.Generic.List<float> AUTOMAP_CELL_SIZES;
    public static System.Collections.Generic.List<int> NUM_ZONES;

    public int dungeonSizeIndex;
    public int numCells;
    public bool centerCell;
    public int centerCellXOffset;
    public int centerCellYOffset;
    /// <summary>
    /// Each new config gets a fresh GUID string, so it yields a different dungeon unless the seed
    /// is set.
    /// </summary>
    public string seed = Guid.NewGuid().ToString();
    /// <summary>
    /// -1 means no override. Any other value replaces the cell count taken from DUNGEON_SIZES.
    /// </summary>
    public int overrideNumCells = -1;

    // CellGen
    public float cellGenParkMillerMaxValue = 2.5f;
    public int minCellSize = 1;
    public int maxCellSize = 9;
    public float maxCellSizeMultiple = 1.7f; 
    /// <summary>
    /// Spawn positions are drawn within roughly this distance of the origin on each axis.
    /// </summary>
    public float spawnRadius = 10f;
    /// <summary>
    /// Numerator of the inverse-square push used in separation.
    /// </summary>
    public float repelCoefficient = 1f;
    public int maxSeparateIterations = 150;
    /// <summary>
    /// Both cells must reach this size on each side for the padded-gap rule in separation to apply.
    /// </summary>
    public int nearbySizeThreshold = 5;
    public int startingRoomSize = 7;
    public int finishingRoomSize = 5;
    public int minRooms = 13;
    public int maxRooms = 20;
    public int centerCellSize = 7;
    /// <summary>
    /// Minimum side for a cell to count as a room. It is also the size of forced rooms.
    /// </summary>
    public int roomSizeThreshold = 5;

    // CorridorGen
    public float excessEdges = 0.5f;
    public int corridorCaptureSize = 3;
    public int oversizeBoneAdd = 2;

    // FeatureGen
    public int coreCorridorCaptureMaxSize = 3;
    public int featureGenParkMillerMaxValue = 4;
    public int minGroupSizeForDoorway = 3;
    public float maxRoomsPerZone = 0.4f;

    public const int NANOKEEP = 30;
    public const int TINYKEEP = 50;
    public const int BIGKEEP = 300;

    static DunGenConfig() {
        DUNGEON_SIZES = new System.Collections.Generic.List<int>() {
            NANOKEEP,
            TINYKEEP,
            NANOKEEP
        };
        DUNGEON_SIZES_NAMES = new System.Collections.Generic.List<string>() {
            "NanoKeep",
            "TinyKeep",
            "BigKeep"
        };
        DUNGEON_SIZES_DESCRIPTIONS = new System.Collections.Generic.List<string>() {
            "~10 rooms",
            "~20 rooms",
            "~40 rooms"
        };
        AUTOMAP_CELL_SIZES = new System.Collections.Generic.List<float>() {
            5.0f,
            4.5f,
            4.5f
        };
        NUM_ZONES = new System.Collections.Generic.List<int>() {
            0,
            3,
            2
        };

    }
}
