/*
 * Sets up the second prison level, which leads to Prison3Level and opens with a door cutscene.
 * post places a letter pickup beside the entrance and then adds weapon and food drops, so it
 * depends on world.entrance and parent already existing. startPlaying writes the "Level2"
 * PlayerPrefs entry and raises the spawn limits slightly above Prison1Level.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Prison2Level : Level
{
    public Prison2Level()
    {
        levelMusicPlayerName = "Prison Music Player";        
        ambiencePlayerName = "Prison Ambience Player";
        chapterText = Strings.PRISON2_CHAPTER;
        config = new DunGenConfig();
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 0;
        config.startingRoomSize = 5;
        config.minRooms = 11;
        config.maxRooms = 14;
        if (_TinyKeepMain.isMobile())
        {
            config.minRooms = 10;
            config.maxRooms = 13;
        }

        brokenStartDoor = false;
        // The end room is locked and exitLetter is on. Prison1Level left both off.
        lockEndRoom = true;
        exitLetter = true;
        stairStartRoom = true;
        lightingIndex = 0;
        banners = true;
        darkness = 0f;
        levelIndex = 2;
     }

    public override void prepIntroCutscene() 
    { 
        introCutscene = new DoorCutscene(world, chaseCamera, avatar);
    }
    public override Level getNextLevel() { return new Prison3Level(); }

    public override void prepRenderRooms(GameObject parent)
    {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new ShrineRoom(world, parent));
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

    public override void post() 
    {
        // The letter prefab is fetched, made a child of parent, and offset from the entrance
        // room's center.
        GameObject letterDrop = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/letter_drop");
        letterDrop.transform.parent = parent.transform;
        // The 2D room y is negated onto the z axis. For example, an entrance center of (10, 4)
        // gives x 10.25 and z -(4 - 0.5) = -3.5.
        letterDrop.transform.Translate(world.entrance.center.x + 0.25f, 0f, -(world.entrance.center.y - 0.5f));
        // GetComponent is called once per field. Letter text index 3 is paired with the
        // "dia_prison1_itsbeensolong" voiceover key.
        letterDrop.GetComponent<LetterDrop>().letterTextIndex = 3;
        letterDrop.GetComponent<LetterDrop>().letterVoiceoverPath = "dia_prison1_itsbeensolong";
        addWeaponDrops(); 
        addFoodDrops(7);
    }

    public override void startPlaying()
    {
        base.startPlaying();

        PlayerPrefs.SetString("Level2", MD5.sum("2" + _TinyKeepMain.uuid + "TinyKeepLevelUnlock"));
                
        // This allows 4 concurrent mobs, 2 per room and 2 per spawn, double each value in
        // Prison1Level.
        gameState.maxConcurrentMobs = 4;
        gameState.maxTotalRoomMobs = 2;
        gameState.levelIncrement = 1;
        gameState.maxPerSpawn = 2;
        gameState.spawnType = "humans";

        CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.guide), 2f);
        addPlayerSword();
        addPlayerShield();
        enableBeltLight();
    }
}
