/*
 * Places one stone skull at the centre of a room in the last zone, plus one slop decal, and
 * reserves a 1.5 radius around the skull. No clutter, bones or spawner are added.
 */
using UnityEngine;

public class SkullRoom : RenderRoom
{
    public SkullRoom(WorldModel world, GameObject parent) : base(world, parent)
    {
        this.minInstances = 1;
        this.maxInstances = 1;
        // meetsCriteria then accepts only rooms in world.lastZone.
        this.lastZone = true;
        this.core = false;
    }

    public override void renderRoom(WorldRoom aRoom)
    {
        base.renderRoom(aRoom);

        Vector3 position = aRoom.getNextPosition(100);
        if (position.magnitude > 0)
        {
            // Picks slop_0 to slop_7; a zero position means no free spot, and the slop is skipped.
            int id = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 8);
            GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/slop_" + id);
            obj.transform.parent = parent.transform;
            obj.transform.position = position;
            obj.transform.Rotate(Vector3.up, ParkMiller.n() * 360);

            Color color = obj.transform.Find("slop").gameObject.renderer.material.color;
            color.a = 0.75f;
            obj.transform.Find("slop").gameObject.renderer.material.color = color;
        }

        GameObject skull = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Furniture/stone_skull");
        skull.transform.parent = parent.transform;
        skull.transform.Translate(room.bounds.x + room.bounds.width * 0.5f, 0, -(room.bounds.y + room.bounds.height * 0.5f));
        skull.transform.Rotate(Vector3.up, Mathf.Ceil(ParkMiller.getInstance().uniform() * 4) * 90.0f);
        room.gaps.Add(skull.transform.position, 1.5f);
    }
}
