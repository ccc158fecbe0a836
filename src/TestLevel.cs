/*
 * Sets up a test level with a random seed. It has no next level and no environment or levelIndex
 * assignment. autoSpawn is on and teleport spawning is off, though the teleport mob list is still
 * filled. post puts a letter near the entrance and then tries to place six food drops in distinct
 * eligible rooms, stopping after at most 100 attempts. startPlaying allows one mob at a time under
 * the "test" spawn type.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;

public class TestLevel : Level
{
    public TestLevel()
    {
        levelMusicPlayerName = "Test Music Player";        
        ambiencePlayerName = "Prison Ambience Player";
        // This reuses the PRISON2 chapter text.
        chapterText = Strings.PRISON2_CHAPTER;
        config = new DunGenConfig();
        config.seed = SeedGen.getInstance().next();
        config.dungeonSizeIndex = 0;
        config.startingRoomSize = 5;
        config.minRooms = 13;
        config.maxRooms = 16;

        lockEndRoom = true;
        exitNumber = 1;
        stairStartRoom = true;
        banners = true;
        poshFloors = true;
        lightingIndex = 1;
        darkness = 0f;
        autoSpawn = true;
        teleportSpawn = false;
        maxMobsForTeleport = 3;
        teleportMobs.Add(new TeleportMob("demon_grunt", "grunt_claws", null, 1, 1, true, true, false));
        teleportMobs.Add(new TeleportMob("demon_bomb", null, null, 1, 1, true, true, false));
        teleportMobs.Add(new TeleportMob("demon_imp", "imp_claws", null, 5, 8, false, false, false));
    }

    public override void prepIntroCutscene() { introCutscene = new EmptyCutscene(world, chaseCamera, avatar); }
    /// <summary>
    /// Returning null means no level follows this one.
    /// </summary>
    public override Level getNextLevel() { return null; }

    public override void prepRenderRooms(GameObject parent)
    {
        base.prepRenderRooms(parent);
        renderRoomList.Add(new CauldronRoom(world, parent));        
        renderRoomList.Add(new DiningHall(world, parent));
        renderRoomList.Add(new ChestRoom(world, parent));
        renderRoomList.Add(new PrisonChamber(world, parent));
        renderRoomList.Add(new Canteen(world, parent));
        renderRoomList.Add(new TortureChamber(world, parent));
        renderRoomList.Add(new BoneRoom(world, parent));
        renderRoomList.Add(new StorageRoom(world, parent));
    }

    public override void post() 
    {
        GameObject letterDrop = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/letter_drop");
        letterDrop.transform.parent = parent.transform;
        // The letter x offset is -0.5, where Prison2Level and Prison3Level use +0.25.
        letterDrop.transform.Translate(world.entrance.center.x - 0.5f, 0f, -(world.entrance.center.y - 0.5f));
        letterDrop.GetComponent<LetterDrop>().letterTextIndex = 4;
        // Voiceover path is null, so this letter has no voiceover key.
        letterDrop.GetComponent<LetterDrop>().letterVoiceoverPath = null;
        // The dictionary serves as a set of rooms already given food, so each room gets at most
        // one drop.
        Dictionary<WorldRoom, WorldRoom> picked = new Dictionary<WorldRoom, WorldRoom>();
        int tries = 0;
        // i counts successful placements and tries counts every pass, so the loop ends after 6
        // placements or 100 passes, whichever comes first. If few rooms qualify, fewer than 6
        // drops are placed.
        for (int i = 0; i < 6; i++)
        {
            // The integer overload of Random.Range excludes the upper bound, so ri is a valid
            // index from 0 to Count - 1 whenever the list is non-empty.
            int ri = Random.Range(0, world.rooms.Count);
            WorldRoom room = world.rooms[ri];
            bool found = false;

            // don't add food in entrance rooms, exit rooms or 
            // rooms that already have food or rooms without any doorways
            if (room != world.entrance && 
                room != world.exit &&
                !picked.ContainsKey(room) &&
                room.doorways.Count > 0)
            {
                Vector3 position = room.getNextPosition(100);
                // A zero vector from getNextPosition is treated as no free spot found.
                if (position.sqrMagnitude > 0f)
                {
                    // place a random food drop
                    GameObject food = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/food_" + Random.Range(0, 5));
                    food.transform.parent = parent.transform;
                    food.transform.Translate(position);
                    // The ParkMiller uniform value is scaled by 360 for a random yaw in degrees
                    // about the up axis.
                    food.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);
                    picked.Add(room, room);
                    found = true;
                }
            }

            if (!found)
            {
                // Undoing the increment makes a failed pass not count toward the 6 placements.
                i--;
            }
            tries++;
            // This cap ends the loop even when no room qualifies, which would otherwise keep i
            // from ever reaching 6.
            if (tries >= 100)
                break;
        }    
    }
    public override void startPlaying()
    { 
        base.startPlaying();
        gameState.maxConcurrentMobs = 1;
        // The per-room cap of 999 far exceeds the concurrent cap of 1.
        gameState.maxTotalRoomMobs = 999;
        gameState.levelIncrement = 1;
        gameState.maxPerSpawn = 3;
        gameState.spawnType = "test";

        enableBeltLight();
        addPlayerShield();
        addPlayerSword();
        CR.getInstance().startCoroutine(new CR.CoroutineMethod(Tutorial.guide), 2f);
    }
}
