/*
 * Randomises a mob's look at start and re-applies body-part scales and offsets every frame. Start
 * removes each armour piece with a 75% chance, costing one hp each, and scales the whole mob
 * randomly. LateUpdate re-applies the head, upper-body and hair scales and adds fixed head and
 * neck rotations while the mob is alive and animated. It can also pin root1 back to its starting
 * position. When the object named "avatar" has dkMode set, each mob's head grows toward 0.5 above
 * its scale at that moment.
 */
using UnityEngine;

public class MobVariantController : MonoBehaviour
{

    public GameObject[] armor;
    public float headScale = 1.0f, upperBodyScale = 1.0f;
    public float mobScaleLower = 1.0f, mobScaleUpper = 1.2f;
    public float headRotationX, headRotationY, headRotationZ;
    public GameObject root1, root2;
    public GameObject hair1, hair2;
    public float hair1Scale = 1, hair2Scale = 1;
    public bool allowScaling = true;
    public GameObject neck;
    public float neckRotationX;
    public bool revertRoot;
    public bool dkMode;

    float dkSize;
    Mob mob;
    MobRagdollController ragdoll;
    MobAnimationController mobAnimation;
    Vector3 root1Position;
    MobVariantController avatarVariant;

    // Use this for initialization
    void Start()
    {
        mob = GetComponent<Mob>();
        ragdoll = GetComponent<MobRagdollController>();
        mobAnimation = GetComponent<MobAnimationController>();

        foreach (var armorPiece in armor) {
            // Each piece is removed independently. With four pieces, an average of three are
            // removed and three hp lost.
            if (Random.Range(0f, 1f) <= 0.75f) {
                armorPiece.SetActive(false);
                mob.hp -= 1;
            }
        }

        if (allowScaling) {
            // The random factor, 1.0 to 1.2 by default, multiplies the existing scale rather than
            // replacing it.
            gameObject.transform.localScale = gameObject.transform.localScale * Random.Range(mobScaleLower, mobScaleUpper);
        }


        if (root1 != null) {
            root1Position = root1.transform.localPosition;
        }

        // Found by name once, so a GameObject named "avatar" with this component must exist when
        // Start runs.
        avatarVariant = GameObject.Find("avatar").GetComponent<MobVariantController>();
    }
    float dkScaling = 1;

    void LateUpdate()
    {
        if (avatarVariant.dkMode) {
            // Zero means the target is not yet set. It is captured once as headScale + 0.5, so a
            // head at 1.0 eases toward 1.5, covering about 8% of the gap per frame at 60 fps.
            if (dkSize == 0) {
                dkSize = headScale + 0.5f;
            }
            headScale = Mathf.Lerp(headScale, dkSize, Time.deltaTime * 5);
        }

        if (ragdoll != null && allowScaling)
        {
            ragdoll.head.transform.localScale = new Vector3(headScale, headScale, headScale);
        }
        if (mobAnimation != null && allowScaling)
        {
            mobAnimation.upperBody.transform.localScale = new Vector3(upperBodyScale, upperBodyScale, upperBodyScale);
            mobAnimation.upperBody.transform.parent.localScale = new Vector3(upperBodyScale, upperBodyScale, upperBodyScale);
        }
        if (hair1 != null && hair2 != null && allowScaling)
        {
            hair1.transform.localScale = new Vector3(hair1Scale, hair1Scale, hair1Scale);
            hair2.transform.localScale = new Vector3(hair2Scale, hair2Scale, hair2Scale);
        }

        // These offsets are applied after the animation has posed the bones. They are skipped at
        // zero hp or when animation is off, as happens after ragdollify.
        if (mob.activated && mob.hp > 0 && animation.enabled)
        {
            if (ragdoll != null)
            {
                ragdoll.head.transform.Rotate(Vector3.left, headRotationX);
                ragdoll.head.transform.Rotate(Vector3.up, headRotationY);
                ragdoll.head.transform.Rotate(Vector3.forward, headRotationZ);
            }

            if (neck != null)
            {
                neck.transform.Rotate(Vector3.left, neckRotationX);
            }
        }
        if (mob.hp > 0 && mob.activated && revertRoot && root1 != null) {
            // Restores root1 to the local position saved in Start, undoing any movement of that
            // bone during the frame.
            root1.transform.localPosition = root1Position;
        }
    }
}
