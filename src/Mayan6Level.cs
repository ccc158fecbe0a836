/*
 * Sets up a small jungle level that follows Mayan5Level and leads to Desolation3Level. It has the
 * same teleport-spawn setup and mobile caps, but asks for a fixed room count around a center cell.
 * The constructor prepares the generation config, prepRenderRooms lists the special rooms, and
 * startPlaying applies spawn limits and equipment after the base setup.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Mayan6Level : Level
{
    public Mayan6Level()
    {
        environment = WorldEnvironment.ENVIRONMENTS[7];
        // The music player name is empty, unlike Mayan5Level, which names "Prison Plus Music
        // Player".
        levelMusicPlayerName = string.Empty;
        ambiencePlayerName = "Jungle Ambience Player";
        chapterText = Strings.OVERGROWN6_CHAPTER;
        config = new DunGenConfig();
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 0;
        config.startingRoomSize = 5;
        // The minimum and maximum are equal, so exactly 4 rooms are requested. No mobile branch
        // changes this, unlike the room ranges in the other levels.
        config.minRooms = 4;
        config.maxRooms = 4;
        // This enables a center cell of size 7 whose vertical offset is -2. None of these three
        // fields is set in Mayan5Level.
        config.centerCell = true;
        config.centerCellSize = 7;
        config.centerCellYOffset = -2;
        lockEndRoom = false;
        exitNumber = 3;
        stairStartRoom = true;
        banners = true;
        bannerChance = 0.8f;
        poshFloors = false;
        lightingIndex = 4;
        darkness = 0.0f;
        teleportSpawn = true;
        teleportSpawnTime = 5f;
        maxMobsForTeleport = 27;
        if (_TinyKeepMain.isMobile())
        {
            maxMobsForTeleport = 13;
        }
        teleportMobs.Add(new TeleportMob("demon_grunt", "grunt_claws", null, 1, 1, true, true, false));
        teleportMobs.Add(new TeleportMob("demon_bomb", null, null, 1, 1, true, true, false));
        teleportMobs.Add(new TeleportMob("demon_imp", "imp_claws", null, (!_TinyKeepMain.isMobile()) ? 5 : 2, (!_TinyKeepMain.isMobile()) ? 8 : 4, false, false, false));
        winIndex = 1;
        levelIndex = 16;
    }

    public override void prepIntroCutscene() { introCutscene = new EmptyCutscene(world, chaseCamera, avatar); }
    public override Level getNextLevel() { return new Desolation3Level(); }

    public override void prepRenderRooms(GameObject parent)
    {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new King2Room(world, parent));
        renderRoomList.Add(new TreeRoom(world, parent));
        renderRoomList.Add(new TortureChamber(world, parent));
        renderRoomList.Add(new BoneRoom(world, parent));
        renderRoomList.Add(new StorageRoom(world, parent));
    }

    public override void post() { }
    public override void startPlaying()
    {
        base.startPlaying();

        // The key "Level16" matches levelIndex 16, and the hash input starts with "16".
        PlayerPrefs.SetString("Level16", MD5.sum("16" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));

        gameState.maxConcurrentMobs = 20;
        gameState.maxTotalRoomMobs = 20;
        gameState.levelIncrement = 2;
        gameState.maxPerSpawn = 6;
        // The spawn type is "medium_skeletons". alwaysSpawnMaximum is not assigned here, whereas
        // Mayan5Level sets it to true.
        gameState.spawnType = "medium_skeletons";

        addPlayerSword();
        addPlayerShield();
        enableBeltLight();
        CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.plus), 2f);
    }
}
