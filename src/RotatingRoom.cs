/*
 * Dresses a room around a central rotating spike wheel: up to two slop decals, the wheel with a
 * 2.0 reserved radius, at most one skeleton, scattered bones, one wooden chandelier and a spawner.
 * These steps run in that order inside renderRoom after the base call binds the room. minInstances
 * and maxInstances are both 2.
 */
using UnityEngine;

public class RotatingRoom : RenderRoom
{
    public RotatingRoom(WorldModel world, GameObject parent) : base(world, parent)
    {
        this.minInstances = 2;
        this.maxInstances = 2;
        // Clearing core lets rooms outside world.coreZone qualify.
        this.core = false;
    }

    public override void renderRoom(WorldRoom aRoom)
    {
        base.renderRoom(aRoom);

        // Two independent tries; each is skipped when getNextPosition returns a zero vector.
        for (int i = 0; i < 2; i++)
        {
            Vector3 position = aRoom.getNextPosition(100);
            if (position.magnitude > 0)
            {
                int die = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 8);
                GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/Desolation/Cell/slop_" + die);
                obj.transform.parent = parent.transform;
                obj.transform.position = position;
                obj.transform.Rotate(Vector3.up, ParkMiller.n() * 360);

                // Color is a struct, so the copy is edited to alpha 0.75 and assigned back.
                Color color = obj.transform.Find("slop").gameObject.renderer.material.color;
                color.a = 0.75f;
                obj.transform.Find("slop").gameObject.renderer.material.color = color;
            }
        }

        GameObject spikeWheel = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Traps/rotating_spikes");
        spikeWheel.transform.parent = parent.transform;
        // Sits at the exact middle of the bounds, without the half-cell offset used for spawners.
        spikeWheel.transform.Translate(room.bounds.x + room.bounds.width * 0.5f, 0, -(room.bounds.y + room.bounds.height * 0.5f));
        // ceil(u * 4) * 90 gives a quarter-turn of 90, 180, 270 or 360 degrees, and 0 only when
        // the draw is exactly 0.
        spikeWheel.transform.Rotate(Vector3.up, Mathf.Ceil(ParkMiller.getInstance().uniform() * 4) * 90.0f);
        room.gaps.Add(spikeWheel.transform.position, 2.0f);

        if (!_TinyKeepMain.isMobile())
        {
            // floor(n() * 2) is 0 or 1 for a draw below 1, so at most one skeleton.
            int count = Mathf.FloorToInt(ParkMiller.n() * 2);
            for (int i = 0; i < count; i++)
            {
                GameObject corpse = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/dead_skeleton");
                // Random point one cell inside each wall, one unit above the floor.
                corpse.transform.Translate(room.bounds.x + 1 + ParkMiller.getInstance().uniform() * (room.bounds.width - 2), 1, -(room.bounds.y + 1 + ParkMiller.getInstance().uniform() * (room.bounds.height - 2)));
                corpse.transform.parent = parent.transform;
                corpse.transform.Rotate(Vector3.forward, ParkMiller.getInstance().uniform() * 360);
                corpse.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);
            }
        }

        // Up to 19 bones from bone_0 to bone_15, only with the bones flag, quality level 1 or more
        // and a non-mobile build.
        if (world.environment.addBones && QualitySettings.GetQualityLevel() >= 1 && !_TinyKeepMain.isMobile())
        {
            int count = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 20);
            for (int i = 0; i < count; i++)
            {
                int index = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 16);
                GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/bone_" + index);
                obj.transform.Translate(room.bounds.x + 1 + ParkMiller.getInstance().uniform() * (room.bounds.width - 2), 1, -(room.bounds.y + 1 + ParkMiller.getInstance().uniform() * (room.bounds.height - 2)));
                obj.transform.parent = parent.transform;
                obj.transform.Rotate(Vector3.forward, ParkMiller.getInstance().uniform() * 360);
                obj.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);
            }
        }

        // add chandelier
        bool horizontal = room.bounds.width >= room.bounds.height;
        // Runs once; with i = 0, (i + 1) * width / 2 equals width * 0.5, so either branch puts the
        // chandelier at the centre of the bounds, above the wheel.
        for (int i = 0; i < 1; i++)
        {
            GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Lanterns/chandelier_wood");
            obj.transform.Translate(room.bounds.x + (horizontal ? ((i + 1) * (room.bounds.width / (1 + 1))) : (room.bounds.width * 0.5f)), 0, (room.bounds.y + (horizontal ? (room.bounds.height * 0.5f) : ((i + 1) * (room.bounds.height / (1 + 1))))) * -1);
            obj.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);
            obj.transform.parent = parent.transform;
        }

        // Returns null and adds nothing when this is the entrance room.
        addSpawner();
    }
}
