/*
 * Configures a cave level with a constant seed and exactly four rooms, no traps and every spawn
 * limit at zero. After setup it places a letter near the entrance and the lair, tree and altar
 * pieces. It equips the player once play starts, and getNextLevel returns a next level only when
 * betrayal has been set.
 */
using UnityEngine;

public class Maggie1Level : Level {

    public bool betrayal = false;

    public Maggie1Level() : base() {
        environment = WorldEnvironment.ENVIRONMENTS[4]; // Cave
        levelMusicPlayerName = "";
        ambiencePlayerName = "Jungle Ambience Player";
        chapterText = Strings.MAGGIE1_CHAPTER;

        config = new DunGenConfig();
        // A constant seed string instead of SeedGen, with min and max rooms equal, so the room
        // count is fixed at four.
        config.seed = "Winchlow";
        config.overrideNumCells = 20;
        config.excessEdges = 0f;
        config.minRooms = 4;
        config.maxRooms = 4;
        config.startingRoomSize = 5;
        config.finishingRoomSize = 8;

        lockEndRoom = false;

        exitNumber = 1;

        stairStartRoom = true;
        stairEndRoom = true;

        banners = false;
        bannerChance = 0.8f;

        poshFloors = true;

        lightingIndex = 6;

        darkness = 0f;

        addTraps = false;
        cameraBumper = false;

        cave = true;

        teleportSpawn = false;

        teleportMobs.Add(new TeleportMob("demon_grunt", "grunt_claws", null, 1, 1, true, true, false));

        winIndex = 3;

        levelIndex = 10;
    }

    public override void prepIntroCutscene() {
        introCutscene = new MaggieCutscene(world, chaseCamera, avatar);
    }


    public override Level getNextLevel() {
        // Without betrayal no next level is returned.
        if (!betrayal) { return null; }
        return new Prison4Level();
    }


    public override void prepRenderRooms(GameObject parent) {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new BoneRoom(world, parent));
    }


    public override void post() {
        // add letter drop
        GameObject letterDrop = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/letter_drop");
        letterDrop.transform.parent = parent.transform;
        // The entrance room's 2D centre maps its y to negative z. Example: centre (10, 6) places
        // the letter at (10.25, 0, -5.5).
        letterDrop.transform.Translate(world.entrance.center.x + 0.25f, 0, -(world.entrance.center.y - 0.5f));
        letterDrop.GetComponent<LetterDrop>().letterTextIndex = 14;
        letterDrop.GetComponent<LetterDrop>().letterVoiceoverPath = "dia_lastletter_thisisit";
        letterDrop.GetComponent<LetterDrop>().sketchIndex = 10;

        // add lair
        GameObject lair = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Preset/maggies_lair");
        lair.transform.parent = parent.transform;
        GameObject tree = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Furniture/big_tree_00");
        tree.transform.parent = parent.transform;
        GameObject maggieAltar = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Cave/Furniture/altar");
        maggieAltar.transform.parent = parent.transform;
    }

    public override void startPlaying() {
        base.startPlaying();

        // Records level 10 in PlayerPrefs as an MD5 of the level number, the device uuid and a
        // fixed salt.
        PlayerPrefs.SetString("Level10", MD5.sum("10" + _TinyKeepMain.uuid + "LEVEL_UNLOCK_SALT_PLACEHOLDER"));

        // Every spawn limit is zeroed, unlike the Mayan levels, which set positive values here.
        gameState.maxConcurrentMobs = 0;
        gameState.maxTotalRoomMobs = 0;
        gameState.levelIncrement = 0;
        gameState.maxPerSpawn = 0;
        gameState.spawnType = "test";

        // These helpers need avatar set, and addPlayerSword may spawn the dragon.
        enableBeltLight();
        addPlayerShield();
        addPlayerSword();
    }
}
