using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MobActivator : MonoBehaviour
{
    public GameObject target;
    private GameState gameState;
    private GameObject avatar;
    private float activateDistance = 11f;
    private float activateDistanceSq;

    public MobActivator()
    {
    }

    // Use this for initialization
    void Start()
    {
        if (_TinyKeepMain.isMobile()) activateDistance = 8f;

        // Squaring after the mobile override keeps the value matched to the chosen radius (11
        // gives 121, 8 gives 64), so updateLoop can compare it with sqrMagnitude and skip a square
        // root.
        activateDistanceSq = activateDistance * activateDistance;
        gameState = GameObject.Find("Game World").GetComponent<GameState>();
        avatar = GameObject.Find("avatar");

        // The mob starts out active, and the polling loop deactivates it later if the avatar is
        // out of range.
        activate(target, true);

        CR.getInstance().startCoroutine(new CR.CoroutineMethod(updateLoop), 0f, false);
    }

    private IEnumerator updateLoop()
    {
        // Unity's overloaded null check ends the loop once this component has been destroyed.
        while (this != null)
        {
            activate(target, (avatar.transform.position - target.transform.position).sqrMagnitude <= activateDistanceSq);

            // Each check waits a random 0.5 to 1 seconds, so activators started together drift
            // apart in time.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1f));
        }
    }


    /// <summary>
    /// State changes only when the requested state differs, and the mob is switched only while it
    /// still has hp.
    /// </summary>
    private void activate(GameObject obj, bool active)
    {
        Mob mob = obj.GetComponent<Mob>();

        if (mob.activated != active)
        {
            if (mob != null && mob.hp > 0)
            {
                mob.activated = active;

                if (obj.animation != null)
                {
                }
                // The boss ring is looked up under this object's parent and not under the mob.
                Transform ring = transform.parent.Find("boss_ring");
                if (active)
                {
                    gameState.activateMob(obj);
                    if (mob.isBoss)
                    {
                        if (ring != null)
                        {
                            ring.gameObject.GetComponent<ParticleSystem>().Play();
                        }
                    }
                }
                else if (mob.isBoss)
                {
                    if (ring != null)
                    {
                        ring.gameObject.GetComponent<ParticleSystem>().Stop();
                    }
                }
            }
            // This sits outside the hp check, so gameState is told of deactivation even for a dead
            // mob.
            if (!active)
            {
                gameState.deactivateMob(obj);
            }
        }

        // Cleanup runs only while the mob is out of range and the corpse count is over the limit,
        // and each call removes at most one corpse.
        if (!active && gameState.numCorpses > gameState.maxCorpses)
        {
            if (mob.hp <= 0 && mob.destroyCorpse)
            {
                foreach (GameObject deadCoin in target.GetComponent<MobBehaviourController>().deadCoins)
                {
                    if (deadCoin != null) Destroy(deadCoin);
                }

                target.transform.parent = null;

                MobCombatController mobCC = target.GetComponent<MobCombatController>();
                if (mobCC.sword != null)
                {
                    Destroy(mobCC.sword);
                }
                if (mobCC.shield != null)
                {
                    Destroy(mobCC.shield);
                }

                Destroy(target);
                gameState.numCorpses--;
            }
        }
    }
}
