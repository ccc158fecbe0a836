/*
 * Dresses a single room as a shrine: one slop decal, a shrine at the centre of the bounds turned
 * by a random quarter-turn, at most one skeleton, optional bones and then a spawner. All of it
 * runs inside renderRoom after the base call sets room.
 */
using UnityEngine;

public class ShrineRoom : RenderRoom
{
    public ShrineRoom(WorldModel world, GameObject parent) : base(world, parent)
    {
        this.minInstances = 1;
        this.maxInstances = 1;
        // At most one shrine room, and it need not lie in the core zone.
        this.core = false;
    }

    public override void renderRoom(WorldRoom aRoom)
    {
        base.renderRoom(aRoom);
        
        // Skipped when no free position comes back, signalled by a zero vector.
        Vector3 position = aRoom.getNextPosition(100);
        if (position.magnitude > 0)
        {
            int die = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 8);
            GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/slop_" + die);
            obj.transform.parent = parent.transform;
            obj.transform.position = position;
            obj.transform.Rotate(Vector3.up, ParkMiller.n() * 360);

            // Color is a struct, so it is edited on a copy and assigned back to set 75 percent
            // alpha.
            Color color = obj.transform.Find("slop").gameObject.renderer.material.color;
            color.a = 0.75f;
            obj.transform.Find("slop").gameObject.renderer.material.color = color;
        }

        GameObject shrine = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Furniture/shrine");
        shrine.transform.parent = parent.transform;
        shrine.transform.Translate(room.bounds.x + room.bounds.width * 0.5f, 0, -(room.bounds.y + room.bounds.height * 0.5f));
        // Example: a draw of 0.6 gives ceil(2.4) = 3, so 270 degrees.
        shrine.transform.Rotate(Vector3.up, Mathf.Ceil(ParkMiller.getInstance().uniform() * 4) * 90.0f);
        // Reserves a radius of 1.0 around the shrine.
        room.gaps.Add(shrine.transform.position, 1.0f);

        if (!_TinyKeepMain.isMobile())
        {
            // 0 or 1 skeletons for a draw below 1, placed one cell inside the walls.
            int count = Mathf.FloorToInt(ParkMiller.n() * 2);
            for (int i = 0; i < count; i++)
            {
                GameObject corpse = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/dead_skeleton");
                corpse.transform.Translate(room.bounds.x + 1 + ParkMiller.getInstance().uniform() * (room.bounds.width - 2), 1, -(room.bounds.y + 1 + ParkMiller.getInstance().uniform() * (room.bounds.height - 2)));
                corpse.transform.parent = parent.transform;
                corpse.transform.Rotate(Vector3.forward, ParkMiller.getInstance().uniform() * 360);
                corpse.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);
            }
        }

        // Needs the bones flag, quality level 1 or higher and a non-mobile build; places up to 19
        // pieces from bone_0 to bone_15.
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

        // Returns null without a spawner when this is the entrance room.
        addSpawner();
    }
}
