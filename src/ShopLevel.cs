/*
 * Sets up a small cave-style level with a fixed seed, no traps, no banners and no teleport
 * spawning. It leads to Mayan5Level. prepRenderRooms adds a dancing shrine, a BitgemRoom with
 * argument 6 and a brazier room. startPlaying sets spawn limits with a level increment of 0 and
 * writes no PlayerPrefs entry.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class ShopLevel : Level
{
    public ShopLevel()
    {
        environment = WorldEnvironment.ENVIRONMENTS[4];
        levelMusicPlayerName = string.Empty;
        ambiencePlayerName = "Jungle Ambience Player";
        chapterText = Strings.SHOP_CHAPTER;
        config = new DunGenConfig();
        // The seed is a constant string instead of a SeedGen value, so every ShopLevel instance
        // hands the generator the same seed.
        config.seed = "Honsae";
        // This forces 20 cells and zero excess edges, with a center cell of 7 and a corridor
        // capture size of 4.
        config.overrideNumCells = 20;
        config.excessEdges = 0.0f;
        config.minRooms = 1;
        config.maxRooms = 2;
        config.startingRoomSize = 5;
        config.finishingRoomSize = 5;
        config.centerCell = true;
        config.centerCellSize = 7;
        config.corridorCaptureSize = 4;
        lockEndRoom = false;
        exitNumber = 3;
        // Both ends get stairs, and entranceNumber is set here, which no other level here does.
        entranceNumber = 4;
        stairStartRoom = true;
        stairEndRoom = true;
        banners = false;
        bannerChance = 0.8f;
        poshFloors = true;
        lightingIndex = 6;
        darkness = 0f;
        // Traps and the camera bumper are off and cave is on.
        addTraps = false;
        cameraBumper = false;
        cave = true;

        teleportSpawn = false;
        winIndex = 0;
        levelIndex = 21;
    }

    public override void prepIntroCutscene() { introCutscene = new EmptyCutscene(world, chaseCamera, avatar); }
    public override Level getNextLevel() { return new Mayan5Level(); }

    public override void prepRenderRooms(GameObject parent)
    {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new DancingShrineRoom(world, parent));
        renderRoomList.Add(new BitgemRoom(world, parent, 6));
        renderRoomList.Add(new BrazierRoom(world, parent));
    }

    public override void post() { }
    public override void startPlaying()
    {
        base.startPlaying();

        gameState.maxConcurrentMobs = 30;
        gameState.maxTotalRoomMobs = 5;
        // A level increment of 0, unlike every other level here, which uses 1 or 2.
        gameState.levelIncrement = 0;
        gameState.maxPerSpawn = 5;
        gameState.spawnType = "shop_orcs";
        gameState.alwaysSpawnMaximum = true;

        enableBeltLight();
        addPlayerShield();
        addPlayerSword();
    }
}
