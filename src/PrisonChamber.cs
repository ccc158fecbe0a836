/*
 * Dresses a room as a prison: it reserves space around doorway cells, drops one slop decal, puts a
 * torch or fire pit at the centre, lines the two longer walls with makeshift cells, then scatters
 * clutter and bones and adds a spawner. renderRoom drives that order, and addCages walks one wall
 * strip at a time, splitting it at doorways into sections and centring as many cages as fit in
 * each. Each placed cage gets two waypoints that go into GameState's list and, when the cage has
 * an opener child, to its CellDoor. renderRoom and addCages share the cages list, which is reset
 * at the start of every render.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PrisonChamber : RenderRoom
{
    /// <summary>
    /// A doorway-free run shorter than this many cells gets no cage.
    /// </summary>
    const float MINIMUM_SECTION_SIZE_FOR_CAGE = 2f;
    const int NUM_CAGE_TYPES = 6;
    /// <summary>
    /// Spacing between cage centres along a wall; a section of length L holds floor(L / 2.35)
    /// cages.
    /// </summary>
    const float CAGE_SIZE = 2.35f; // first cage has a +1.175 offset
    const float STANDING_TORCH_GAP = 1.5f;
    /// <summary>
    /// Radius reserved around each cage once both walls are filled.
    /// </summary>
    const float CAGE_GAP = 3f;

    /// <summary>
    /// Reused across rooms, so renderRoom clears it before filling.
    /// </summary>
    List<GameObject> cages = new List<GameObject>();

    public PrisonChamber(WorldModel world, GameObject parent) : base(world, parent)
    {
        this.minShortestSide = 6;
        this.minInstances = 4;
        // core false lets meetsCriteria accept rooms outside world.coreZone.
        this.core = false;
    }

    public override void renderRoom(WorldRoom aRoom)
    {
        // Sets room to aRoom, so both names refer to the same room below.
        base.renderRoom(aRoom);

        foreach (WorldCell cell in aRoom.cells)
        {
            if (cell.type == WorldCell.DOORWAY ||
                cell.type == WorldCell.DOORARCH)
            {
                // Reserves a 2.5 radius around each doorway or arch cell, mapping grid (x, y) to
                // world (x, 0, -y).
                aRoom.gaps.Add(new Vector3(cell.position.x, 0, -cell.position.y), 2.5f);
            }
        }

        cages.Clear();
        // A zero vector from getNextPosition is treated as no free spot, and the slop is skipped.
        Vector3 position = room.getNextPosition(100);
        if (position.magnitude > 0)
        {
            // Scaled by 8 and floored, this picks slop_0 to slop_7 when the draw is below 1.
            int die = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 8);
            GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/slop_" + die);
            obj.transform.parent = parent.transform;
            obj.transform.position = position;
            obj.transform.Rotate(Vector3.up, ParkMiller.n() * 360);

            // Color is a struct, so it is copied out, given alpha 0.75 and written back to the
            // material.
            Color color = obj.transform.Find("slop").gameObject.renderer.material.color;
            color.a = 0.75f;
            obj.transform.Find("slop").gameObject.renderer.material.color = color;
        }

        // Rooms whose shortest side is 6 or less always get a standing torch; larger ones get
        // firepit_2 three times in four, drawn from UnityEngine.Random rather than ParkMiller.
        string lightName = Mathf.Min(aRoom.bounds.width, aRoom.bounds.height) <= 6 ? "standing_torch" : UnityEngine.Random.Range(0,1f) < 0.75f ? "firepit_2" : "standing_torch";
        GameObject lantern = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Lanterns/" + lightName);
        // The +0.5 puts the light in the middle of the centre cell, with grid y negated onto world
        // z.
        lantern.transform.Translate(room.center.x + 0.5f, 0, -(room.center.y + 0.5f));
        lantern.transform.parent = parent.transform;
        lantern.transform.Rotate(Vector3.up, ParkMiller.getInstance().uniform() * 360);
        room.gaps.Add(lantern.transform.position, STANDING_TORCH_GAP);

        // render cages
        if (room.bounds.width <= room.bounds.height)
        {
            // Tall or square rooms get cages on the left column facing 90 degrees and the right
            // column facing 270; the right wall passes offsetX 1 so its cages sit at the outer
            // edge of that column.
            addCages(90, (int)room.bounds.x, (int)room.bounds.x, (int)room.bounds.y, (int)(room.bounds.y + room.bounds.height));
            addCages(270, (int)(room.bounds.x + room.bounds.width - 1), (int)(room.bounds.x + room.bounds.width - 1), (int)room.bounds.y, (int)(room.bounds.y + room.bounds.height), 1);
        }
        else
        {
            // Wider rooms use the top row at 180 degrees and the bottom row at 0, with offsetY 1
            // on the bottom row.
            addCages(180, (int)room.bounds.x, (int)(room.bounds.x + room.bounds.width), (int)room.bounds.y, (int)room.bounds.y);
            addCages(0, (int)room.bounds.x, (int)(room.bounds.x + room.bounds.width), (int)(room.bounds.y + room.bounds.height - 1), (int)(room.bounds.y + room.bounds.height - 1), 0, 1);
        }

        foreach (GameObject cage in cages)
        {
            // These radii are added only after both walls are done, so they are not in room.gaps
            // while addCages runs its tooClose checks.
            room.gaps.Add(cage.transform.position, CAGE_GAP);
        }

        // add slop
        if (!_TinyKeepMain.isMobile())
        {
            // Between 0 and 19 hey_ pieces, each skipped when no free position comes back.
            int count = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 20);
            for (int i = 0; i < count; i++)
            {
                position = room.getNextPosition(100);
                if (position.magnitude > 0)
                {
                    int die = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * 9);
                    GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/hey_" + die);
                    obj.transform.parent = parent.transform;
                    obj.transform.position = position;
                    obj.transform.Rotate(Vector3.up, ParkMiller.n() * 360);
                }
            }
        }

        // Bones need the environment flag, quality level 1 or more and a non-mobile build; each
        // lands at a random point one cell inside every wall, one unit up, tipped about its
        // forward axis and then spun about up.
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

        // The entrance room gets no spawner; addSpawner returns null there.
        addSpawner();
    }

    /// <summary>
    /// Walks one wall strip, a single column when startX equals endX or a single row when startY
    /// equals endY, and cuts it into sections at doorway or arch cells and at the last cell.
    /// sectionWidth and sectionHeight hold the run length up to the previous cell, so along a strip
    /// only one of them is ever positive. offsetX and offsetY shift every cage in the strip.
    /// </summary>
    private void addCages(float angle, int startX, int endX, int startY, int endY, float offsetX = 0, float offsetY = 0)
    {
        float lastX = startX;
        float lastY = startY;
        float sectionWidth = 0, sectionHeight = 0;

        for (int xi = startX; xi <= endX; xi++)
        {
            for (int yi = startY; yi <= endY; yi++)
            {
                WorldCell cell = world.grid[xi + "," + yi];
                // A section closes at a doorway, an arch or the strip's final cell; the lengths
                // checked here were set on the previous iteration.
                if (cell.type == WorldCell.DOORWAY || cell.type == WorldCell.DOORARCH || (xi == endX && yi == endY))
                {
                    if (sectionWidth >= MINIMUM_SECTION_SIZE_FOR_CAGE || sectionHeight >= MINIMUM_SECTION_SIZE_FOR_CAGE)
                    {
                        // Example: a column from y 10 to 20 with no doorways closes at y 20 with
                        // sectionHeight 9, so num is floor(9 / 2.35) = 3.
                        int num = Mathf.FloorToInt(Mathf.Max(sectionWidth, sectionHeight) / CAGE_SIZE);
                        int lastId = -1, id = -1;
                        for (int i = 0; i < num; i++)
                        {
                            // Redraws until the id differs from the previous cage's, so
                            // neighbouring cages in a section never share a type; lastId starts at
                            // -1 in each section.
                            while (id == lastId || id == -1)
                            {
                                id = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * NUM_CAGE_TYPES);
                            }
                            lastId = id;

                            // Maps id 0 to 5 onto makeshift_cell_1 to makeshift_cell_6.
                            int type = 1 + id;

                            // Cages are centred on the section: in the example above y = 10 + 4.5
                            // + 0.5 + i * 2.35 - 3.525 + 1.175, giving 12.65, 15.0 and 17.35
                            // before negation onto world z. The axis of length zero gets just
                            // lastX or lastY plus its offset.
                            Vector3 position = new Vector3(lastX + sectionWidth * 0.5f + (sectionWidth > 0 ? 0.5f + i * CAGE_SIZE - num * CAGE_SIZE * 0.5f + 1.175f : 0) + offsetX, 0,
                                -(lastY + sectionHeight * 0.5f + (sectionHeight > 0 ? 0.5f + i * CAGE_SIZE - num * CAGE_SIZE * 0.5f + 1.175f : 0) + offsetY));

                            // A slot that tooClose rejects, such as one near a doorway or the
                            // light, stays empty.
                            if (!room.tooClose(position))
                            {
                                GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Environments/" + world.environment.name + "/Cell/makeshift_cell_" + type);
                                obj.transform.parent = parent.transform;
                                obj.transform.position = position;
                                obj.transform.Rotate(Vector3.up, angle);

                                cages.Add(obj);

                                // Two waypoints sit 1.2 up, offset by the cage's forward vector
                                // scaled 1.4 and 2.6, and both are added to GameState's global
                                // list.
                                GameObject waypoint = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Etc/waypoint");
                                waypoint.name = "testwaypoint";
                                waypoint.transform.parent = parent.transform;
                                waypoint.transform.position = obj.transform.position + (Vector3.up * 1.2f);
                                waypoint.transform.Translate(obj.transform.forward * 1.4f);
                                GameObject waypoint2 = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Etc/waypoint");
                                
                                waypoint2.name = "testwaypoint";
                                waypoint2.transform.parent = parent.transform;
                                waypoint2.transform.position = obj.transform.position + (Vector3.up * 1.2f);
                                waypoint2.transform.Translate(obj.transform.forward * 2.6f);

                                gameState.allWaypoints.Add(waypoint);
                                gameState.allWaypoints.Add(waypoint2);

                                // assign to child door
                                GameObject prefab = obj.transform.Find(obj.name).gameObject;

                                Transform child = prefab.transform.Find("opener");
                                if (child != null)
                                {
                                    child.gameObject.GetComponent<CellDoor>().waypointPair = new Waypoint[2] { waypoint.GetComponent<Waypoint>(), waypoint2.GetComponent<Waypoint>() };
                                }
                            }
                        }
                    }

                    // The next section starts after the closing cell on whichever axis has length;
                    // when both are zero, lastX and lastY stay put.
                    if (sectionWidth > 0) lastX = xi + 1;
                    else if (sectionHeight > 0) lastY = yi + 1;
                }
            

                // Lengths for the next cell's check; just after a section closes, the active one
                // is -1 because lastX or lastY has moved past the current cell.
                sectionWidth = xi - lastX;
                sectionHeight = yi - lastY;
            }
        }
    }
}
