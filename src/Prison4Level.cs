/*
 * Sets up a harder prison level that uses environment 6, teleport spawning and a broken start
 * door. It leads to Prison5Level. post is empty, so unlike the first three prison levels no weapon
 * or food drops are placed. startPlaying writes "Level11", sets a high concurrent cap with a small
 * per-room cap, and schedules the plus tutorial.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Prison4Level : Level
{
    public Prison4Level()
    {
        environment = WorldEnvironment.ENVIRONMENTS[6];
        levelMusicPlayerName = "Hell Music Player";
        ambiencePlayerName = "Prison Ambience Player";
        chapterText = Strings.PRISON4_CHAPTER;
        config = new DunGenConfig();
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 0;
        config.startingRoomSize = 7;
        // There is no mobile branch for room counts. On mobile only maxMobsForTeleport (27 to 13)
        // and the imp counts change.
        config.minRooms = 10;
        config.maxRooms = 13;
        brokenStartDoor = true;

        lockEndRoom = false;
        stairStartRoom = false;
        exitNumber = 3;
        lightingIndex = 0;
        teleportSpawn = true;
        teleportSpawnTime = 5f;
        darkness = 0f;
        maxMobsForTeleport = 27;
        if (_TinyKeepMain.isMobile())
        {
            maxMobsForTeleport = 13;
        }
        teleportMobs.Add(new TeleportMob("demon_grunt", "grunt_claws", null, 1, 1, true, true, false));
        teleportMobs.Add(new TeleportMob("demon_bomb", null, null, 1, 1, true, true, false));
        // The imp's count arguments are 5 and 8 on desktop, 2 and 4 on mobile.
        teleportMobs.Add(new TeleportMob("demon_imp", "imp_claws", null, (!_TinyKeepMain.isMobile()) ? 5 : 2, (!_TinyKeepMain.isMobile()) ? 8 : 4, false, false, false));

        levelIndex = 11;
    }

    public override void prepIntroCutscene() { introCutscene = new EmptyCutscene(world, chaseCamera, avatar); }
    public override Level getNextLevel() { return new Prison5Level(); }

    public override void prepRenderRooms(GameObject parent)
    {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new PrisonCell(world, parent));
        renderRoomList.Add(new ChestRoom(world, parent));
        renderRoomList.Add(new PrisonChamber(world, parent));
        renderRoomList.Add(new TortureChamber(world, parent));
        renderRoomList.Add(new Canteen(world, parent));
        renderRoomList.Add(new StorageRoom(world, parent));
        BoneRoom boneRoom = new BoneRoom(world, parent);
        boneRoom.entrance = false;
        renderRoomList.Add(boneRoom);
    }

    /// <summary>
    /// Empty override: no letter, weapon or food drops.
    /// </summary>
    public override void post() { }
    public override void startPlaying()
    {
        base.startPlaying();

        PlayerPrefs.SetString("Level11", MD5.sum("11" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));

        // Up to 20 mobs at once, but each room is capped at 4.
        gameState.maxConcurrentMobs = 20;
        gameState.maxTotalRoomMobs = 4;
        gameState.levelIncrement = 1;
        gameState.maxPerSpawn = 4;
        gameState.spawnType = "humans";

        enableBeltLight();
        addPlayerSword();
        addPlayerShield();
        CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.plus), 2f);
    }
}
