/*
 * Sets up a jungle-area level with hell music and a random seed, with teleport spawning of grunt,
 * bomb and imp demons every 5 units, capped lower on mobile. Post places nothing, so there is no
 * letter, weapon drop or food. Once play starts it sets rock monster spawning, equips the player
 * and starts the plus tutorial coroutine. The next level is a shop when shop is set, otherwise
 * Mayan5Level.
 */
using UnityEngine;

public class Mayan4Level : Level {

    public Mayan4Level() : base() {
        environment = WorldEnvironment.ENVIRONMENTS[7];
        levelMusicPlayerName = "Hell Music Player";
        ambiencePlayerName = "Jungle Ambience Player";
        chapterText = Strings.OVERGROWN4_CHAPTER;

        config = new DunGenConfig();
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 0;
        config.startingRoomSize = 5;
        config.minRooms = 10;
        config.maxRooms = 13;
        config.centerCell = true;
        config.centerCellSize = 9;
        config.centerCellYOffset = -2;

        lockEndRoom = false;

        exitNumber = 3;

        stairStartRoom = true;
        banners = false;
        bannerChance = 0.8f;

        poshFloors = false;

        lightingIndex = 4;

        darkness = 0f;

        autoSpawn = true;
        // Teleport spawning is on with a 5 interval instead of the default 10.
        teleportSpawn = true;
        teleportSpawnTime = 5;
        maxMobsForTeleport = 27;
        // Mobile caps teleport mobs at 13 instead of 27.
        if (_TinyKeepMain.isMobile()) {
            maxMobsForTeleport = 13;
        }
        teleportMobs.Add(new TeleportMob("demon_grunt", "grunt_claws", null, 1, 1, true, true, false));
        teleportMobs.Add(new TeleportMob("demon_bomb", null, null, 1, 1, true, true, false));
        // The imp's two numeric arguments drop from 5 and 8 to 2 and 4 on mobile.
        teleportMobs.Add(new TeleportMob("demon_imp", "imp_claws", null, _TinyKeepMain.isMobile() ? 2 : 5, _TinyKeepMain.isMobile() ? 4 : 8, false, false, false));

        winIndex = 1;

        levelIndex = 14;
    }

    public override void prepIntroCutscene() {
        introCutscene = new EmptyCutscene(world, chaseCamera, avatar);
    }


    public override Level getNextLevel() {
        // The shop flag decides between the shop and the next Mayan level.
        if (!shop) {
            return new Mayan5Level();
        }
        return new ShopLevel();
    }


    public override void prepRenderRooms(GameObject parent) {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new BeaconRoom(world, parent));
        renderRoomList.Add(new BitgemRoom(world, parent, 7));
        renderRoomList.Add(new TreeRoom(world, parent));
        renderRoomList.Add(new ThroneRoom(world, parent));
        renderRoomList.Add(new TortureChamber(world, parent));
        renderRoomList.Add(new BoneRoom(world, parent));
        renderRoomList.Add(new StorageRoom(world, parent));
    }


    /// <summary>
    /// Left empty, so this level gets no letter, weapon drops or food.
    /// </summary>
    public override void post() {
    }

    public override void startPlaying() {
        base.startPlaying();

        // Records level 14 as unlocked.
        PlayerPrefs.SetString("Level14", MD5.sum("14" + _TinyKeepMain.uuid + "LEVEL_UNLOCK_SALT_PLACEHOLDER"));

        // Largest spawn limits of these levels: 20 concurrent mobs, up to 6 per spawn.
        gameState.maxConcurrentMobs = 20;
        gameState.maxTotalRoomMobs = 6;
        gameState.levelIncrement = 1;
        gameState.maxPerSpawn = 6;
        gameState.spawnType = "rock_monster";

        addPlayerSword();
        addPlayerShield();
        enableBeltLight();

        // Starts the plus tutorial coroutine with the same arguments as Maggie2Level.
        CR.getInstance().startCoroutine(Tutorial.plus, 2, false);
    }
}
