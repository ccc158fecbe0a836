/*
 * Drives a mob's turning and horizontal physics from input values that other components write into
 * its public fields. Update rotates the transform, either by moving toward targetRotation or by
 * applying joystick and mouse yaw. FixedUpdate turns verticalSpeed and horizontalSpeed into
 * acceleration on the rigidbody, caps and damps the horizontal speed, fires any pending jump from
 * MobJumpController, and adds optional extra gravity. knockback replaces walking with a set
 * velocity until an Invoke clears the flag. Both updates do nothing while manual is set, and
 * FixedUpdate zeroes the velocity of an inactive or frozen mob.
 */
using UnityEngine;

public class MobMovementController : MonoBehaviour {

    const float SPRINT_MULTIPLIER = 1.5f;
    const float SNEAK_MULTIPLIER = 0.5f;
    const float WALK_MULTIPLIER = 1.0f;
    const float MAX_WALK_SPEED = 2f;
    const float MAX_KNOCKBACK_SPEED = 6f;
    const float KNOCKBACK_MULTIPLIER = 1.5f;
    const float BURNING_MULTIPLIER = 0.5f;

    public float verticalSpeed, horizontalSpeed, mouseRotation, joystickRotation;
    public Quaternion targetRotation;
    public bool useTargetRotation, isSwitchVelocity, isSneaking, isSprinting, isBlocking, manual;
    public float maxSpeedMultiplier = 1.0f;
    public float walkForce = 30;
    public float blockMultiplier = 0.4f;
    public float backwardsMultiplier = 0.5f;
    public float slerpDelta = 5;
    public bool damping = true;
    public float overrideGravity = 0;

    MobJumpController jumping;
    Mob mob;
    bool isKnockback;
    Vector3 knockbackDirection;

