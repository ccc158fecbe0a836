/*
 * Turns a living mob into a physics ragdoll. ragdollify disables the mob's control and animation
 * components and freezes its root rigidbody. It then turns held items into loose physics objects
 * and copies colliders, rigidbodies and character joints onto the mob's own bones from a template
 * fetched through Prefabs by ragdollName, matching bones by name. Afterwards the template is
 * destroyed, and a random impulse may hit the first bone or the head. deRagdollify removes the
 * joints and makes the bones kinematic. FixedUpdate caches the container transform that receives
 * dropped items.
 */
using UnityEngine;

public class MobRagdollController : MonoBehaviour {

    const float KNOCKBACK_FORCE = 5f;
    const float KNOCKBACK_TORQUE = 2f;

    public string ragdollName;
    public GameObject[] ragdoll;
    public GameObject head;
    public GameObject mobCollider;
    public GameObject leftHandItem, rightHandItem;

    Transform dynamic;
    /// <summary>
    /// Template masses are scaled by this value, 0.5 normally and 0.25 when isMobile is true. A 10
    /// kg template bone becomes 5 or 2.5 kg.
    /// </summary>
    float massMultiplier = 0.5f;

    void Start() {
        if (_TinyKeepMain.isMobile()) {
            massMultiplier = 0.25f;
        }
    }

