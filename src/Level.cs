/*
 * Holds the settings for one level (dungeon generation, environment, audio, lighting and spawning)
 * and the setup steps that level subclasses share. A subclass fills the fields in its constructor.
 * prepRenderRooms stores the parent object that post and the drop helpers attach spawned objects
 * to. startPlaying resolves the GameState, saves the avatar's appearance to the continue file and
 * leaves gameState set for subclass overrides. Those overrides then call the protected helpers to
 * equip the player and to scatter weapon and food drops into random rooms, which needs world,
 * avatar and parent to be set first.
 */
using UnityEngine;
using System.Collections.Generic;

using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;

public class Level {

    /// <summary>
    /// Copied into the avatar's appearance by startPlaying, so the saved appearance carries this
    /// level's index; each subclass sets its own value.
    /// </summary>
    public int levelIndex = 1;

    public bool emptyCutscene = false;
    public bool shop = false;

    public WorldEnvironment environment = WorldEnvironment.ENVIRONMENTS[0];
    /// <summary>
    /// Both names are looked up with GameObject.Find. An empty music name makes preloadLevelMusic
    /// do nothing, but playAmbience looks up ambiencePlayerName without checking it.
    /// </summary>
    public string ambiencePlayerName = "";
    public string levelMusicPlayerName = "";

    public DunGenConfig config;

    public Appearance appearance;
    public GameObject avatar;
    
    public WorldModel world;
    public GameObject chaseCamera;

    public Cutscene introCutscene;

    public string chapterText = string.Empty;

    public GameObject parent;
    /// <summary>
    /// Only stored here; subclass prepRenderRooms overrides append their rooms after the base call.
    /// </summary>
    public List<RenderRoom> renderRoomList = new List<RenderRoom>();

    public bool lockEndRoom = false;

    public bool exitLetter = true;

    public bool stairStartRoom = false;
    public bool stairEndRoom = true;

    public bool brokenStartDoor = false;

    public bool banners = false;
    public float bannerChance = 0.3f;

    public bool poshFloors = false;

    public int entranceNumber = 2;
    public int exitNumber = 1;

    public bool addTraps = true;
    public bool cameraBumper = true;

    public int lightingIndex = 1;

    public MusicPlayer levelMusicPlayer;
    public AmbiencePlayer ambiencePlayer;

    public float darkness = 0f;

    public bool coreTrapsOnly = false;

    public bool cave = false;

    public bool teleportSpawn = false;
    public bool autoSpawn = true;
    public float teleportSpawnTime = 10f;
    public int maxMobsForTeleport = 8;
    /// <summary>
    /// Subclasses append entries in their constructors; nothing in this class reads the list.
    /// </summary>
    public List<TeleportMob> teleportMobs = new List<TeleportMob>();
    /// <summary>
    /// startPlaying lowers this to 50 on mobile.
    /// </summary>
    public int maxSpawnDemons = 100;

    public bool skullLetter = false;

    public bool lava = false;

    public bool gotoHell = false;

    public int winIndex = 0;

    /// <summary>
    /// Null until startPlaying runs, so overrides must call base.startPlaying before they assign
    /// gameState fields.
    /// </summary>
    protected GameState gameState;


    /// <summary>
    /// Resolves the music player by scene object name, keeps it in levelMusicPlayer and preloads
    /// it; an empty name leaves the field unchanged.
    /// </summary>
    public void preloadLevelMusic() {
        // Preload level music
        if (levelMusicPlayerName.Length > 0) {
            levelMusicPlayer = GameObject.Find(levelMusicPlayerName).GetComponent<MusicPlayer>();
            levelMusicPlayer.Preload();
        }
    }


    /// <summary>
    /// Mobile builds skip preloading every shared sound folder.
    /// </summary>
    public void preloadAudioClips() {
        // Preload common folders
        if (!_TinyKeepMain.isMobile()) {
            SoundPlayer.PreloadFolder("Game");
            SoundPlayer.PreloadFolder("GUI");
            SoundPlayer.PreloadFolder("NewGame/Ambiences");
            SoundPlayer.PreloadFolder("NewGame/Combat");
            SoundPlayer.PreloadFolder("NewGame/Enemy");
            SoundPlayer.PreloadFolder("NewGame/Player");
            SoundPlayer.PreloadFolder("NewGame/SFX");
        }
    }


