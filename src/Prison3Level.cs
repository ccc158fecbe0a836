/*
 * Sets up the third prison level, the largest here, which leads to Mayan1Level. The constructor
 * uses dungeon size index 1, which becomes 2 on mobile along with a smaller room range, and turns
 * on the skull letter paired with SkullCutscene. prepRenderRooms registers fourteen special rooms.
 * post places a letter with a sketch near the entrance, and startPlaying writes "Level3" and sets
 * the spawn limits.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Prison3Level : Level
{
    public Prison3Level()
    {
        levelMusicPlayerName = "Prison 2 Music Player";        
        ambiencePlayerName = "Prison Ambience Player";
        chapterText = Strings.PRISON3_CHAPTER;
        config = new DunGenConfig();
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 1;
        config.startingRoomSize = 5;
        config.minRooms = 14;
        config.maxRooms = 17;
        if (_TinyKeepMain.isMobile())
        {
            // Mobile changes the size index as well as the room range. This is the only level here
            // that does so.
            config.dungeonSizeIndex = 2;
            config.minRooms = 10;
            config.maxRooms = 13;
        }

        lockEndRoom = true;
        exitNumber = 1;
        stairStartRoom = true;
        banners = true;
        poshFloors = true;
        lightingIndex = 1;
        darkness = 0f;
        // skullLetter is paired with the SkullCutscene chosen in prepIntroCutscene.
        skullLetter = true;
        levelIndex = 3;
    }

    public override void prepIntroCutscene() 
    { 
        introCutscene = new SkullCutscene(world, chaseCamera, avatar);
    }
    public override Level getNextLevel() { return new Mayan1Level(); }

    public override void prepRenderRooms(GameObject parent)
    {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new SkullRoom(world, parent));
        renderRoomList.Add(new KeyRoom(world, parent));
        renderRoomList.Add(new ShrineRoom(world, parent));
        renderRoomList.Add(new CauldronRoom(world, parent));
        // The BitgemRoom gets argument 1. Prison5Level passes 5 and ShopLevel passes 6.
        renderRoomList.Add(new BitgemRoom(world, parent, 1));
        renderRoomList.Add(new ThroneRoom(world, parent));
        renderRoomList.Add(new DiningHall(world, parent));
        renderRoomList.Add(new ChestRoom(world, parent));
        renderRoomList.Add(new PrisonChamber(world, parent));
        renderRoomList.Add(new RotatingRoom(world, parent));
        renderRoomList.Add(new Canteen(world, parent));
        renderRoomList.Add(new TortureChamber(world, parent));
        // Unlike Prison1Level and Prison2Level, this BoneRoom keeps its default entrance value.
        renderRoomList.Add(new BoneRoom(world, parent));
        renderRoomList.Add(new StorageRoom(world, parent));
    }

    public override void post() 
    {
        GameObject letterDrop = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/letter_drop");
        letterDrop.transform.parent = parent.transform;
        // The offsets match Prison2Level: entrance x + 0.25, and z = -(y - 0.5).
        letterDrop.transform.Translate(world.entrance.center.x + 0.25f, 0f, -(world.entrance.center.y - 0.5f));
        letterDrop.GetComponent<LetterDrop>().letterTextIndex = 6;
        letterDrop.GetComponent<LetterDrop>().letterVoiceoverPath = "dia_prison3_theressome";
        // Only this letter sets sketchIndex, together with text index 6.
        letterDrop.GetComponent<LetterDrop>().sketchIndex = 3;
        
        addWeaponDrops(); 
        addFoodDrops(6);
    }

    public override void startPlaying()
    {
        base.startPlaying();

        PlayerPrefs.SetString("Level3", MD5.sum("3" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));

        gameState.maxConcurrentMobs = 4;
        gameState.maxTotalRoomMobs = 4;
        // levelIncrement is 2 here, against 1 in the two earlier prison levels, while per-spawn
        // stays 2.
        gameState.levelIncrement = 2;
        gameState.maxPerSpawn = 2;
        gameState.spawnType = "humans";

        enableBeltLight();
        addPlayerShield();
        addPlayerSword();
        CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.guide), 2f);
    }
}
