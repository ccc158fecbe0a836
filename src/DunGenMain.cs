/*
 * Drives one dungeon build. initWithConfig fixes the cell count and seeds the shared ParkMiller
 * generator. generate then runs cell, room, corridor, world and feature generation in sequence,
 * each stage reading the one before. If feature generation reports a crash, every stage is cleaned
 * up and the whole pipeline reruns. The finished world is sent through dunGenCompleteSignal.
 */
using UnityEngine;
using System.Collections;

public class DunGenMain {

    public Signal dunGenCompleteSignal = new Signal();

    private const string SEED_SALT = "TinyKeep6";
    private DunGenConfig config;
    private float timeStarted;
    private CellGen cellGen;
    private RoomGen roomGen;
    private CorridorGen corridorGen;
    private WorldGen worldGen;
    private FeatureGen featureGen;
    private WorldModel world;

	public DunGenMain () {

	}

    public void initWithConfig(DunGenConfig config) {
        this.config = config;
        config.numCells = DunGenConfig.DUNGEON_SIZES[config.dungeonSizeIndex];
        if(config.overrideNumCells != -1) {
            config.numCells = config.overrideNumCells;
        }
        // The seed string joins the config seed, a fixed salt and the cell count, so one seed
        // gives different layouts at different sizes. Its hash seeds ParkMiller.
        string seed = config.seed + SEED_SALT;
        seed += config.numCells;
        int seedHashCode = seed.GetHashCode();
        Debug.Log("DunGen init with seed:" + seed + " hashed:" + seedHashCode);
        ParkMiller.createInstance(seedHashCode);
    }

    /// <summary>
    /// initWithConfig must run first, since this reads config and relies on the seeded generator.
    /// </summary>
    public IEnumerator generate() {

        Debug.Log("DunGen generating...");
        yield return new WaitForSeconds(0.5f);

        // Timing starts after the half-second wait, so the wait is excluded.
        timeStarted = Time.realtimeSinceStartup;

        bool crashed = true;
        // ParkMiller is seeded only in initWithConfig, so a retry continues the random stream
        // where the failed attempt left it and builds a different layout.
        while(crashed) {
            crashed = false;

            // generate cells
            cellGen = new CellGen(config);
            yield return CR.getInstance().startCoroutine(cellGen.generate);

            // build room graph with cells
            roomGen = new RoomGen(config, cellGen.allCells);
            yield return CR.getInstance().startCoroutine(roomGen.generate);

            // build corridor bones with edges and capture corridors with cells
            corridorGen = new CorridorGen(config, roomGen);
            yield return CR.getInstance().startCoroutine(corridorGen.generate);

            // combine rooms and corridors into a world
            worldGen = new WorldGen(config, cellGen, roomGen, corridorGen);
            yield return CR.getInstance().startCoroutine(worldGen.generate);
            world = worldGen.world;

            // add other bits and bobbles
            featureGen = new FeatureGen(config, world);
            yield return CR.getInstance().startCoroutine(featureGen.generate);

            if(featureGen.crash) {
                cleanUp();
                crashed = true;
            }

            yield return null;

        }

        float timeFinished = Time.realtimeSinceStartup;
        float timeTaken = timeFinished - timeStarted;

        Debug.Log("DunGen complete in " + timeTaken + " seconds!");
        yield return null;

        dunGenCompleteSignal.dispatch(world);

        // With config dropped, generate cannot run again until initWithConfig supplies a new one.
        config = null;
        world = null;

        yield return null;
    }

    /// <summary>
    /// Releases all five stage objects. Each must already exist, which holds only after a full pass
    /// of the pipeline.
    /// </summary>
    private void cleanUp() {
        cellGen.cleanUp();
        cellGen = null;
        roomGen.cleanUp();
        roomGen = null;
        corridorGen.cleanUp();
        corridorGen = null;
        worldGen.cleanUp();
        worldGen = null;
        featureGen.cleanUp();
        featureGen = null;
    }
}
