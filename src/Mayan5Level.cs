/*
 * Sets up one procedurally generated jungle level. The constructor fills a fresh DunGenConfig, the
 * room and lighting flags and the teleport-spawn mob list, and uses smaller room counts and
 * teleport caps when _TinyKeepMain.isMobile() is true. prepRenderRooms adds this level's special
 * rooms after the base ones. startPlaying runs the base setup first, then writes a PlayerPrefs
 * entry, sets the spawn limits and equips the player. getNextLevel leads to Mayan6Level.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Mayan5Level : Level
{
    public Mayan5Level()
    {
        environment = WorldEnvironment.ENVIRONMENTS[7];
        levelMusicPlayerName = "Prison Plus Music Player";
        ambiencePlayerName = "Jungle Ambience Player";
        chapterText = Strings.OVERGROWN5_CHAPTER;
        config = new DunGenConfig();
        // The seed is drawn from SeedGen each time a Mayan5Level is constructed, so separate
        // instances do not share one fixed layout seed.
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 0;
        config.startingRoomSize = 5;
        config.minRooms = 13;
        config.maxRooms = 16;
        // On mobile the room range drops from 13–16 to 10–13. The desktop values above are
        // overwritten, not scaled.
        if (_TinyKeepMain.isMobile())
        {
            config.minRooms = 10;
            config.maxRooms = 13;
        }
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
        // The imp's two count arguments are 5 and 8 on desktop and 2 and 4 on mobile. The grunt
        // and bomb entries use 1 and 1 on every platform.
        teleportMobs.Add(new TeleportMob("demon_imp", "imp_claws", null, (!_TinyKeepMain.isMobile()) ? 5 : 2, (!_TinyKeepMain.isMobile()) ? 8 : 4, false, false, false));
        winIndex = 1;
        levelIndex = 15;
    }

    public override void prepIntroCutscene() { introCutscene = new EmptyCutscene(world, chaseCamera, avatar); }
    public override Level getNextLevel() { return new Mayan6Level(); }

    public override void prepRenderRooms(GameObject parent)
    {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new TreeRoom(world, parent));
        renderRoomList.Add(new ThroneRoom(world, parent));
        renderRoomList.Add(new TortureChamber(world, parent));
        renderRoomList.Add(new BoneRoom(world, parent));
        renderRoomList.Add(new StorageRoom(world, parent));
    }

    public override void post() { }
    public override void startPlaying()
    {
        base.startPlaying();

        // The key "Level15" matches levelIndex. The value is the MD5 of "15", the uuid and a fixed
        // suffix concatenated, so it differs for each uuid.
        PlayerPrefs.SetString("Level15", MD5.sum("15" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));

        // These are assigned after base.startPlaying, so they are the values in effect afterwards,
        // whatever the base call set.
        gameState.maxConcurrentMobs = 20;
        gameState.maxTotalRoomMobs = 20;
        gameState.levelIncrement = 2;
        gameState.maxPerSpawn = 6;
        gameState.spawnType = "overgrown_plus";
        gameState.alwaysSpawnMaximum = true;

        addPlayerSword();
        addPlayerShield();
        enableBeltLight();
        CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.plus), 2f);
    }
}
