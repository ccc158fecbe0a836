/*
 * A held projectile that is later launched at a target, steers toward it, damages the first
 * non-skeleton head, mob or player it touches, and then fades away. Start schedules three timed
 * steps: trigger damage turns on after 0.75 s, homing starts after 1 s, and a fade begins at 5 s.
 * delayedRelease launches the ball and arms its collision damage. fadeOut runs once, guarded by
 * fadingOut, and destroys the object 2 s later. Update forces a second fade at 6 s by clearing the
 * guard.
 */
using System.Collections;
using UnityEngine;

public class AcidBall : MonoBehaviour
{
    public int damage = 3;
    public GameObject target;
    public bool armed = false;
    private bool fadingOut;
    private bool hitMob;
    /// <summary>
    /// Seconds since spawn, summed from frame deltas; the 6-second check in Update reads it.
    /// </summary>
    private float timeAlive;
    private bool triggerDamage;

    private void Start()
    {
        Invoke("fadeOut", 5);
        CR.getInstance().startCoroutine(new CR.CoroutineMethod(this.homingLoop), 1.0f);
        Invoke("enableTriggerDamage", 0.75f);
    }

    private void Update()
    {
        timeAlive += Time.deltaTime;
        // True only on the frame that crosses 6 s. For example, with a delta of 0.02 and timeAlive
        // going from 5.99 to 6.01, 6.01 >= 6 and 5.99 < 6 both hold, so this runs once.
        if (timeAlive >= 6 && timeAlive - Time.deltaTime < 6)
        {
            // Clearing both flags lets fadeOut run its body again even if a fade already started,
            // so it re-stops effects and schedules another destroy, playing the fizzle sound.
            hitMob = false; //failsafe if it ends up not despawning
            fadingOut = false;
            fadeOut();
        }
    }

    public void enableTriggerDamage()
    {
        triggerDamage = true;
    }

    public void delayedRelease(float sec)
    {
        Invoke("release", sec);
    }

    private void release()
    {
        armed = true;
        // Moves the ball up one level so it no longer follows its holder. This needs a non-null
        // parent, and target must be set before release.
        transform.parent = transform.parent.parent;
        rigidbody.isKinematic = false;
        // An instant 6-unit velocity toward the target's pivot, ignoring mass.
        rigidbody.AddForce((target.transform.position - this.gameObject.transform.position).normalized*6, ForceMode.VelocityChange);
        SoundPlayer.Play3DSound("NewGame/Enemy/mob_skl_mage_fire", 2, 2, this.gameObject.transform.position, "skeleton_mage_spells");
    }

    private void OnCollisionEnter(Collision c)
    {
        if (armed && !fadingOut)
        {
            if (c.collider.gameObject.layer == Layers.HEAD || 
                c.collider.gameObject.layer == Layers.MOB || 
                c.collider.gameObject.layer == Layers.PLAYER)
            {
                // Assumes the struck collider has an attached rigidbody with a Mob component.
                // Skeleton-group mobs are never damaged.
                if (c.collider.attachedRigidbody.gameObject.GetComponent<Mob>().groupName != "skeleton")
                {
                    c.collider.attachedRigidbody.gameObject
                        .GetComponent<MobBehaviourController>().hit((c.collider.transform.position - this.gameObject.transform.position).normalized*0.5f,
                        this.gameObject.transform.position, this.gameObject, damage, true, "wood", false, false);
                    hitMob = true;
                    fadeOut();
                }
            }
        }
    }
    
    /// <summary>
    /// Trigger contacts can hurt once the 0.75 s delay passes, even before release; fadingOut
    /// blocks repeats.
    /// </summary>
    private void OnTriggerEnter(Collider c)
    {
        if (triggerDamage && !fadingOut)
        {
            if (c.gameObject.layer == Layers.HEAD ||
                c.gameObject.layer == Layers.MOB ||
                c.gameObject.layer == Layers.PLAYER)
            {
                if (c.attachedRigidbody.gameObject.GetComponent<Mob>().groupName != "skeleton")
                {
                    c.attachedRigidbody.gameObject
                        .GetComponent<MobBehaviourController>().hit((c.transform.position - this.gameObject.transform.position).normalized * 0.5f,
                        this.gameObject.transform.position, this.gameObject, damage, true, "wood", false, false);
                    hitMob = true;
                    fadeOut();
                }
            }
        }
    }

    private IEnumerator homingLoop()
    {
        // Unity's overloaded null check ends the loop once this component is destroyed.
        while (this != null)
        {
            // Pushes only after release makes the body non-kinematic, and only when no wall or
            // floor lies between the ball and a point 1.2 above the target.
            if (target != null && !rigidbody.isKinematic &&
                !Physics.Linecast(this.gameObject.transform.position, target.transform.position + new Vector3(0, 1.2f, 0), LayerMaskHelper.OnlyIncluding(Layers.Wall, Layers.Floor)))
            {
                // Adds 2 units of velocity every 0.5 s, so the course bends toward the target in
                // steps.
                rigidbody.AddForce((target.transform.position - this.transform.position).normalized * 2, ForceMode.VelocityChange);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void fadeOut()
    {
        if (!fadingOut)
        {
            if (hitMob)
            {
                SoundPlayer.Play3DSound("NewGame/Enemy/mob_skl_mage_impact_player", 2, 2, this.gameObject.transform.position, "skeleton_mage_spells");
            }
            else
            {
                SoundPlayer.Play3DSound("NewGame/Enemy/mob_skl_mage_fizzle", 2, 2, this.gameObject.transform.position, "skeleton_mage_spells");
            }
            Transform loop = transform.Find("spell_loop");
            if (loop != null)
            {
                Destroy(loop.gameObject);
            }
            fadingOut = true;
            // Clearing armed stops collision damage; fadingOut already stops trigger damage.
            armed = false;
            GetComponent<ParticleSystem>().Stop();
            GetComponent<LightFader>().targetIntensity = 0f;
            Invoke("destroy", 2.0f);
        }
    }

    private void destroy()
    {
        Destroy(gameObject);
    }
}
