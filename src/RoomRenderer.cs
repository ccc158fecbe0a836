/*
 * Chooses a RenderRoom type for each world room and renders it. The constructor has level prepare
 * its render rooms with the parent before level.renderRoomList is read. renderRoomContents walks
 * world.rooms in order, handling one room per frame and respecting each type's instance quotas. It
 * then calls level.post() and finishes the "roomRenderer1" task.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class RoomRenderer {
	
    private WorldModel world;

    private Level level;

    public RoomRenderer (WorldModel world, GameObject parent, Level level) {

        this.world = world;
        this.level = level;

        level.prepRenderRooms(parent);

    }

    public IEnumerator renderRooms () {

        Debug.Log("Rendering rooms...");
        yield return null;

        yield return CR.getInstance().startCoroutine(renderRoomContents);

        // world is dropped after the contents pass, so renderRooms cannot be run twice on this
        // instance.
        world = null;

        Debug.Log("Rooms rendered!");
        yield return null;

    }

    private IEnumerator renderRoomContents () {

        Debug.Log("Rendering room contents...");
        yield return null;

        List<RenderRoom>  renderRoomList = level.renderRoomList;

        for (int i = 0; i < world.rooms.Count; i++) {

            WorldRoom room = world.rooms[i];

            List<RenderRoom> fitCriteria  = new List<RenderRoom>();

            foreach (RenderRoom rr in renderRoomList) {
                // Candidates are fitting types still under maxInstances. A fitting type still
                // under minInstances replaces the whole list and stops the scan, so list order
                // decides which mandatory type is placed first.
                if (rr.meetsCriteria(room) && rr.numInstances < rr.maxInstances) fitCriteria.Add(rr);

                if (rr.meetsCriteria(room) && rr.numInstances < rr.minInstances) {
                    fitCriteria.Clear();
                    fitCriteria.Add(rr);
                    break;
                }
            }

            if (fitCriteria.Count > 0) {

                // The choice is uniform among candidates: with 3 candidates and u = 0.7,
                // floor(2.1) gives index 2.
                int        chosenRoomIndex = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * fitCriteria.Count);
                RenderRoom chosen          = fitCriteria[chosenRoomIndex];
                chosen.renderRoom(room);
                chosen.finish();
                // The count is raised after rendering, so the next room already sees this type's
                // updated quota.
                chosen.numInstances++;

            }
            else {
                // When nothing fits, the room is left unrendered and its shorter and longer sides
                // are logged.
                Debug.Log("No room: " + Mathf.Min(room.bounds.width, room.bounds.height) + "," + Mathf.Max(room.bounds.width, room.bounds.height));
            }

            // Progress uses the index before increment, so the last room reports (n-1)/n until
            // finishTask runs.
            ProgressTracker.getInstance().updateTask("roomRenderer1", (float)i / (float)world.rooms.Count);
            yield return null;
        }

        level.post();

        ProgressTracker.getInstance().finishTask("roomRenderer1");
        yield return null;
    }    
}
