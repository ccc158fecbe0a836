/*
 * Spawns waves of enemies into a room each time a collider tagged "Spawner" enters this trigger.
 * init samples up to 10 spawn points from the room. Each trigger starts a spawn coroutine that
 * picks a count and then, for each mob, a random point and a type drawn from the current
 * gameState.spawnType, waiting 0.1–0.5 s between mobs. spawnMob builds the mob from a prefab path,
 * equips it and counts it in gameState.numMobs. Some spawn types rewrite gameState's spawnType and
 * caps, which changes later iterations and later triggers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllSpawner : Spawner
{
    /// <summary>
    /// Bounds in seconds of the random pause after each spawn attempt.
    /// </summary>
    private const float SPAWN_GAP_LOWER = 0.1f;
    private const float SPAWN_GAP_UPPER = 0.5f;
    /// <summary>
    /// Also written into maxConcurrentMobs after a boss spawns.
    /// </summary>
    private const int NUM_SPAWN_POINTS = 10;
    /// <summary>
    /// Lifetime count of spawn attempts by this spawner, checked against maxTotalRoomMobs. It is
    /// never reset and rises even when a branch spawns nothing.
    /// </summary>
    private int mobsSpawned;
    public List<Vector3> spawnPositions = new List<Vector3>();

    public override void init()
    {
        base.init();
        for (int i = 0; i < NUM_SPAWN_POINTS; i++)
        {
            // A zero vector counts as no position and is skipped, so the list can hold fewer than
            // 10 points.
            Vector3 point = room.getNextPosition(NUM_SPAWN_POINTS);
            if (point != Vector3.zero)
            {
                spawnPositions.Add(point);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Spawner")
        {
            if (autoSpawn)
            {
                // Each qualifying entry starts its own coroutine, so waves can overlap and share
                // the same caps.
                CR.getInstance().startCoroutine(new CR.CoroutineMethod(this.spawn), 0);
            }
        }
    }

    private IEnumerator spawn()
    {
        // Integer Random.Range excludes its upper bound. With maxConcurrentMobs 8, numMobs 3 and
        // maxPerSpawn 4, the cap is min(5,4)=4, so this yields 1 to 3. A cap of exactly 1 yields
        // 1.
        var numSpawn = UnityEngine.Random.Range(1, Mathf.Min(gameState.maxConcurrentMobs - gameState.numMobs, gameState.maxPerSpawn));
        if (gameState.alwaysSpawnMaximum)
        {
            // Uses the full cap instead, 4 in the example above.
            numSpawn = Mathf.Min(gameState.maxConcurrentMobs - gameState.numMobs, gameState.maxPerSpawn);
        }
        for (int i = 0; i < numSpawn; i++)
        {
            var mobileMobs = 1.0f;

            if (_TinyKeepMain.isMobile())
            {
                // On mobile both limits are halved and rounded up, so a cap of 5 becomes
                // ceil(2.5)=3.
                mobileMobs = 0.5f;
            }

            // Rechecked every iteration because numMobs grows with each spawn and with other
            // running waves. Breaking skips the final wait.
            if (gameState.numMobs >= Mathf.CeilToInt(gameState.maxConcurrentMobs * mobileMobs) || mobsSpawned >= Mathf.CeilToInt(gameState.maxTotalRoomMobs * mobileMobs))
            {
                break;
            }
            // The index is drawn before the emptiness check. With no points nothing spawns, but
            // the loop still waits.
            var posIndex = UnityEngine.Random.Range(0, spawnPositions.Count);
            if (spawnPositions.Count > 0)
            {
                Vector3 mobPos = spawnPositions[posIndex];
                // Counted before the type is chosen, so branches that skip a spawn still use up
                // the room budget.
                mobsSpawned++;
                if (gameState.spawnType == "humans")
                {
                    // About 46.6% melee guards with a club, the rest archers.
                    if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.466f)
                    {
                        spawnMob(mobPos, "prison_guard", "club", null);
                    }
                    else
                    {
                        spawnMob(mobPos, "prison_guard_archer");
                    }
                }
                else if (gameState.spawnType == "human_archers")
                {
                    spawnMob(mobPos, "prison_guard_archer");
                }
                else if (gameState.spawnType == "weak_skeletons")
                {
                    var rand = UnityEngine.Random.Range(0.0f, 1.0f);
                    if (rand <= 0.7f)
                    {
                        // 70% warriors, each with a 40% chance of a shield (null means none), and
                        // 30% archers.
                        spawnMob(mobPos, "skeleton_warrior", "sword", (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.4f ? "shield" : null));
                    }
                    else
                    {
                        spawnMob(mobPos, "skeleton_archer");
                    }
                }
                else if (gameState.spawnType == "strong_skeletons")
                {
                    // Cumulative thresholds: 37.5% warrior, 42.5% archer, 10% mage and 10% brute.
                    var rand = UnityEngine.Random.Range(0.0f, 1.0f);
                    if (rand <= 0.375f)
                    {
                        spawnMob(mobPos, "skeleton_warrior", "sword", (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f ? "shield" : null));
                    }
                    else if (rand <= 0.8f)
                    {
                        spawnMob(mobPos, "skeleton_archer");
                    }
                    else if (rand <= 0.9f)
                    {
                        spawnMob(mobPos, "skeleton_mage");
                    }
                    else
                    {
                        // A brute is skipped when two or more are already listed as activated, and
                        // then this slot spawns nothing.
                        if (!(gameState.activatedMobs.ContainsKey("skeleton_brute") && gameState.activatedMobs["skeleton_brute"].Count >= 2))
                        {
                            spawnMob(mobPos, "skeleton_brute", "brute_claw");
                        }
                    }
                }
                else if (gameState.spawnType == "medium_skeletons")
                {
                    // 50% warrior, 40% archer, 10% mage.
                    var rand = UnityEngine.Random.Range(0.0f, 1.0f);
                    if (rand <= 0.5f)
                    {
                        spawnMob(mobPos, "skeleton_warrior", "sword", (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f ? "shield" : null));
                    }
                    else if (rand <= 0.9f)
                    {
                        spawnMob(mobPos, "skeleton_archer");
                    }
                    else
                    {
                        spawnMob(mobPos, "skeleton_mage");
                    }
                }
                else if (gameState.spawnType == "skeleton_brute")
                {
                    spawnMob(mobPos, "skeleton_brute", "brute_claw");
                    // Only one brute is spawned; later iterations and triggers use the medium mix.
                    gameState.spawnType = "medium_skeletons";
                }
                else if (gameState.spawnType == "prison_boss")
                {
                    // The boss spawns only if none was added yet. It then switches to humans with
                    // caps of 10 concurrent, 3 room total and 3 per wave, and the remaining
                    // iterations already use those values.
                    if (gameState.addedBosses == 0)
                    {
                        spawnMob(mobPos, "prison_boss", "great_sword", "great_sword_shield");
                        gameState.addedBosses++;
                        gameState.bossesToKill++;
                        gameState.maxConcurrentMobs = NUM_SPAWN_POINTS;
                        gameState.maxTotalRoomMobs = 3;
                        gameState.maxPerSpawn = 3;
                        gameState.spawnType = "humans";
                    }
                }
                else if(gameState.spawnType == "prison_archer_boss")
                {
                    // Same pattern as the melee boss, but it continues with archers only.
                    if (gameState.addedBosses == 0)
                    {
                        spawnMob(mobPos, "prison_guard_archer_boss");
                        gameState.addedBosses++;
                        gameState.bossesToKill++;
                        gameState.maxConcurrentMobs = NUM_SPAWN_POINTS;
                        gameState.maxTotalRoomMobs = 3;
                        gameState.maxPerSpawn = 3;
                        gameState.spawnType = "human_archers";
                    }
                }
                else if (gameState.spawnType == "rock_monster")
                {
                    spawnMob(mobPos, "rock_monster", "rock_fist");
                    // One rock monster opens the encounter, then spawning continues with weak
                    // orcs.
                    gameState.spawnType = "weak_orcs";
                }
                else if (gameState.spawnType == "weak_orcs")
                {
                    var rand = UnityEngine.Random.Range(0.0f, 1.0f);

                    if (rand <= 0.5f)
                    {
                        spawnMob(mobPos, "orc_grunt", "orc_club");
                    }
                    else
                    {
                        spawnMob(mobPos, "orc_archer");
                    }
                }
                else if (gameState.spawnType == "strong_orcs")
                {
                    var rand = UnityEngine.Random.Range(0.0f, 1.0f);

                    // 45% grunt, 37.5% archer (30% of those with a flaming bow), 10% shielded
                    // warrior and 7.5% rock monster.
                    if (rand <= 0.45f)
                    {
                        spawnMob(mobPos, "orc_grunt", "orc_club");
                    }
                    else if (rand <= 0.825f)
                    {
                        var orcArcher = spawnMob(mobPos, "orc_archer");
                        orcArcher.GetComponent<MobCombatController>().flamingBowType = (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.3f);
                    }
                    else if (rand <= 0.925f)
                    {
                        spawnMob(mobPos, "orc_warrior", "axe", "orc_shield");
                    }
                    else
                    {
                        // Rock monsters are capped at two through the shared addedRockMonsters
                        // counter, which other spawn types also use.
                        if (gameState.addedRockMonsters < 2)
                        {
                            spawnMob(mobPos, "rock_monster", "rock_fist");
                            gameState.addedRockMonsters += 1;
                        }
                    }
                }
                else if (gameState.spawnType == "demons")
                {
                    // 80% imps, 20% grunts.
                    var rand = UnityEngine.Random.Range(0.0f, 1.0f);

                    if (rand <= 0.8f)
                    {
                        spawnMob(mobPos, "demon_imp", "imp_claws");
                    }
                    else
                    {
                        spawnMob(mobPos, "demon_grunt", "grunt_claws");
                    }
                }
                else if (gameState.spawnType == "demons_plus")
                {
                    var rand = UnityEngine.Random.Range(0.0f, 1.0f);

                    // 60% imp, 20% bomb, 20% grunt.
                    if (rand <= 0.6f)
                    {
                        spawnMob(mobPos, "demon_imp", "imp_claws");
                    }
                    else if (rand <= 0.8f)
                    {
                        spawnMob(mobPos, "demon_bomb");
                    }
                    else
                    {
                        spawnMob(mobPos, "demon_grunt", "grunt_claws");
                    }
                }
                else if (gameState.spawnType == "prison_plus")
                {
                    // 35% of the time this uses the human pool (46.6% guard, 48.4% archer, 5%
                    // capped rock monster). Otherwise it uses the same mix as strong_skeletons.
                    var humansType = UnityEngine.Random.Range(0.0f, 1.0f) <= 0.35f;
                    if (humansType)
                    {
                        var rand = UnityEngine.Random.Range(0.0f, 1.0f);
                        if (rand <= 0.466f)
                        {
                            spawnMob(mobPos, "prison_guard", "club", null);
                        }
                        else if (rand <= 0.95f)
                        {
                            spawnMob(mobPos, "prison_guard_archer");
                        }
                        else
                        {
                            if (gameState.addedRockMonsters < 2)
                            {
                                spawnMob(mobPos, "rock_monster", "rock_fist");
                                gameState.addedRockMonsters += 1;
                            }
                        }
                    }
                    else
                    {
                        var rand = UnityEngine.Random.Range(0.0f, 1.0f);
                        
                        if (rand <= 0.375f)
                        {
                            spawnMob(mobPos, "skeleton_warrior", "sword", (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f ? "shield" : null));
                        }
                        else if (rand <= 0.8f)
                        {
                            spawnMob(mobPos, "skeleton_archer");
                        }
                        else if (rand <= 0.9f)
                        {
                            spawnMob(mobPos, "skeleton_mage");
                        }
                        else
                        {
                            if (!(gameState.activatedMobs.ContainsKey("skeleton_brute") && gameState.activatedMobs["skeleton_brute"].Count >= 2))
                            {
                                spawnMob(mobPos, "skeleton_brute", "brute_claw");
                            }
                        }
                    }
                }
                else if (gameState.spawnType == "overgrown_plus")
                {
                    // 35% of the time this uses the strong_orcs mix, otherwise the
                    // strong_skeletons mix.
                    var orcsType = UnityEngine.Random.Range(0.0f, 1.0f) <= 0.35f;
                    if (orcsType)
                    {
                        var rand = UnityEngine.Random.Range(0.0f, 1.0f);

                        if (rand <= 0.45f)
                        {
                            spawnMob(mobPos, "orc_grunt", "orc_club");
                        }
                        else if (rand <= 0.825f)
                        {
                            var orcArcher = spawnMob(mobPos, "orc_archer");
                            orcArcher.GetComponent<MobCombatController>().flamingBowType = (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.3f);
                        }
                        else if (rand <= 0.925f)
                        {
                            spawnMob(mobPos, "orc_warrior", "axe", "orc_shield");
                        }
                        else
                        {
                            if (gameState.addedRockMonsters < 2)
                            {
                                spawnMob(mobPos, "rock_monster", "rock_fist");
                                gameState.addedRockMonsters += 1;
                            }
                        }
                    }
                    else
                    {
                        var rand = UnityEngine.Random.Range(0.0f, 1.0f);

                        if (rand <= 0.375f)
                        {
                            spawnMob(mobPos, "skeleton_warrior", "sword", (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.5f ? "shield" : null));
                        }
                        else if (rand <= 0.8f)
                        {
                            spawnMob(mobPos, "skeleton_archer");
                        }
                        else if (rand <= 0.9f)
                        {
                            spawnMob(mobPos, "skeleton_mage");
                        }
                        else
                        {
                            if (!(gameState.activatedMobs.ContainsKey("skeleton_brute") && gameState.activatedMobs["skeleton_brute"].Count >= 2))
                            {
                                spawnMob(mobPos, "skeleton_brute", "brute_claw");
                            }
                        }
                    }
                }
                else if (gameState.spawnType == "shop_orcs")
                {
                    var rand = UnityEngine.Random.Range(0.0f, 1.0f);

                    GameObject shopOrc = null;
                    // Roughly even thirds of grunt, archer and warrior; a roll above 0.66 gives a
                    // warrior.
                    if (rand <= 0.33f)
                    {
                        shopOrc = spawnMob(mobPos, "orc_grunt", "orc_club");
                    }
                    else if (rand <= 0.66f)
                    {
                        shopOrc = spawnMob(mobPos, "orc_archer");
                    }
                    else
                    {
                        shopOrc = spawnMob(mobPos, "orc_warrior", "axe", "orc_shield");
                    }

                    // A random facing so that shop orcs don't all look the same way.
                    shopOrc.transform.Rotate(Vector3.up, UnityEngine.Random.Range(0f, 360f));

                    // Turns off the "ai" child and hides any weapon and shield, so the orc stands
                    // unarmed. The prefab must contain a child named "ai".
                    shopOrc.transform.Find("ai").gameObject.SetActive(false);
                    var orcCombat = shopOrc.GetComponent<MobCombatController>();

                    if (orcCombat.sword != null)
                    {
                        orcCombat.sword.SetActive(false);
                    }
                    if (orcCombat.shield != null)
                    {
                        orcCombat.shield.SetActive(false);
                    }
                    shopOrc.GetComponent<MobDancer>().showHideWeapons = false;
                    shopOrc.GetComponent<MobDancer>().deactivate = false;
                    shopOrc.GetComponent<MobBehaviourController>().shopOrc = true;
                }
                else if (gameState.spawnType == "test")
                {
                    spawnMob(mobPos, "rock_monster", "rock_fist");
                }
            }
            // Runs after every iteration, including those that spawned nothing.
            yield return new WaitForSeconds(UnityEngine.Random.Range(SPAWN_GAP_LOWER, SPAWN_GAP_UPPER));
        }
        yield return null;
    }

    /// <summary>
    /// Builds a mob from the prefab at "_TinyKeep/Prefabs/Mobs/" plus typeName and places it under
    /// the spawner's parent. It optionally equips a weapon and a shield from
    /// "_TinyKeep/Prefabs/Items/", then returns the mob.
    /// </summary>
    public GameObject spawnMob(Vector3 mobPos, string typeName, string weaponName = null, string shieldName = null, bool counted = true)
    {
        var mob = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Mobs/" + typeName);
        mob.transform.parent = parent.transform;
        mob.transform.position = mobPos;
        mob.GetComponent<Mob>().counted = counted;

        if (weaponName != null)
        {
            var holder = mob.GetComponent<MobCombatController>().rightHandSwordHolder;
            var sword = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/" + weaponName);
            // Setting transform.parent keeps the world pose, so the prefab's local offset,
            // rotation and scale are saved first and reapplied relative to the hand holder.
            var tempPos = sword.transform.localPosition;
            var tempRot = sword.transform.localRotation.eulerAngles;
            var tempScale = sword.transform.localScale;
            sword.transform.parent = holder.transform;
            sword.transform.localPosition = tempPos;
            sword.transform.localRotation = Quaternion.Euler(tempRot);
            sword.transform.localScale = tempScale;
            sword.GetComponent<Sword>().owner = mob;
            // The mob prefab must have a child named "target" for the sword to aim at.
            sword.GetComponent<Sword>().target = mob.transform.Find("target").gameObject;
            mob.GetComponent<MobCombatController>().sword = sword;
            mob.GetComponent<MobRagdollController>().rightHandItem = sword;
        }
        if (shieldName != null)
        {
            var holder = mob.GetComponent<MobCombatController>().leftHandShieldHolder;
            var shield = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/" + shieldName);
            var tempPos = shield.transform.localPosition;
            var tempRot = shield.transform.localRotation.eulerAngles;
            var tempScale = shield.transform.localScale;
            shield.transform.parent = holder.transform;
            shield.transform.localPosition = tempPos;
            shield.transform.localRotation = Quaternion.Euler(tempRot);
            shield.transform.localScale = tempScale;
            mob.GetComponent<MobCombatController>().shield = shield;
            mob.GetComponent<MobRagdollController>().leftHandItem = shield;
        }
        // gameState is assigned in Spawner.Start, so a call made before Start returns the mob
        // without counting it.
        if (counted && gameState != null)
        {
            gameState.numMobs++;
        }
        return mob;
    }
}
