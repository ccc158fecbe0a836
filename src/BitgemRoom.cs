/*
 * Renders a room holding one collectible gem identified by bitgemIndex. It may add a translucent
 * slop decal at the room's next position. The gem goes at the room centre unless a stored
 * preference shows this gem as already recorded for this uuid. Non-mobile builds add skeletons,
 * and bones when allowed, and addSpawner runs last. As with the beacon room, at most one instance
 * is allowed.
 */
using UnityEngine;

public class BitgemRoom : RenderRoom {

    /// <summary>
    /// The index forms the preference key "Gem" + index and is copied onto the spawned Bitgem
    /// component.
    /// </summary>
    private int bitgemIndex;

    public BitgemRoom (WorldModel world, GameObject parent, int bitgemIndex) : base(world, parent) {

        minInstances = 1;
        maxInstances = 1;
        // Unlike the beacon room, centerOnly and center are left untouched here.
        core = false;

        this.bitgemIndex = bitgemIndex;
    }    

    public override void renderRoom (WorldRoom aRoom) {

        base.renderRoom(aRoom);

        Vector3 spot = aRoom.getNextPosition();
        // A zero-length position means no slop is placed.
        if (spot.magnitude > 0f) {
            int          slopType = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 8);
            GameObject   slop     = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/slop_" + slopType);
            slop.transform.parent = parent.transform;
            slop.transform.position = spot;
            slop.transform.Rotate(Vector3.up, ParkMiller.n() * 360f);

            Color slopColor = slop.transform.Find("slop").gameObject.renderer.material.color;
            slopColor.a = 0.75f;
            slop.transform.Find("slop").gameObject.renderer.material.color = slopColor;

        }

        // The stored string must equal the MD5.sum of the index, _TinyKeepMain.uuid and a fixed
        // suffix, concatenated in that order. For index 3, the key read is "Gem3". A missing key
        // reads as "false", so the gem is placed.
        if (PlayerPrefs.GetString("Gem" + bitgemIndex, "false") != MD5.sum(bitgemIndex + _TinyKeepMain.uuid + "BITGEM_SECRET_PLACEHOLDER")) {
            
            GameObject   gem = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Etc/white_gem");
            gem.transform.parent = parent.transform;
            gem.transform.Translate(room.bounds.x + (room.bounds.width * 0.5f), 0f, -(room.bounds.y + (room.bounds.height * 0.5f)));
            // Ceil(u × 4) gives 1–4 for u in (0,1), so the gem faces one of four quarter-turns
            // (90°–360°).
            gem.transform.Rotate(Vector3.up, Mathf.Ceil(ParkMiller.getInstance().uniform() * 4) * 90f);
            // The gem's position is stored in room.gaps with 0.75f.
            room.gaps.Add(gem.transform.position, 0.75f);
            // The component receives the same index used in the preference check above.
            gem.GetComponent<Bitgem>().bitgemIndex = bitgemIndex;
        }

        if (!_TinyKeepMain.isMobile()) {

            // Zero or one skeleton, on non-mobile builds only.
            int numSkeletons = Mathf.FloorToInt(ParkMiller.n() * 2);
            for (int i = 0; i < numSkeletons; i++) {
                GameObject skeleton = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/dead_skeleton");
                // Positions stay one unit inside the room edges: x ranges from bounds.x+1 up to
                // bounds.x+width-1, and y is negated into z.
                skeleton.transform.Translate(room.bounds.x + 1f + (ParkMiller.getInstance().uniform() * (room.bounds.width - 2)), 1f, -(room.bounds.y + 1f + (ParkMiller.getInstance().uniform() * (room.bounds.height - 2))));
                skeleton.transform.parent = parent.transform;
                skeleton.transform.Rotate(Vector3.forward, ParkMiller.getInstance().uniform() * 360f);
                skeleton.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360f);
            }

        }

        if (world.environment.addBones && QualitySettings.GetQualityLevel() >= 1 && !_TinyKeepMain.isMobile()) {
            // Zero to 19 bones, each picking a prefab suffix from 0 to 15.
            int numBones = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 20);
            for (int i = 0; i < numBones; i++) {
                
                int           suffix = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 16);
                GameObject    bone   = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/bone_" + suffix);
                bone.transform.Translate(room.bounds.x + 1f + (ParkMiller.getInstance().uniform() * (room.bounds.width - 2)), 1f, -(room.bounds.y + 1f + (ParkMiller.getInstance().uniform() * (room.bounds.height - 2))));
                bone.transform.parent = parent.transform;
                bone.transform.Rotate(Vector3.forward, ParkMiller.getInstance().uniform() * 360f);
                bone.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360f);

            }
        }

        // addSpawner runs after the gem's gap, if any, has been recorded.
        addSpawner();
    }
}
