/*
 * Sets up a four-room lair level with a constant seed, no traps, a locked end room and three
 * exits. It always leads to DevelopersLevel. Once play starts it zeroes spawning, equips the
 * player, and in plus mode with the dragon makes the dragon's collider ignore the four cages.
 * Finally it starts a tutorial coroutine.
 */
using UnityEngine;

public class Maggie2Level : Level {

    public Maggie2Level() : base() {
        environment = WorldEnvironment.ENVIRONMENTS[5];
        levelMusicPlayerName = "Hell Music Player";
        ambiencePlayerName = "Cave Ambience Player";
        chapterText = Strings.MAGGIE2_CHAPTER;

        config = new DunGenConfig();
        config.seed = "Winchlow";
        config.overrideNumCells = 20;
        config.excessEdges = 0f;
        config.minRooms = 4;
        config.maxRooms = 4;
        config.startingRoomSize = 5;
        config.finishingRoomSize = 8;

        // Unlike Maggie1Level, the end room is locked and exitNumber is 3.
        lockEndRoom = true;

        exitNumber = 3;

        stairStartRoom = true;
        stairEndRoom = true;

        banners = false;
        bannerChance = 0.8f;

        poshFloors = true;

        lightingIndex = 1;

        darkness = 0f;

        addTraps = false;
        cameraBumper = false;

        cave = true;

        teleportSpawn = false;
        winIndex = 6;

        levelIndex = 20;
    }

    public override void prepIntroCutscene() {
        introCutscene = new EmptyCutscene(world, chaseCamera, avatar);
    }


    public override Level getNextLevel() {
        // Always returns a new DevelopersLevel, with no condition.
        return new DevelopersLevel();
    }


    public override void prepRenderRooms(GameObject parent) {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new BoneRoom(world, parent));
    }


    public override void post() {
        // add lair
        GameObject lair = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Lair/Preset/maggies_lair");
        lair.transform.parent = parent.transform;
        GameObject tree = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Lair/Furniture/big_tree_00");
        tree.transform.parent = parent.transform;
        GameObject maggieAltar = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Lair/Furniture/altar");
        maggieAltar.transform.parent = parent.transform;
    }

    public override void startPlaying() {
        base.startPlaying();

        // Records level 20 with the same salted-hash scheme as the other levels.
        PlayerPrefs.SetString("Level20", MD5.sum("20" + _TinyKeepMain.uuid + "LEVEL_UNLOCK_SALT_PLACEHOLDER"));

        gameState.maxConcurrentMobs = 0;
        gameState.maxTotalRoomMobs = 0;
        gameState.levelIncrement = 0;
        gameState.maxPerSpawn = 0;
        gameState.spawnType = "test";

        enableBeltLight();
        addPlayerShield();
        addPlayerSword();

        // Same condition under which addPlayerSword spawns the dragon, so the dragon is expected
        // to be in the scene by now.
        if(avatar.GetComponent<Avatar>().appearance.dragon && avatar.GetComponent<Avatar>().appearance.plusMode) {
            GameObject dragonObject = GameObject.Find("dragon");
            GameObject dragonCollider = dragonObject.transform.Find("collider").gameObject;
            // Runs from cage1 to cage4 inclusive; each must exist with a collider.
            for(int i = 1; i <= 4; i++) {
                Physics.IgnoreCollision(dragonCollider.collider, GameObject.Find("cage" + i).collider);
            }
        }

        // Starts the plus-mode tutorial coroutine two units in, passing false.
        CR.getInstance().startCoroutine(Tutorial.maggiePlus, 2, false);
    }
}
