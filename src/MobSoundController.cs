/*
 * Plays footstep sounds for a moving mob. FixedUpdate works out the step interval from the sneak
 * and sprint flags on MobMovementController, and decides from jump state and movement input
 * whether steps should sound. A looping coroutine started through CR reads both values and plays
 * steps either on a timer or in time with a named animation clip. playFootstepSound blocks
 * near-duplicate steps with a cooldown flag that a delayed coroutine releases. It picks the walk
 * or run sound set and can start a small shake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MobSoundController : MonoBehaviour {

    const float BASE_FOOTSTEP_INTERVAL = 0.33f;
    const float SNEAK_VOLUME = 0.1f;
    const float SPRINT_VOLUME = 0.45f;
    const float SPRINT_MULTIPLIER = 1.2f;
    const float SNEAK_MULTIPLIER = 0.9f;
    const float WALK_MULTIPLIER = 1.0f;
    const float MIN_SPEED_FOR_ANIMATION = 0.1f;

    public string groupName = "default";
    public float baseFootstepInterval = BASE_FOOTSTEP_INTERVAL;
    public string matchAnimationName = string.Empty;
    public string footstepSoundsPrefix;
    public string footstepRunSoundsPrefix;
    public int numFootstepSounds;
    public float maxDistance = -1;
    public bool shake;
    public float matchAnimationTimeOffset;
    public float shakeDelay;

    Mob mob;
    MobMovementController movement;
    MobJumpController jumping;
    bool playFootsteps;
    float footstepInterval;
    float lastMatchAnimationTime;
    bool cooldown;
    MobBehaviourController behaviour;

    void Start() {
        mob = gameObject.GetComponent<Mob>();
        movement = gameObject.GetComponent<MobMovementController>();
        jumping = gameObject.GetComponent<MobJumpController>();
        behaviour = GetComponent<MobBehaviourController>();

        CR.getInstance().startCoroutine(playFootstepSounds, 0, false);
    }
    void FixedUpdate() {
        if (mob.activated) {

            // The base interval is divided by the multiplier, so faster gaits step more often.
            // Sneaking gives 0.33 / 0.9 ≈ 0.367 s, sprinting gives 0.33 / 1.2 = 0.275 s, and both
            // together give about 0.306 s.
            footstepInterval = baseFootstepInterval * (movement.isSneaking ? WALK_MULTIPLIER / SNEAK_MULTIPLIER : WALK_MULTIPLIER) * (movement.isSprinting ? WALK_MULTIPLIER / SPRINT_MULTIPLIER : WALK_MULTIPLIER);

            // A jump mutes footsteps. Otherwise any input above 0.1 in magnitude on either axis
            // turns them on.
            if (jumping.didJump) {
                playFootsteps = false;
            } else if (movement.verticalSpeed > MIN_SPEED_FOR_ANIMATION) {
                playFootsteps = true;
            } else if (movement.verticalSpeed < -MIN_SPEED_FOR_ANIMATION) {
                playFootsteps = true;
            } else if (movement.horizontalSpeed > MIN_SPEED_FOR_ANIMATION) {
                playFootsteps = true;
            } else if (movement.horizontalSpeed < -MIN_SPEED_FOR_ANIMATION) {
                playFootsteps = true;
            } else {
                playFootsteps = false;
            }
        }
    }


    IEnumerator playFootstepSounds() {
        while (true) {
            if (playFootsteps && mob.activated && !mob.frozen) {
                if (matchAnimationName.Length > 0) {
                    // A step plays once the clip time passes the last step time plus one interval
                    // plus the offset. Advancing lastMatchAnimationTime by exactly one interval
                    // keeps steps evenly spaced: with 0.33 and no offset, steps fall at clip times
                    // 0.33, 0.66 and so on.
                    if (animation[matchAnimationName].time >= (lastMatchAnimationTime + footstepInterval + matchAnimationTimeOffset)) {
                        playFootstepSound();
                        lastMatchAnimationTime = lastMatchAnimationTime + footstepInterval;
                    }
                    yield return null;
                } else {
                    playFootstepSound();
                    // In timer mode a step plays immediately, then the loop waits one interval and
                    // one more frame.
                    yield return new WaitForSeconds(footstepInterval);
                }
            } else {
                // Resetting to zero while idle makes matched steps start again from the beginning
                // of the clip.
                lastMatchAnimationTime = 0;
            }
            yield return null;
        }
    }
    void playFootstepSound() {
        if (!cooldown) {
            cooldown = true;
            // The cooldown lasts 0.1 s less than the interval, so the next scheduled step is not
            // blocked but an earlier duplicate is. For example, a 0.275 s interval gives a 0.175 s
            // cooldown.
            CR.getInstance().startCoroutine(releaseCooldown, footstepInterval - 0.1f, false);

            if (!movement.isSprinting) {
                // A maxDistance of −1 means the distance is taken from MobBehaviourController
                // instead.
                SoundPlayer.Play3DSound(footstepSoundsPrefix, 1, numFootstepSounds, gameObject.transform.position, groupName, 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, maxDistance != -1 ? maxDistance : behaviour.maxDistance, 0, false, false, true, true, true, true, false);
            }
            else if (movement.isSprinting) {
                SoundPlayer.Play3DSound(footstepRunSoundsPrefix, 1, numFootstepSounds, gameObject.transform.position, groupName, 0, true, -1, -1, 0, -1, SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ, -1, maxDistance != -1 ? maxDistance : behaviour.maxDistance, 0, false, false, true, true, true, true, false);
            }

            if (shake) {
                // The shake is started through CR with shakeDelay passed as its delay.
                CR.getInstance().startCoroutine(footstepShake, shakeDelay, false);
            }
        }
    }

    IEnumerator footstepShake() {
        Shake.small();
        yield return null;
    }
    IEnumerator releaseCooldown() {
        cooldown = false;
        yield return null;
    }
}
