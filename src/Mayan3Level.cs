/*
 * Sets up a small four-room jungle level around a centre cell, with a random seed and a locked end
 * room. It uses a king intro cutscene and king room, and registers a bomb demon as a teleport mob
 * while teleport spawning stays off. After setup it places a letter, the missing weapon drops and
 * up to three foods, and it leads to Desolation1Level.
 */
using UnityEngine;

public class Mayan3Level : Level {

    public Mayan3Level() : base() {
        environment = WorldEnvironment.ENVIRONMENTS[1]; // Jungle
        // An empty music name means preloadLevelMusic leaves this level without music.
        levelMusicPlayerName = "";
        ambiencePlayerName = "Jungle Ambience Player";
        chapterText = Strings.OVERGROWN3_CHAPTER;

        config = new DunGenConfig();
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 0;
        config.startingRoomSize = 5;
        config.minRooms = 4;
        config.maxRooms = 4;
        config.centerCell = true;
        // A smaller centre cell, 7 instead of the 9 used by Mayan1Level.
        config.centerCellSize = 7;
        config.centerCellYOffset = -2;

        lockEndRoom = true;

        exitNumber = 1;

        stairStartRoom = true;
        banners = true;
        bannerChance = 0.8f;

        poshFloors = false;

        lightingIndex = 4;

        darkness = 0f;

        teleportSpawn = false;
        maxMobsForTeleport = 0;
        autoSpawn = true;
        // Registered although teleportSpawn is false and maxMobsForTeleport is 0.
        teleportMobs.Add(new TeleportMob("demon_bomb", null, null, 1, 1, true, true, false));

        winIndex = 1;

        levelIndex = 6;
    }

    public override void prepIntroCutscene() {
        introCutscene = new KingCutscene(world, chaseCamera, avatar);
    }


    public override Level getNextLevel() {
        return new Desolation1Level();
    }


    public override void prepRenderRooms(GameObject parent) {
        base.prepRenderRooms(parent);
        // KingRoom is listed first among the five render rooms.
        renderRoomList.Add(new KingRoom(world, parent));
        renderRoomList.Add(new TreeRoom(world, parent));
        renderRoomList.Add(new TortureChamber(world, parent));
        renderRoomList.Add(new BoneRoom(world, parent));
        renderRoomList.Add(new StorageRoom(world, parent));
    }


    public override void post() {
        // add letter drop
        GameObject letterDrop = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/letter_drop");
        letterDrop.transform.parent = parent.transform;
        letterDrop.transform.Translate(world.entrance.center.x +0.25f, 0, -(world.entrance.center.y - 0.5f));
        letterDrop.GetComponent<LetterDrop>().letterTextIndex = 10;
        letterDrop.GetComponent<LetterDrop>().letterVoiceoverPath = "dia_overgrown3_isawyou";
        letterDrop.GetComponent<LetterDrop>().sketchIndex = 6;

        addWeaponDrops();
        // Up to three foods, one fewer than Mayan2Level.
        addFoodDrops(3);
    }

    public override void startPlaying() {
        base.startPlaying();

        // Records level 6 as unlocked.
        PlayerPrefs.SetString("Level6", MD5.sum("6" + _TinyKeepMain.uuid + "LEVEL_UNLOCK_SALT_PLACEHOLDER"));

        // Spawn limits after base.startPlaying; medium skeletons, up to 3 per spawn.
        gameState.maxConcurrentMobs = 8;
        gameState.maxTotalRoomMobs = 4;
        gameState.levelIncrement = 1;
        gameState.maxPerSpawn = 3;
        gameState.spawnType = "medium_skeletons";

        addPlayerSword();
        addPlayerShield();
        enableBeltLight();
    }
}