    /// <summary>
    /// Must run before playAmbienceContainers, which uses the ambiencePlayer reference stored here.
    /// </summary>
    public void playAmbience() {
        // Set ambience player and play ambience
        ambiencePlayer = GameObject.Find(ambiencePlayerName).GetComponent<AmbiencePlayer>();
        ambiencePlayer.PlayAmbience();
    }

    public void playAmbienceContainers() {
        // Set ambience player and play ambience
        ambiencePlayer.PlayAmbienceContainers();
    }


    public virtual void prepIntroCutscene() {

    }


    /// <summary>
    /// The base returns null; overrides return the following level and may return null as well.
    /// </summary>
    public virtual Level getNextLevel() {
        // load next level
        return null;
    }


    /// <summary>
    /// Overrides call this first so that parent is set before post, addWeaponDrops and addFoodDrops
    /// parent their spawned objects to it.
    /// </summary>
    public virtual void prepRenderRooms(GameObject parent) {
        this.parent = parent;
    }

    public virtual void post() {
        // called after main setup of gamestate has finished
    }


    public virtual void startPlaying() {
        // called when cutscene is complete

        // some phones are too slow
        if (_TinyKeepMain.isMobile()) {
            // Halves the default cap of 100.
            maxSpawnDemons = 50;
        }

        // enable debug mode for the test player
        if(avatar.GetComponent<Avatar>().appearance.playerName == "Sample Tester") {
            // Turns on debug mode only when the player name matches one fixed test name.
            GameObject.Find("+Main").GetComponent<_TinyKeepMain>().debugMode = true;
        }

        // Kept in the field for subclass overrides, which change gameState after this base call.
        gameState = GameObject.Find("Game World").GetComponent<GameState>();
        
        // Both values are set before serialization so that the saved copy of the appearance
        // contains them.
        avatar.GetComponent<Avatar>().appearance.continueGame = false;
        avatar.GetComponent<Avatar>().appearance.level = levelIndex;

        // save level
        Debug.Log("Temp save...");
        BinaryFormatter binaryFormatter = new BinaryFormatter();

        // write to empty file
        FileStream file = File.Open(Paths.CONTINUE, FileMode.Create); // writes empty file
        file.Close();

        // write appearance data
        file = File.Open(Paths.CONTINUE, FileMode.Open);
        // Any serialization exception propagates out of startPlaying before the subclass's own
        // setup runs.
        binaryFormatter.Serialize(file, avatar.GetComponent<Avatar>().appearance);
        file.Close();
    }


    public virtual void completedLevel() {
        // called when level is completed
    }

    /// <summary>
    /// Finds the belt_light child under the animation root and enables it; mobile skips this.
    /// </summary>
    protected void enableBeltLight() {
        // turn on the belt light
        if (!_TinyKeepMain.isMobile()) {
            avatar.GetComponent<MobAnimationController>().root.transform.Find("belt_light").gameObject.SetActive(true);
        }
    }


    protected void addPlayerShield() {
        // add shield if player has it
        if (avatar.GetComponent<Avatar>().appearance.gotShield) {
            GameObject shield = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/shield");

            // The local pose is captured before reparenting because assigning transform.parent
            // keeps the world pose and rewrites local values. Reapplying the values puts the
            // prefab's own offset relative to the left hand holder.
            Vector3 shieldPosition = shield.transform.localPosition;
            Vector3 shieldRotation = shield.transform.localRotation.eulerAngles;
            Vector3 shieldScale = shield.transform.localScale;

            shield.transform.parent = avatar.GetComponent<MobCombatController>().leftHandShieldHolder.transform;
            shield.transform.localPosition = shieldPosition;
            shield.transform.localRotation = Quaternion.Euler(shieldRotation);
            shield.transform.localScale = shieldScale;
            // The same shield object is registered with both the combat and the ragdoll
            // controller.
            avatar.GetComponent<MobCombatController>().shield = shield;
            avatar.GetComponent<MobRagdollController>().leftHandItem = shield;
        }
    }