    void FixedUpdate() {
        // The name lookup repeats every physics step until the container is found. Until then
        // dynamic is null, and dropped items are parented to nothing.
        if (dynamic == null) {
            var dynamicContainer = GameObject.Find("Dynamic Dungeon Container");
            if (dynamicContainer != null) {
                dynamic = dynamicContainer.transform;
            }
        }
    }
    /// <summary>
    /// This is a linear search by exact name. The first match wins, and it returns null when no
    /// bone matches.
    /// </summary>
    GameObject getRagdollBone(string name) {
        foreach (GameObject go in ragdoll) {
            if (go.name == name) {
                return go;
            }
        }
        return null;
    }
    /// <summary>
    /// Fetches a template named after the item plus "_ragdoll" and copies its collider and
    /// rigidbody settings onto the held item itself. If the template has no rigidbody, the item is
    /// left unchanged. The template is destroyed either way.
    /// </summary>
    void ragdollifyItem(GameObject item) {
        if (item != null) {
            GameObject ragdollItem = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Items/" + item.name + "_ragdoll");
            ragdollItem.transform.parent = null;

            if (ragdollItem.rigidbody != null) {
                // An item without a rigidbody first gets a collider of the template's type, but
                // only for box and mesh colliders.
                if (item.rigidbody == null) {
                    if (ragdollItem.collider is BoxCollider) {
                        item.AddComponent<BoxCollider>();
                    } else if (ragdollItem.collider is MeshCollider) {
                        item.AddComponent<MeshCollider>();
                    }
                    item.AddComponent<Rigidbody>();
                }

                if (item.collider != null) {
                    // Clearing isTrigger lets the dropped item collide with the floor instead of
                    // passing through it.
                    item.collider.isTrigger = false;
                }
                if (item.collider is BoxCollider) {
                    (item.collider as BoxCollider).center = (ragdollItem.collider as BoxCollider).center;
                    (item.collider as BoxCollider).size = (ragdollItem.collider as BoxCollider).size;
                } else if (item.collider is MeshCollider) {
                    (item.collider as MeshCollider).sharedMesh = (ragdollItem.collider as MeshCollider).sharedMesh;
                    (item.collider as MeshCollider).convex = (ragdollItem.collider as MeshCollider).convex;
                }

                item.rigidbody.mass = ragdollItem.rigidbody.mass * massMultiplier;
                item.rigidbody.drag = ragdollItem.rigidbody.drag;
                item.rigidbody.angularDrag = ragdollItem.rigidbody.angularDrag;
                item.rigidbody.useGravity = ragdollItem.rigidbody.useGravity;
                item.rigidbody.isKinematic = false;

                // Reparenting detaches the item from the hand bone, so it falls on its own rather
                // than following the ragdoll.
                item.transform.parent = dynamic;
                ragdollItem.transform.parent = null;
            }

            Destroy(ragdollItem);
        }
    }
    /// <summary>
    /// Joints are destroyed rather than disabled. Colliders are kept and tagged SmallObstacle, so
    /// the frozen bones still act as obstacles.
    /// </summary>
    public void deRagdollify() {
        foreach (GameObject joint in ragdoll) {
            if (joint.GetComponent<CharacterJoint>() != null) {
                Destroy(joint.GetComponent<CharacterJoint>());
            }
            if (joint.rigidbody != null) {
                joint.rigidbody.isKinematic = true;
                joint.rigidbody.useGravity = false;
            }
            if (joint.collider != null) {
                joint.collider.tag = "SmallObstacle";
            }
        }
    }
    /// <summary>
    /// Control, animation and the root rigidbody are shut down before the bones get physics, so
    /// nothing moves the root against the loose bones.
    /// </summary>
    public void ragdollify(Vector3 forceDirection, Vector3 forcePosition, bool knockback = true) {

        GetComponent<MobBehaviourController>().setSpeed(0, 0);
        GetComponent<MobMovementController>().enabled = false;
        GetComponent<MobCombatController>().enabled = false;
        GetComponent<MobJumpController>().enabled = false;
        GetComponent<MobAnimationController>().enabled = false;
        animation.enabled = false;

        rigidbody.isKinematic = true;

        // The mob's main collider is removed so it no longer overlaps the bone colliders.
        Destroy(mobCollider);
        ragdollifyItem(leftHandItem);
        ragdollifyItem(rightHandItem);

        GameObject master = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Mobs/" + ragdollName);
        master.transform.parent = null;

        // The first pass gives every bone its collider and rigidbody. Joints come in a second pass
        // because each joint's connectedBody must already exist on another bone.
        foreach (GameObject go in ragdoll) {

            GameObject other = master.GetComponent<MobMasterRagdollController>().getRagdollBone(go.name);

            if (other.collider != null && go.collider == null) {
                // The collider type is copied from the template. Only box, sphere and capsule
                // colliders get their shape values copied below.
                go.AddComponent(other.collider.GetType());

                if (go.collider is BoxCollider) {
                    (go.collider as BoxCollider).center = (other.collider as BoxCollider).center;
                    (go.collider as BoxCollider).size = (other.collider as BoxCollider).size;
                } else if (go.collider is SphereCollider) {
                    (go.collider as SphereCollider).center = (other.collider as SphereCollider).center;
                    (go.collider as SphereCollider).radius = (other.collider as SphereCollider).radius;
                } else if (go.collider is CapsuleCollider) {
                    (go.collider as CapsuleCollider).center = (other.collider as CapsuleCollider).center;
                    (go.collider as CapsuleCollider).radius = (other.collider as CapsuleCollider).radius;
                    (go.collider as CapsuleCollider).height = (other.collider as CapsuleCollider).height;
                    (go.collider as CapsuleCollider).direction = (other.collider as CapsuleCollider).direction;
                }
            }

            if (go.collider != null) {
                // Bones move to the dynamic environment layer and take the template's physics
                // material.
                go.collider.gameObject.layer = Layers.DYNAMIC_ENVIRONMENT;
                go.collider.gameObject.tag = "SmallObstacle";
                go.collider.material = other.collider.material;
            }
            if (other.rigidbody != null) {
                go.AddComponent<Rigidbody>();
                go.rigidbody.mass = other.rigidbody.mass * massMultiplier;
                go.rigidbody.drag = other.rigidbody.drag;
                go.rigidbody.angularDrag = other.rigidbody.angularDrag;
                go.rigidbody.useGravity = other.rigidbody.useGravity;
            }
        }

        foreach (GameObject go in ragdoll) {

            GameObject other = master.GetComponent<MobMasterRagdollController>().getRagdollBone(go.name);

            if (other.GetComponent<CharacterJoint>() != null) {
                var characterJoint = go.AddComponent<CharacterJoint>();
                var otherCharacterJoint = other.GetComponent<CharacterJoint>();

                // The connected body is resolved by name among the mob's own bones, so the joint
                // links two of the mob's bones rather than pointing back into the template.
                characterJoint.connectedBody = getRagdollBone(otherCharacterJoint.connectedBody.name).rigidbody;
                characterJoint.anchor = otherCharacterJoint.anchor;
                characterJoint.axis = otherCharacterJoint.axis;
                characterJoint.swingAxis = otherCharacterJoint.swingAxis;

                characterJoint.lowTwistLimit = otherCharacterJoint.lowTwistLimit;
                characterJoint.highTwistLimit = otherCharacterJoint.highTwistLimit;
                characterJoint.swing1Limit = otherCharacterJoint.swing1Limit;
                characterJoint.swing2Limit = otherCharacterJoint.swing2Limit;

                characterJoint.breakForce = otherCharacterJoint.breakForce;
                characterJoint.breakTorque = otherCharacterJoint.breakTorque;
            }
        }



        master.transform.parent = null;
        // The template is only a source of settings and is destroyed once every bone has been
        // copied.
        Destroy(master);

        if (knockback) {
            // About one time in three the impulse hits ragdoll[0], otherwise the head. The
            // vertical part is a velocity change between −5 and 5. The yaw spin is 5 × a value in
            // [−2, 2] × a value in [−1, 1], so it lies between −10 and 10.
            if (Random.Range(0f, 1f) <= 0.33f) {
                ragdoll[0].rigidbody.AddForce(forceDirection * KNOCKBACK_FORCE + Vector3.up*KNOCKBACK_FORCE*Random.Range(-1f, 1f), ForceMode.VelocityChange);
                ragdoll[0].rigidbody.AddTorque(Vector3.up * KNOCKBACK_FORCE*Random.Range(-KNOCKBACK_TORQUE, KNOCKBACK_TORQUE) * Random.Range(-1f, 1f), ForceMode.VelocityChange);
            } else {
                head.rigidbody.AddForce(forceDirection * KNOCKBACK_FORCE + Vector3.up*KNOCKBACK_FORCE*Random.Range(-1f, 1f), ForceMode.VelocityChange);
                head.rigidbody.AddTorque(Vector3.up * KNOCKBACK_FORCE * Random.Range(-KNOCKBACK_TORQUE, KNOCKBACK_TORQUE) * Random.Range(-1f, 1f), ForceMode.VelocityChange);
            }
        }


    }

}
