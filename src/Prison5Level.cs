/*
 * Sets up the level after Prison4Level, with the same environment and teleport mobs but a stair
 * start room and an intact door. It leads to Prison6Level. prepRenderRooms adds a shrine and a
 * BitgemRoom with argument 5. startPlaying writes "Level12", then finds the scene object named
 * "shrine_interactor" and sets its tier before applying spawn limits.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Prison5Level : Level
{
    public Prison5Level()
    {
        environment = WorldEnvironment.ENVIRONMENTS[6];
        levelMusicPlayerName = "Hell Music Player";
        ambiencePlayerName = "Prison Ambience Player";
        chapterText = Strings.PRISON5_CHAPTER;
        config = new DunGenConfig();
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 0;
        // This starts at room size 5, not Prison4Level's 7. There is no broken door, and a stair
        // start room is used instead.
        config.startingRoomSize = 5;
        config.minRooms = 10;
        // As in Prison4Level, there is no mobile override for room counts.
        config.maxRooms = 13;
        brokenStartDoor = false;
        lockEndRoom = false;
        exitNumber = 3;
        stairStartRoom = true;
        lightingIndex = 0;
        banners = true;
        darkness = 0f;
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
        levelIndex = 12;
    }

    public override void prepIntroCutscene() { introCutscene = new EmptyCutscene(world, chaseCamera, avatar); }
    public override Level getNextLevel() { return new Prison6Level(); }

    public override void prepRenderRooms(GameObject parent)
    {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new ShrineRoom(world, parent));
        renderRoomList.Add(new BitgemRoom(world, parent, 5));
        renderRoomList.Add(new ChestRoom(world, parent));
        renderRoomList.Add(new PrisonChamber(world, parent));
        renderRoomList.Add(new RotatingRoom(world, parent));
        renderRoomList.Add(new TortureChamber(world, parent));
        renderRoomList.Add(new Canteen(world, parent));
        renderRoomList.Add(new StorageRoom(world, parent));
        BoneRoom boneRoom = new BoneRoom(world, parent);
        boneRoom.entrance = false;
        renderRoomList.Add(boneRoom);
    }

    public override void post() { }
    public override void startPlaying()
    {
        base.startPlaying();

        PlayerPrefs.SetString("Level12", MD5.sum("12" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));

        // GameObject.Find returns null when no active object has this name, and the chained
        // GetComponent call would then throw. So this line needs the shrine object to exist once
        // base.startPlaying has run.
        GameObject.Find("shrine_interactor").GetComponent<Shrine>().tierIndex = 3;
        gameState.maxConcurrentMobs = 20;
        // 20 concurrent, 6 per room and 6 per spawn, up from Prison4Level's 4.
        gameState.maxTotalRoomMobs = 6;
        gameState.levelIncrement = 1;
        gameState.maxPerSpawn = 6;
        gameState.spawnType = "humans";
        CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.plus), 2f);
        addPlayerSword();
        addPlayerShield();
        enableBeltLight();
    }
}