    public static bool godSword() {
        // True when the stored Sword preference equals an MD5 of the device uuid plus a fixed
        // salt; a missing key reads as "false".
        return PlayerPrefs.GetString("Sword", "false") == MD5.sum(_TinyKeepMain.uuid + "GOD_SWORD_SALT_PLACEHOLDER");
    }

    protected void addPlayerSword() {
        // add sword if player has it
        if(avatar.GetComponent<Avatar>().appearance.gotSword
            || avatar.GetComponent<Avatar>().appearance.gotMaggieSword
            || (godSword() && avatar.GetComponent<Avatar>().appearance.plusMode)) {

            // maggie_sword wins over player_sword, and god_sword overrides both when it is
            // unlocked and plus mode is on. Example: gotSword and gotMaggieSword both true without
            // plus mode gives maggie_sword.
            string itemSwordName = avatar.GetComponent<Avatar>().appearance.gotMaggieSword ? "maggie_sword" : "player_sword";
            if (godSword() && avatar.GetComponent<Avatar>().appearance.plusMode) {
                itemSwordName = "god_sword";
            }

            GameObject sword = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/" + itemSwordName);

            // Same capture-and-reapply of the local pose as for the shield, here against the right
            // hand holder.
            Vector3 swordPosition = sword.transform.localPosition;
            Vector3 swordRotation = sword.transform.localRotation.eulerAngles;
            Vector3 swordScale = sword.transform.localScale;

            sword.transform.parent = avatar.GetComponent<MobCombatController>().rightHandSwordHolder.transform;
            sword.transform.localPosition = swordPosition;
            sword.transform.localRotation = Quaternion.Euler(swordRotation);
            sword.transform.localScale = swordScale;

            sword.GetComponent<Sword>().owner = avatar;
            sword.GetComponent<Sword>().target = avatar.transform.Find("target").gameObject;

            avatar.GetComponent<MobCombatController>().sword = sword;
            // Runs after the sword is assigned, so attack speed is recomputed for it.
            avatar.GetComponent<MobAnimationController>().refreshAttackSpeed();

            // The fire blade makes the sword burn and sets both glint lights, glint0 and glint1,
            // to target intensity 8 with the fire colour.
            if(avatar.GetComponent<MobBehaviourController>().bladeOfFire) {
                avatar.GetComponent<MobCombatController>().sword.GetComponent<Sword>().burns = true;

                Transform container = avatar.GetComponent<MobCombatController>().sword.transform.Find("maggies_sword_container");
                for(int i = 0; i < 2; i++) {
                    container.Find("glint" + i).gameObject.GetComponent<LightFader>().targetIntensity = 8f;
                    container.Find("glint" + i).gameObject.light.color = Colours.FIRE_BLADE;
                }
            }

            // Runs after the fire-blade block, so when both apply the glints end at intensity 4
            // with the wildfire colour.
            if(avatar.GetComponent<Avatar>().appearance.wildfire) {
                avatar.GetComponent<MobCombatController>().sword.GetComponent<Sword>().burns = true;
                avatar.GetComponent<MobBehaviourController>().wildfire = true;

                Transform container = avatar.GetComponent<MobCombatController>().sword.transform.Find("maggies_sword_container");
                for(int i = 0; i < 2; i++) {
                    container.Find("glint" + i).gameObject.GetComponent<LightFader>().targetIntensity = 4f;
                    container.Find("glint" + i).gameObject.light.color = Colours.WILDFIRE;
                }
            }
        }

        // unlock dragon from prefs
        if(PlayerPrefs.GetString("Dragon", "false") == MD5.sum("Dragon" + _TinyKeepMain.uuid + "DRAGON_SALT_PLACEHOLDER")) {
            // The unlock is checked against a differently salted hash and written into the
            // appearance even without plus mode; it runs whether or not a sword was added.
            avatar.GetComponent<Avatar>().appearance.dragon = true;
        }


        // add dragon
        if(avatar.GetComponent<Avatar>().appearance.dragon && avatar.GetComponent<Avatar>().appearance.plusMode) {
            // The dragon spawns only in plus mode, one unit to the avatar's right and half a unit
            // up, and is linked back to the avatar.
            avatar.GetComponent<MobBehaviourController>().dragon = true;

            GameObject dragon = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Mobs/dragon");
            dragon.transform.position = avatar.transform.position + avatar.transform.right + (Vector3.up * 0.5f);
            dragon.GetComponent<Dragon>().avatar = avatar;
        }


    }

