/*
 * Dresses one room as a throne room: a slop decal, a throne at the centre of the bounds with a 2.0
 * reserved radius, at most one skeleton, optional bones and a spawner, in that order within
 * renderRoom.
 */
using UnityEngine;

public class ThroneRoom : RenderRoom
{
    public ThroneRoom(WorldModel world, GameObject parent) : base(world, parent)
    {
        this.minInstances = 1;
        this.maxInstances = 1;
        this.core = false;
        // The shortest side must be at least 5 cells for meetsCriteria to accept the room.
        this.minShortestSide = 5;
    }

    public override void renderRoom(WorldRoom aRoom)
    {
        base.renderRoom(aRoom);

        // A zero vector means no free spot, and the slop is then skipped.
        Vector3 position = aRoom.getNextPosition(100);
        if (position.magnitude > 0)
        {
            int die = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 8);
            GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/slop_" + die);
            obj.transform.parent = parent.transform;
            obj.transform.position = position;
            obj.transform.Rotate(Vector3.up, ParkMiller.n() * 360);

            // Edits a copy of the struct colour and writes it back to make the slop 75 percent
            // opaque.
            Color color = obj.transform.Find("slop").gameObject.renderer.material.color;
            color.a = 0.75f;
            obj.transform.Find("slop").gameObject.renderer.material.color = color;
        }

        GameObject throne = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Furniture/throne");
        throne.transform.parent = parent.transform;
        throne.transform.Translate(room.bounds.x + room.bounds.width * 0.5f, 0, -(room.bounds.y + room.bounds.height * 0.5f));
        // Quarter-turn rotation: the ceiling of the scaled draw gives 1 to 4, times 90 degrees.
        throne.transform.Rotate(Vector3.up, Mathf.Ceil(ParkMiller.getInstance().uniform() * 4) * 90.0f);
        room.gaps.Add(throne.transform.position, 2.0f);

        if (!_TinyKeepMain.isMobile())
        {
            // 0 or 1 skeletons for a draw below 1.
            int count = Mathf.FloorToInt(ParkMiller.n() * 2);
            for (int i = 0; i < count; i++)
            {
                GameObject corpse = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/dead_skeleton");
                // Each corpse lands at random within the bounds inset one cell, one unit up, then
                // tipped and spun.
                corpse.transform.Translate(room.bounds.x + 1 + ParkMiller.getInstance().uniform() * (room.bounds.width - 2), 1, -(room.bounds.y + 1 + ParkMiller.getInstance().uniform() * (room.bounds.height - 2)));
                corpse.transform.parent = parent.transform;
                corpse.transform.Rotate(Vector3.forward, ParkMiller.getInstance().uniform() * 360);
                corpse.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);
            }
        }

        // Up to 19 bones, only with the bones flag, quality level 1 or more and a non-mobile
        // build.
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

        // Null for the entrance room, where no spawner is placed.
        addSpawner();
    }
}
