/*
 * Base for room decorators: it holds the size, placement and zone criteria a room must meet, binds
 * itself to a WorldRoom when rendering, and offers helpers that add a spawner and fill the floor
 * with waypoints. meetsCriteria tests a candidate room. renderRoom must run before addSpawner or
 * finish, because both read the room it sets. Subclasses override renderRoom and call this version
 * first.
 */
using UnityEngine;

public class RenderRoom
{
    /// <summary>
    /// Ranges are inclusive; the maxima default to no limit and the minima to zero.
    /// </summary>
    public float minArea, maxArea = float.MaxValue;
    public float minLongestSide, maxLongestSide = float.MaxValue;
    public float minShortestSide, maxShortestSide = float.MaxValue;
    public bool entrance;
    public bool exit;
    public bool center;
    public bool centerOnly;
    public bool key;
    public bool entranceOnly;
    public bool exitOnly;
    public int minInstances;
    /// <summary>
    /// When true, only rooms in world.coreZone pass meetsCriteria.
    /// </summary>
    public bool core = true;
    public int maxInstances = int.MaxValue;
    public int maxDoorways = int.MaxValue;

    public int numInstances;
    public string zoneName = string.Empty;
    public bool lastZone;

    protected WorldModel world;
    protected GameObject parent;
    public WorldRoom room;
    protected GameState gameState;

    public RenderRoom(WorldModel world, GameObject parent)
    {
        this.world = world;
        this.parent = parent;

        // Constructing any decorator needs a GameObject named Game World that carries a GameState.
        gameState = GameObject.Find("Game World").GetComponent<GameState>();
    }

    protected Spawner addSpawner()
    {
        // The entrance room never gets a spawner, and the call returns null.
        if (room != world.entrance)
        {
            // add spawner
            GameObject spawnObj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Mobs/all_spawner");
            Spawner spawner = spawnObj.GetComponent<Spawner>();
            spawnObj.transform.Translate(room.center.x + 0.5f, 0, -(room.center.y + 0.5f));
            spawnObj.transform.parent = parent.transform;
            spawner.room = room;
            spawner.parent = parent;
            // init runs only after room and parent are set; autoSpawn is assigned afterwards.
            spawner.init();
            spawner.autoSpawn = world.level.autoSpawn;

            room.spawners.Add(spawner);

            return spawner;
        }

        return null;
    }

    public bool meetsCriteria(WorldRoom room)
    {
        // Starts true and each check can only turn it false, so a room passes only when every
        // active rule holds.
        bool result = true;

        float area = room.bounds.width * room.bounds.height;
        result = area > maxArea || area < minArea ? false : result;

        float longestSide = Mathf.Max(room.bounds.width, room.bounds.height);
        result = longestSide > maxLongestSide || longestSide < minLongestSide ? false : result;

        float shortestSide = Mathf.Min(room.bounds.width, room.bounds.height);
        result = shortestSide > maxShortestSide || shortestSide < minShortestSide ? false : result;

        result = room.doorways.Count > maxDoorways ? false : result;

        if (entranceOnly)
        {
            result = room != world.entrance ? false : result;
        }

        if (exitOnly)
        {
            result = room != world.exit ? false : result;
        }

        // With centerOnly false, rooms holding the center cell are already rejected here, whatever
        // center says.
        if (centerOnly)
        {
            result = !room.centerCell ? false : result;
        }
        else
        {
            result = room.centerCell ? false : result;
        }

        if (core)
        {
            result = room.zone != world.coreZone ? false : result;
        }

        if (!entrance)
        {
            result = room == world.entrance ? false : result;
        }

        if (!exit)
        {
            result = room == world.exit ? false : result;
        }

        if (!center)
        {
            result = room.centerCell ? false : result;
        }

        // key true demands a room with a key; false demands one without.
        if (key)
        {
            result = room.key == null ? false : result;
        }
        else
        {
            result = room.key != null ? false : result;
        }

        // An empty zoneName applies no zone-name filter.
        if (zoneName != string.Empty)
        {
            result = room.zone == null || room.zone.zoneName != zoneName ? false : result;
        }

        if (lastZone)
        {
            result = room.zone != world.lastZone ? false : result;
        }

        return result;
    }

    public virtual void renderRoom(WorldRoom aRoom)
    {
        // Subclasses read room after this call, and the WorldRoom keeps a link back to its
        // decorator.
        room = aRoom;
        aRoom.renderRoom = this;
    }

    public void finish()
    {
        // add floor waypoints
        for (int x = (int)room.bounds.x + 1; x < room.bounds.x + room.bounds.width; x++)
        {
            for (int y = (int)room.bounds.y + 1; y < room.bounds.y + room.bounds.height; y++)
            {
                // Example: bounds x 4 and width 5 give columns 5 to 8. Each point maps to (x, 0,
                // -y), and only points that tooClose accepts get a waypoint in GameState's list.
                Vector3 pos = new Vector3(x, 0, -y);

                if (!room.tooClose(pos))
                {
                    GameObject obj = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/Etc/waypoint");
                    obj.transform.Translate(pos);
                    obj.transform.parent = parent.transform;

                    gameState.allWaypoints.Add(obj);
                }
            }
        }
    }
}