    protected void addWeaponDrops() {
        // add shield drop
        bool shieldPlaced = false;
        // Declared outside the loop so the sword drop can skip the room chosen for the shield; it
        // stays null when no shield drop is made.
        WorldRoom shieldRoom = null;
        if (!avatar.GetComponent<Avatar>().appearance.gotShield) {
            // Draws random rooms until one is neither entrance nor exit, has a doorway and yields
            // a nonzero position. A zero vector from getNextPosition counts as no free spot, and
            // the loop draws again.
            while (!shieldPlaced) {
                // Random.Range with int bounds excludes the maximum, so the index is always within
                // world.rooms.
                shieldRoom = world.rooms[Random.Range(0, world.rooms.Count)];
                if (shieldRoom != world.entrance && shieldRoom != world.exit && shieldRoom.doorways.Count > 0) {
                    Vector3 shieldPosition = shieldRoom.getNextPosition(100);
                    if (shieldPosition.sqrMagnitude > 0) {
                        GameObject shield = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/shield_drop");
                        shield.transform.parent = parent.transform;
                        shield.transform.Translate(shieldPosition);
                        shield.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);

                        shieldPlaced = true;

                        // Records the drop's world position in the room's gaps with value 1.
                        shieldRoom.gaps.Add(shield.transform.position, 1f);
                    }
                }
            }
        }

        // add sword drop
        bool swordPlaced = false;
        if (!avatar.GetComponent<Avatar>().appearance.gotSword) {
            // No sword drop when the god sword is unlocked in plus mode, matching addPlayerSword,
            // which equips the god sword in that case.
            if(!godSword() || !avatar.GetComponent<Avatar>().appearance.plusMode) {
                while (!swordPlaced) {
                    WorldRoom swordRoom = world.rooms[Random.Range(0, world.rooms.Count)];
                    if (swordRoom != world.entrance && swordRoom != world.exit && swordRoom != shieldRoom && swordRoom.doorways.Count > 0) {
                        Vector3 swordPosition = swordRoom.getNextPosition(100);
                        if (swordPosition.sqrMagnitude > 0) {
                            GameObject sword = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/sword_drop");
                            sword.transform.parent = parent.transform;
                            sword.transform.Translate(swordPosition);
                            sword.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);

                            swordPlaced = true;

                            swordRoom.gaps.Add(sword.transform.position, 1f);
                        }
                    }
                }
            }
        }
    }


    protected void addFoodDrops(int numFood) {

        // Plus mode gets no food drops at all.
        if(avatar.GetComponent<Avatar>().appearance.plusMode) {
            return;
        }

        // add food drop
        Dictionary<WorldRoom, WorldRoom> foodRooms = new Dictionary<WorldRoom, WorldRoom>();
        int tries = 0;
        for(int i = 0; i < numFood; i++) {
            WorldRoom foodRoom = world.rooms[Random.Range(0, world.rooms.Count)];
            bool placed = false;
            if(foodRoom != world.entrance && foodRoom != world.exit && !foodRooms.ContainsKey(foodRoom) && foodRoom.doorways.Count > 0) {
                Vector3 foodPosition = foodRoom.getNextPosition(100);
                if(foodPosition.sqrMagnitude > 0) {
                    // Integer Random.Range(0, 9) picks one of food_0 to food_8.
                    GameObject food = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/food_" + Random.Range(0, 9));
                    food.transform.parent = parent.transform;
                    food.transform.Translate(foodPosition);
                    food.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);

                    foodRooms.Add(foodRoom, foodRoom);
                    placed = true;
                }
            }
            // A failed draw decrements i, so the same slot is tried again. tries counts every
            // draw, including successes, and the loop stops at 100, so fewer than numFood items
            // can be placed. Example: with numFood 5, if only 3 draws in 100 succeed, 3 items are
            // placed.
            if (!placed) {
                i--;
            }
            tries++;
            if (tries >= 100) {
                break;
            }
        }
    }
}
