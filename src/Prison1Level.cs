/*
 * Sets up the first prison level, which leads to Prison2Level. The constructor leaves environment
 * unassigned and uses a starting room of size 7. The intro cutscene is chosen from the
 * emptyCutscene flag, and post scatters weapon and food drops. startPlaying applies the lowest
 * spawn limits among these levels and schedules tutorial coroutines. Unlike most levels here, it
 * writes no PlayerPrefs entry.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Prison1Level : Level
{
    public Prison1Level()
    {
        levelMusicPlayerName = "Prison Music Player";        
        ambiencePlayerName = "Prison Ambience Player";
        chapterText = Strings.PRISON1_CHAPTER;
        config = new DunGenConfig();
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 0;
        config.startingRoomSize = 7;
        config.minRooms = 11;
        config.maxRooms = 14;
        if (_TinyKeepMain.isMobile())
        {
            config.minRooms = 10;
            config.maxRooms = 13;
        }
        // The start door is broken and there is no stair start room, the same pairing Prison4Level
        // uses.
        brokenStartDoor = true;
        lockEndRoom = false;
        stairStartRoom = false;
        lightingIndex = 0;
        levelIndex = 1;
    }

    public override void prepIntroCutscene() 
    { 
        // emptyCutscene is not set in this class. When it is true the wake-up cutscene is replaced
        // by an empty one.
        if (emptyCutscene) introCutscene = new EmptyCutscene(world, chaseCamera, avatar);
        else introCutscene = new WakeUpCutscene(world, chaseCamera, avatar); 
    }
    public override Level getNextLevel() { return new Prison2Level();  }

    public override void prepRenderRooms(GameObject parent)
    {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new PrisonCell(world, parent));
        renderRoomList.Add(new ChestRoom(world, parent));
        renderRoomList.Add(new PrisonChamber(world, parent));
        renderRoomList.Add(new TortureChamber(world, parent));
        renderRoomList.Add(new Canteen(world, parent));
        renderRoomList.Add(new StorageRoom(world, parent));
        // entrance is set to false before the BoneRoom is added, so the list holds the already
        // adjusted instance.
        BoneRoom boneRoom = new BoneRoom(world, parent);
        boneRoom.entrance = false;
        renderRoomList.Add(boneRoom);
    }

    /// <summary>
    /// This passes 8 food drops. Prison2Level passes 7 and Prison3Level passes 6.
    /// </summary>
    public override void post() { addWeaponDrops(); addFoodDrops(8); }
    public override void startPlaying()
    {
        base.startPlaying();
        // Limits are 2 concurrent mobs, 1 per room and 1 per spawn, with "humans" as the spawn
        // type.
        gameState.maxConcurrentMobs = 2;
        gameState.maxTotalRoomMobs = 1;
        gameState.levelIncrement = 1;
        gameState.maxPerSpawn = 1;
        gameState.spawnType = "humans";

        // The two objective coroutines get different float arguments, 2 and 6. The guide coroutine
        // uses 2.
        CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.prison1Objectives), 2f);
        CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.prison2Objectives), 6f);
        CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.guide), 2f);
        enableBeltLight();
        addPlayerSword();
        addPlayerShield();
    }
}
