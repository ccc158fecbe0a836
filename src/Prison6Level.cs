/*
 * Sets up the last of the harder prison levels, which leads to Mayan4Level. It keeps the teleport
 * mobs and mobile caps, and adds posh floors, lighting index 1 and a 13–16 room range.
 * prepRenderRooms lists eleven special rooms, including a shrine. startPlaying writes "Level13",
 * sets that shrine's tier and spawns at maximum with the "prison_plus" type.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Prison6Level : Level
{
    public Prison6Level()
    {
        environment = WorldEnvironment.ENVIRONMENTS[6];
        levelMusicPlayerName = "Prison Plus Music Player";        
        ambiencePlayerName = "Prison Ambience Player";
        chapterText = Strings.PRISON6_CHAPTER;
        config = new DunGenConfig();
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 0;
        config.startingRoomSize = 5;
        config.minRooms = 13;
        config.maxRooms = 16;
        if (_TinyKeepMain.isMobile())
        {
            config.minRooms = 10;
            config.maxRooms = 13;
        }

        lockEndRoom = false;
        exitNumber = 3;
        stairStartRoom = true;
        banners = true;
        poshFloors = true;
        lightingIndex = 1;
        darkness = 0f;
        // skullLetter is set to false explicitly, unlike Prison3Level, which shares the posh
        // floors and lighting index.
        skullLetter = false;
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
        levelIndex = 13;
    }

    public override void prepIntroCutscene() { introCutscene = new EmptyCutscene(world, chaseCamera, avatar); }
    public override Level getNextLevel() { return new Mayan4Level(); }

    public override void prepRenderRooms(GameObject parent)
    {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new ShrineRoom(world, parent));
        renderRoomList.Add(new CauldronRoom(world, parent));
        renderRoomList.Add(new ThroneRoom(world, parent));
        renderRoomList.Add(new DiningHall(world, parent));
        renderRoomList.Add(new ChestRoom(world, parent));
        renderRoomList.Add(new PrisonChamber(world, parent));
        renderRoomList.Add(new RotatingRoom(world, parent));
        renderRoomList.Add(new Canteen(world, parent));
        renderRoomList.Add(new TortureChamber(world, parent));
        renderRoomList.Add(new BoneRoom(world, parent));
        renderRoomList.Add(new StorageRoom(world, parent));
    }

    public override void post() { }
    public override void startPlaying()
    {
        base.startPlaying();

        PlayerPrefs.SetString("Level13", MD5.sum("13" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));

        // As in Prison5Level, this relies on an active "shrine_interactor" object. If none is
        // found, Find returns null and the chained call throws.
        GameObject.Find("shrine_interactor").GetComponent<Shrine>().tierIndex = 3;
        gameState.maxConcurrentMobs = 20;
        // The per-room cap equals the concurrent cap of 20, and alwaysSpawnMaximum is true.
        gameState.maxTotalRoomMobs = 20;
        gameState.levelIncrement = 1;
        gameState.maxPerSpawn = 6;
        gameState.spawnType = "prison_plus";
        gameState.alwaysSpawnMaximum = true;

        enableBeltLight();
        addPlayerShield();
        addPlayerSword();
        CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.plus), 2f);
    }
}