    /// <summary>
    /// Knockback lasts direction.magnitude × 0.033 seconds, so a direction of length 6 gives about
    /// 0.2 s. Every call schedules its own Invoke, so the cooldown from an earlier call can end a
    /// later knockback early.
    /// </summary>
    public void knockback(Vector3 direction) {
        isKnockback = true;
        knockbackDirection = direction;
        Invoke("knockbackCooldown", direction.magnitude*0.033f);
    }
    /// <summary>
    /// Update and FixedUpdate use mob and jumping without null checks, so both components must be
    /// on the same GameObject.
    /// </summary>
    void Start () {
        mob = gameObject.GetComponent<Mob>();
        jumping = gameObject.GetComponent<MobJumpController>();
	}
	void Update () {
        if (mob.activated && !mob.frozen && !manual) {
            if (useTargetRotation) {
                if (damping) {
                    // The blend fraction is Time.deltaTime × slerpDelta. At 60 fps with the
                    // default 5, each frame covers about 8% of the remaining angle.
                    gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, targetRotation, Time.deltaTime * slerpDelta);
                } else {
                    gameObject.transform.rotation = targetRotation;
                }
            } else { 
                // NaN or infinite input is skipped so it never reaches the transform. Joystick yaw
                // is scaled by deltaTime × 60, so the value means degrees per frame at 60 fps.
                // Mouse yaw is applied unscaled once per frame.
                if (!float.IsNaN(joystickRotation) && !float.IsInfinity(joystickRotation)) {
                    gameObject.transform.Rotate(0, joystickRotation*Time.deltaTime*60, 0);
                }
                if (!float.IsNaN(mouseRotation) && !float.IsInfinity(mouseRotation)) {
                    gameObject.transform.Rotate(0, mouseRotation, 0);
                }
            }
        }
    }
	void FixedUpdate () {
        if (mob.activated && !mob.frozen) {

            if (!mob.rigidbody.isKinematic && !manual) {

                // The vertical velocity is saved here so the later rescaling and damping change
                // only x and z.
                var prevY = rigidbody.velocity.y;

                // For example, sprinting without sneaking or blocking gives 2 × 1 × 1.5 × 1 × 1 =
                // 3 at the default maxSpeedMultiplier. The force below uses the same factors but
                // leaves out maxSpeedMultiplier.
                var maxSpeed = MAX_WALK_SPEED * (isSneaking ? SNEAK_MULTIPLIER : WALK_MULTIPLIER) * (isSprinting ? SPRINT_MULTIPLIER : WALK_MULTIPLIER) * (isBlocking ? blockMultiplier : 1)*(maxSpeedMultiplier);
                var walkForceUsed = walkForce * (isSneaking ? SNEAK_MULTIPLIER : WALK_MULTIPLIER) * (isSprinting ? SPRINT_MULTIPLIER : WALK_MULTIPLIER) * (isBlocking ? blockMultiplier : 1);

                if (!isKnockback) {

                    if (isSwitchVelocity) {
                        // This one-shot flag cuts the current velocity to 66% once and then clears
                        // itself. The vertical part is restored to prevY.
                        isSwitchVelocity = false;

                        var proposedVelocity = rigidbody.velocity * 0.66f;
                        rigidbody.velocity = new Vector3(proposedVelocity.x, prevY, proposedVelocity.z);
                    }

                    // Moving backwards halves both the cap and the force by default. Burning
                    // halves them again, so backing away while burning leaves a quarter.
                    if (verticalSpeed < 0) {
                        maxSpeed *= backwardsMultiplier;
                        walkForceUsed *= backwardsMultiplier;
                    }

                    if (mob.isBurning) {
                        maxSpeed *= BURNING_MULTIPLIER;
                        walkForceUsed *= BURNING_MULTIPLIER;
                    }

                    Vector3 proposedForce = gameObject.transform.forward * verticalSpeed * walkForceUsed + gameObject.transform.right * horizontalSpeed * walkForceUsed;
                    // The y part is zeroed and ForceMode.Acceleration ignores mass, so walking
                    // never pushes vertically and every mob accelerates alike.
                    rigidbody.AddForce(proposedForce.x, 0, proposedForce.z, ForceMode.Acceleration);

                }
                else {
                    // While knockback is active, the velocity is overwritten every physics step
                    // with knockbackDirection × 1.5, and the cap is raised to 6.
                    maxSpeed = MAX_KNOCKBACK_SPEED;
                    walkForceUsed = KNOCKBACK_MULTIPLIER;

                    rigidbody.velocity = knockbackDirection * walkForceUsed;
                }

                // Only the horizontal part of the velocity is measured and rescaled to the cap.
                Vector3 horizontalVelocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
                if (horizontalVelocity.sqrMagnitude >= maxSpeed * maxSpeed) {
                    // For example, a knockback direction of length 6 yields a horizontal speed of
                    // 9, which is rescaled here to 6 in the same direction.
                    Vector3 proposedVelocity = horizontalVelocity.normalized * maxSpeed;
                    rigidbody.velocity = new Vector3(proposedVelocity.x, prevY, proposedVelocity.z);
                }

                // Damping is skipped only when one of the axes is exactly ±1. Partial analog input
                // or no input loses 20% of horizontal speed each physics step.
                if (Mathf.Abs(horizontalSpeed) != 1 && Mathf.Abs(verticalSpeed) != 1) {
                    var proposedVelocity = rigidbody.velocity*0.8f;
                    rigidbody.velocity = new Vector3(proposedVelocity.x, prevY, proposedVelocity.z);
                }

                // A non-zero jumpForce is used once as an upward velocity change and then reset,
                // so each value set by the jump controller gives one impulse.
                if (jumping.jumpForce != 0) {
                    rigidbody.AddForce(0, jumping.jumpForce, 0, ForceMode.VelocityChange);
                    jumping.jumpForce = 0;
                }

                // Extra downward acceleration applies only when the rigidbody's own gravity is
                // turned off.
                if (!rigidbody.useGravity && overrideGravity > 0) {
                    rigidbody.AddForce(Vector3.up * -overrideGravity, ForceMode.Acceleration);
                }

            }

        } else if (!rigidbody.isKinematic && !manual){
            // An inactive or frozen mob that is not kinematic is held still by zeroing its
            // velocity every physics step.
            rigidbody.velocity = new Vector3(0, 0, 0); ;
        }
	}
    /// <summary>
    /// Called by name through Invoke, so renaming this method silently stops knockback from ending.
    /// </summary>
    void knockbackCooldown() {
        isKnockback = false;
    }
}
