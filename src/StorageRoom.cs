/*
 * Fills a room with storage clutter: one slop decal, a statue about two times in three, and
 * barrels, boxes, coffins or vases in a number scaled by floor area, each at a free position with
 * a gap of 1. room.gaps is then cleared and a spawner is added.
 */
using UnityEngine;

public class StorageRoom : RenderRoom
{
    const float STORAGE_GAP = 1;
    /// <summary>
    /// Model counts per clutter kind, so modelIndex stays within the models of that kind.
    /// </summary>
    const int NUM_BARREL_STACKS = 2;
    const int NUM_BOXES = 5;
    const int NUM_COFFINS = 1;
    const int NUM_VASES = 4;

    public StorageRoom(WorldModel world, GameObject parent) : base(world, parent)
    {
        this.minInstances = 1;
        this.core = false;
    }

    public override void renderRoom(WorldRoom aRoom)
    {
        base.renderRoom(aRoom);

        Vector3 position = aRoom.getNextPosition(100);
        if (position.magnitude > 0)
        {
            int id = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 8);
            GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/slop_" + id);
            obj.transform.parent = parent.transform;
            obj.transform.position = position;
            obj.transform.Rotate(Vector3.up, ParkMiller.n() * 360);

            Color color = obj.transform.Find("slop").gameObject.renderer.material.color;
            color.a = 0.75f;
            obj.transform.Find("slop").gameObject.renderer.material.color = color;
        }

        // A draw at or below 0.66 adds the statue.
        if (ParkMiller.n() <= 0.66f)
        {
            GameObject statue = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Furniture/statue");
            statue.transform.parent = parent.transform;
            // The difference of two draws times 0.2 shifts the statue up to a fifth of the width
            // or height either way from the centre.
            statue.transform.Translate(room.bounds.x + room.bounds.width * 0.5f + ParkMiller.n() * room.bounds.width * 0.2f - ParkMiller.n() * room.bounds.width * 0.2f, 0, -(room.bounds.y + room.bounds.height * 0.5f + ParkMiller.n() * room.bounds.height * 0.2f - ParkMiller.n() * room.bounds.height * 0.2f));
            statue.transform.Rotate(Vector3.up, ParkMiller.n() * 360.0f);
            aRoom.gaps.Add(statue.transform.position, STORAGE_GAP);
        }

        // slop & clutter
        float area = room.bounds.width * room.bounds.height;
        // One try per six cells of area: a 6 by 8 room gets floor(48 / 6) = 8 tries, each skipped
        // when no free position comes back.
        int num = Mathf.FloorToInt(area / 6);
        for (int i = 0; i < num; i++)
        {
            int kind = Mathf.FloorToInt(ParkMiller.n() * 4);
            // numPer is how many models of the chosen kind exist; modelIndex picks one of them.
            int numPer = kind == 0 ? NUM_BARREL_STACKS : kind == 1 ? NUM_BOXES : kind == 2 ? NUM_COFFINS : NUM_VASES;
            int modelIndex = Mathf.FloorToInt(ParkMiller.n() * numPer);
            string prefab = kind == 0 ? "/Furniture/barrel_stack_0" : kind == 1 ? "/Storage/box_" : kind == 2 ? "/Storage/coffin_" : "/Storage/vases_";

            position = aRoom.getNextPosition(100);
            if (position.magnitude > 0)
            {
                GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + prefab + modelIndex);
                obj.transform.position = position;
                obj.transform.Rotate(Vector3.up, ParkMiller.n() * 360);
                obj.transform.parent = parent.transform;

                aRoom.gaps.Add(obj.transform.position, STORAGE_GAP);
            }
        }
        // Empties room.gaps after placing, so none of the radii reserved in this room remain for
        // addSpawner or later steps.
        room.gaps.Clear();

        addSpawner();
    }
}
