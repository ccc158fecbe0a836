/*
 * Renders the one beacon room. After the base rendering, it may place a translucent slop decal at
 * the room's next position. It then puts a beacon at the room centre and records it in room.gaps.
 * On non-mobile builds it scatters skeletons, and bones when the environment and quality level
 * allow, before calling addSpawner. All random picks are drawn in a fixed order from ParkMiller.
 */
using UnityEngine;

public class BeaconRoom : RenderRoom {

    public BeaconRoom (WorldModel world, GameObject parent) : base(world, parent) {
        // With minInstances and maxInstances both 1, RoomRenderer can force this type onto a
        // fitting room while it is unused, and never offers it once it has been used.
        minInstances = 1;
        maxInstances = 1;
        core       = false;
        centerOnly = true;
        center     = true;
    }    

    public override void renderRoom (WorldRoom aRoom) {

        base.renderRoom(aRoom);

        Vector3 spot = aRoom.getNextPosition();
        // A zero-length spot is treated as no spot, so the slop is skipped.
        if (spot.magnitude > 0f) {
            // A uniform value in [0,1) times 8, floored, gives 0–7, which selects slop_0 to
            // slop_7.
            int          slopType = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 8);
            GameObject   slop     = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/slop_" + slopType);
            slop.transform.parent = parent.transform;
            slop.transform.position = spot;
            slop.transform.Rotate(Vector3.up, ParkMiller.n() * 360f);

            // Color is a struct, so the copy is edited and written back. Changing the copy alone
            // would leave the material at its original alpha.
            Color slopColor = slop.transform.Find("slop").gameObject.renderer.material.color;
            slopColor.a = 0.75f;
            slop.transform.Find("slop").gameObject.renderer.material.color = slopColor;

        }        

        GameObject beacon = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Furniture/beacon");
        beacon.transform.parent = parent.transform;
        // Room bounds map x to world x and y to negative z. A room at (10,4) sized 6×8 offsets the
        // beacon to x = 13, z = -8.
        beacon.transform.Translate(room.bounds.x + (room.bounds.width * 0.5f), 0f, -(room.bounds.y + (room.bounds.height * 0.5f)));
        // The beacon's position is stored in room.gaps with 2f; the gem room stores 0.75f.
        room.gaps.Add(beacon.transform.position, 2f);

        if (!_TinyKeepMain.isMobile()) {

            // Flooring n() × 2 yields 0 or 1 skeleton.
            int numSkeletons = Mathf.FloorToInt(ParkMiller.n() * 2);
            for (int i = 0; i < numSkeletons; i++) {
                GameObject skeleton = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/dead_skeleton");
                // Each coordinate is inset by 1 on every side. With width 6, x falls in
                // [bounds.x+1, bounds.x+5). The height is 1.
                skeleton.transform.Translate(room.bounds.x + 1f + (ParkMiller.getInstance().uniform() * (room.bounds.width - 2)), 1f, -(room.bounds.y + 1f + (ParkMiller.getInstance().uniform() * (room.bounds.height - 2))));
                skeleton.transform.parent = parent.transform;
                skeleton.transform.Rotate(Vector3.forward, ParkMiller.getInstance().uniform() * 360f);
                skeleton.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360f);
            }

        }

        if (world.environment.addBones && QualitySettings.GetQualityLevel() >= 1 && !_TinyKeepMain.isMobile()) {
            // Up to 19 bones, each using one of 16 prefabs (bone_0 to bone_15).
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

        // addSpawner is called only after the beacon's gap is recorded.
        addSpawner();

    }
}
