/*
 * Sets up the first jungle level with a random seed, 10 to 13 rooms around a centre cell, and
 * seven kinds of render room. After setup it places a letter near the entrance, a shield and a
 * sword drop if the player lacks them, and up to five food items. It leads to Mayan2Level and
 * enables rock monster spawning once play starts.
 */
using UnityEngine;

public class Mayan1Level : Level {

    public Mayan1Level() : base() {
        environment = WorldEnvironment.ENVIRONMENTS[1]; // Jungle
        levelMusicPlayerName = "Jungle Music Player";
        ambiencePlayerName = "Jungle Ambience Player";
        chapterText = Strings.OVERGROWN1_CHAPTER;

        config = new DunGenConfig();
        // The seed comes from SeedGen, so the layout changes per run, unlike the Maggie levels.
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 0;
        config.startingRoomSize = 5;
        config.minRooms = 10;
        config.maxRooms = 13;
        config.centerCell = true;
        config.centerCellSize = 9;
        config.centerCellYOffset = -2;

        lockEndRoom = false;

        exitNumber = 1;

        stairStartRoom = true;
        banners = false;
        bannerChance = 0.8f;

        poshFloors = false;

        lightingIndex = 4;

        darkness = 0f;

        winIndex = 1;

        levelIndex = 4;
    }

    public override void prepIntroCutscene() {
        introCutscene = new ExitCutscene(world, chaseCamera, avatar);
    }


    public override Level getNextLevel() {
        return new Mayan2Level();
    }


    public override void prepRenderRooms(GameObject parent) {
        base.prepRenderRooms(parent);
        // Render rooms are appended after the base call so that parent is already stored.
        renderRoomList.Add(new BeaconRoom(world, parent));
        renderRoomList.Add(new ShrineRoom(world, parent));
        renderRoomList.Add(new TreeRoom(world, parent));
        renderRoomList.Add(new ThroneRoom(world, parent));
        renderRoomList.Add(new TortureChamber(world, parent));
        renderRoomList.Add(new BoneRoom(world, parent));
        renderRoomList.Add(new StorageRoom(world, parent));
    }


    public override void post() {
        // add letter drop
        GameObject letterDrop = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/letter_drop");
        letterDrop.transform.parent = parent.transform;
        // Same entrance-relative placement as the other letter drops: x plus 0.25, and the room's
        // y negated into z.
        letterDrop.transform.Translate(world.entrance.center.x +0.25f, 0, -(world.entrance.center.y - 0.5f));
        letterDrop.GetComponent<LetterDrop>().letterTextIndex = 8;
        letterDrop.GetComponent<LetterDrop>().letterVoiceoverPath = "dia_overgrown1_whatonearth";
        letterDrop.GetComponent<LetterDrop>().sketchIndex = 7;

        // Runs in post, after prepRenderRooms has set parent and the world has its rooms.
        addWeaponDrops();
        // Up to five foods, subject to the 100-draw limit in addFoodDrops.
        addFoodDrops(5);
    }

    public override void startPlaying() {
        base.startPlaying();

        // Records level 4 as unlocked.
        PlayerPrefs.SetString("Level4", MD5.sum("4" + _TinyKeepMain.uuid + "LEVEL_UNLOCK_SALT_PLACEHOLDER"));

        // Sets spawn limits for this level after base.startPlaying has resolved gameState.
        gameState.maxConcurrentMobs = 5;
        gameState.maxTotalRoomMobs = 2;
        gameState.levelIncrement = 1;
        gameState.maxPerSpawn = 2;
        gameState.spawnType = "rock_monster";

        // Sword, shield and belt light are added in the reverse of the Maggie levels' order.
        addPlayerSword();
        addPlayerShield();
        enableBeltLight();
    }
}
