/*
 * Sets up the second jungle level with a random seed and a locked end room. Mobile gets a smaller
 * dungeon and fewer rooms. After setup it places a letter, the missing weapon drops and up to four
 * foods. Once play starts it spawns strong orcs and equips the player, then leads to Mayan3Level.
 */
using UnityEngine;

public class Mayan2Level : Level {

    public Mayan2Level() : base() {
        environment = WorldEnvironment.ENVIRONMENTS[1]; // Jungle
        levelMusicPlayerName = "Jungle Music Player";
        ambiencePlayerName = "Jungle Ambience Player";
        chapterText = Strings.OVERGROWN2_CHAPTER;

        config = new DunGenConfig();
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 1;
        config.startingRoomSize = 5;
        config.minRooms = 13;
        config.maxRooms = 16;
        // Mobile uses dungeon size index 2 and 10 to 13 rooms instead of index 1 and 13 to 16.
        if (_TinyKeepMain.isMobile()) {
            config.dungeonSizeIndex = 2;
            config.minRooms = 10;
            config.maxRooms = 13;
        }

        lockEndRoom = true;

        exitNumber = 1;

        stairStartRoom = true;
        // Banners are enabled here, with an 80% chance.
        banners = true;
        bannerChance = 0.8f;

        poshFloors = false;

        lightingIndex = 4;

        darkness = 0f;

        winIndex = 1;

        levelIndex = 5;
    }

    public override void prepIntroCutscene() {
        introCutscene = new DancingCutscene(world, chaseCamera, avatar);
    }


    public override Level getNextLevel() {
        return new Mayan3Level();
    }


    public override void prepRenderRooms(GameObject parent) {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new DancingSkullRoom(world, parent));
        renderRoomList.Add(new KeyRoom(world, parent));
        renderRoomList.Add(new ShrineRoom(world, parent));
        renderRoomList.Add(new TreeRoom(world, parent));
        renderRoomList.Add(new BitgemRoom(world, parent, 2));
        renderRoomList.Add(new ThroneRoom(world, parent));
        renderRoomList.Add(new TortureChamber(world, parent));
        renderRoomList.Add(new BoneRoom(world, parent));
        // Nine render room kinds, more than any other Mayan level.
        renderRoomList.Add(new StorageRoom(world, parent));
    }


    public override void post() {
        // add letter drop
        GameObject letterDrop = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/letter_drop");
        letterDrop.transform.parent = parent.transform;
        // Letter placed relative to the entrance centre, as in the other letter drops.
        letterDrop.transform.Translate(world.entrance.center.x +0.25f, 0, -(world.entrance.center.y - 0.5f));
        letterDrop.GetComponent<LetterDrop>().letterTextIndex = 9;
        letterDrop.GetComponent<LetterDrop>().letterVoiceoverPath = "dia_overgrown2_ihearmusic";
        letterDrop.GetComponent<LetterDrop>().sketchIndex = 5;

        addWeaponDrops();
        // Up to four foods.
        addFoodDrops(4);
    }

    public override void startPlaying() {
        base.startPlaying();

        // Records level 5 as unlocked.
        PlayerPrefs.SetString("Level5", MD5.sum("5" + _TinyKeepMain.uuid + "LEVEL_UNLOCK_SALT_PLACEHOLDER"));

        // Spawn limits set after base.startPlaying has resolved gameState.
        gameState.maxConcurrentMobs = 6;
        gameState.maxTotalRoomMobs = 3;
        gameState.levelIncrement = 2;
        gameState.maxPerSpawn = 2;
        gameState.spawnType = "strong_orcs";

        addPlayerSword();
        addPlayerShield();
        enableBeltLight();
    }
}
