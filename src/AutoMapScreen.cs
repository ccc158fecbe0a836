/*
 * Builds an overlay map of a WorldModel and shows or hides it over a dimming blackout and a
 * parchment background. The constructor draws each room and some corridor cells as hidden clips,
 * keyed by cell or room, so mapCell can later reveal them by setting alpha to 1. show and hide
 * toggle the overlay and size the parchment to the drawn map plus margins. An ENTER_FRAME handler
 * moves the player pin from the avatar's world position and keeps the parchment centred, and a
 * stage RESIZE handler calls reposition.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using UnityEngine;

public class AutoMapScreen
{
	const float PARCHMENT_CLOSED_SIZE = 220f;
	/// <summary>
	/// Added on each side of mapContainer when sizing the open parchment; a 400x300 map gives a
	/// 520x420 parchment.
	/// </summary>
	const float PARCHMENT_INNER_MARGIN = 60f;
	
	public MovieClip asset;
	private MovieClip blackout;
	/// <summary>
	/// Read once before any scaling, because reposition divides screen size by it to get the
	/// blackout's scale factors.
	/// </summary>
	private float originalBlackoutSize;
	private MovieClip title;
	private DisplayObjectContainer autoMapParentContainer = new DisplayObjectContainer();
	/// <summary>
	/// Holds the map, avatar pin and marker layers in that stacking order; drawMap gives all three
	/// the same offset so pin coordinates line up with tiles.
	/// </summary>
	private DisplayObjectContainer autoMapContainer = new DisplayObjectContainer();
	private DisplayObjectContainer mapContainer = new DisplayObjectContainer();
	private DisplayObjectContainer avatarContainer = new DisplayObjectContainer();
	private DisplayObjectContainer markerContainer = new DisplayObjectContainer();
	private NineSliceMovieClip parchment;
	private GameObject avatar;
	private WorldModel world;
	private MovieClip playerPin;
	private bool isOpen;
	/// <summary>
	/// Only corridor cells that drawMap drew become keys here.
	/// </summary>
	private Dictionary<WorldCell, MovieClip> corridorCellsToGraphics = new Dictionary<WorldCell, MovieClip>();
	/// <summary>
	/// Keyed by room, so revealing any cell of a room reveals the whole room graphic.
	/// </summary>
	private Dictionary<WorldRoom, MovieClip> roomCellsToGraphics = new Dictionary<WorldRoom, MovieClip>();
	private int NUM_ROOM_GRAPHICS = 10;
	private int NUM_CORRIDOR_GRAPHICS = 20;
	private int NUM_ZONE_MARKERS = 1;
	
	public AutoMapScreen (MovieClip asset, WorldModel world, GameObject avatar) 
	{
		this.asset = asset;
		this.world = world;
		this.avatar = avatar;
		
		blackout = asset.getChildByName<MovieClip>("blackout"); 
		blackout.alpha = 0;
		blackout.mouseChildrenEnabled = false;
		blackout.mouseEnabled = false;
		// Together with the +20 in reposition, this makes the blackout overhang every screen edge
		// by 10 pixels.
		blackout.x = blackout.y = -10;
		originalBlackoutSize = blackout.width;
		
		title = asset.getChildByName<MovieClip>("title");
		TextField label = title.getChildByName<TextField>("titleCopy");
		label.text = world.name;
		NineSliceMovieClip frame = new NineSliceMovieClip(title.getChildByName<MovieClip>("frame"), "standardFrame");
		// Pads the frame 30 wide and 20 tall around the label; the label is then centred in it
		// with an 8 pixel upward nudge.
		frame.setSize(label.width + 30, label.height + 20);
		frame.asset.x = 0;
		frame.asset.y = 0;
		label.x = frame.asset.width * 0.5f - label.width * 0.5f;
		label.y = frame.asset.height * 0.5f - label.height * 0.5f - 8;
		title.y = 100;
		title.alpha = 0;
		
		// parchment uses a different ninslice setting than the other windows.
		parchment = new NineSliceMovieClip(asset.getChildByName<MovieClip>("parchment"), "fourCorner");
		parchment.asset.alpha = 0;
		parchment.setSize(PARCHMENT_CLOSED_SIZE, PARCHMENT_CLOSED_SIZE);
		
		asset.addChild(autoMapParentContainer);
		
		autoMapContainer.addChild(mapContainer);
		autoMapContainer.addChild(avatarContainer);
		autoMapContainer.addChild(markerContainer);
		
		playerPin = asset.getChildByName<MovieClip>("playerPin");
		// Moving the pin into avatarContainer makes it share the map offset and draw above the map
		// tiles.
		playerPin.parent.removeChild(playerPin);
		avatarContainer.addChild(playerPin);
		
		// Fills mapContainer before reposition runs, since reposition centres on its size.
		drawMap();
		
		// always overlap
		asset.removeChild(title);
		// Re-adding puts the title last in the child list, above autoMapParentContainer added
		// earlier.
		asset.addChild(title);
		
		asset.addEventListener(CEvent.ENTER_FRAME, new EventDispatcher.EventCallback(enterFrameHandler));
		MovieClipOverlayCameraBehaviour.instance.stage.addEventListener(CEvent.RESIZE, delegate(CEvent e) {
			reposition();
		});
		// false keeps the parchment at its closed size while the map starts hidden.
		reposition(false);
	}
	
	public void show()
	{
		isOpen = true;
		blackout.alpha = 0.5f;
		parchment.asset.alpha = 1;
		parchment.setSize(mapContainer.width + PARCHMENT_INNER_MARGIN * 2, mapContainer.height + PARCHMENT_INNER_MARGIN * 2);
		// Attaching the container is what makes the map tiles visible; hide removes it again.
		autoMapParentContainer.addChild(autoMapContainer);
		autoMapContainer.x = Screen.width * 0.5f - mapContainer.width * 0.5f;
		autoMapContainer.y = Screen.height * 0.5f - mapContainer.height * 0.5f;
		title.alpha = 1;
		SoundPlayer.PlayGUISound("NewGame/GUI/gui_map_open_stereo", 1, 1, "paper");
		
		// Runs the frame handler at once so the pin and the resized parchment are placed this
		// frame rather than the next.
		enterFrameHandler(null);
	}
	
	public void hide()
	{
		// The close sound plays only if the map was open, so hiding an already hidden map is
		// silent.
		if (isOpen)
		{
			SoundPlayer.PlayGUISound("NewGame/GUI/gui_map_close_stereo", 1, 1, "paper");
		}
		isOpen = false;
		blackout.alpha = 0;
		title.alpha = 0;
		autoMapParentContainer.removeChild(autoMapContainer);
		parchment.setSize(PARCHMENT_CLOSED_SIZE, PARCHMENT_CLOSED_SIZE);
		parchment.asset.alpha = 0;
	}
	
	/// <summary>
	/// Reveals the corridor tile for a visited cell if drawMap drew one, and its room's graphic if
	/// it has a room; other cells change nothing.
	/// </summary>
	public void mapCell(WorldCell cell)
	{
		if (corridorCellsToGraphics.ContainsKey(cell)) corridorCellsToGraphics[cell].alpha = 1;
		if(cell.room != null && roomCellsToGraphics.ContainsKey(cell.room)) roomCellsToGraphics[cell.room].alpha = 1;
	}
	
	public void reposition(bool resizeParchment = true) {
		// Screen size plus 20 over the original width; a 1280-wide screen with a 100-wide blackout
		// gives scale 13.
		blackout.scaleX = (Screen.width + 20) / originalBlackoutSize;
		blackout.scaleY = (Screen.height + 20) / originalBlackoutSize;
		
		title.x = Screen.width * 0.5f - title.width * 0.5f;
		
		// While closed the parchment stays at its closed size.
		if (resizeParchment && isOpen) {
			parchment.setSize(mapContainer.width + PARCHMENT_INNER_MARGIN * 2, mapContainer.height + PARCHMENT_INNER_MARGIN * 2);
		}
		autoMapContainer.x = Screen.width * 0.5f - mapContainer.width * 0.5f;
		autoMapContainer.y = Screen.height * 0.5f - mapContainer.height * 0.5f;
	}
	
	private void enterFrameHandler(CEvent e)
	{
		playerPin.x = avatar.transform.position.x * world.autoMapCellSize;
		// World x becomes map x and world z, negated, becomes map y, both scaled by
		// autoMapCellSize.
		playerPin.y = avatar.transform.position.z * -1 * world.autoMapCellSize;
		playerPin.getChildByName<MovieClip>("fov").rotation = avatar.transform.rotation.eulerAngles.y;
		
		// Recentred every frame because show, hide and reposition change the parchment's size.
		parchment.asset.x = Screen.width * 0.5f - parchment.asset.width * 0.5f;
		parchment.asset.y = Screen.height * 0.5f - parchment.asset.height * 0.5f;
	}
	
	private void drawMap()
	{
		// get map's bounding box and draw graphics
		float minX = float.MaxValue; 
		float minY = float.MaxValue; 
		float maxX = 0;
		float maxY = 0;
		foreach (WorldCell cell in world.grid.Values)
		{
			// Only floor cells outside any room are corridor candidates.
			if (cell.type != WorldCell.FLOOR || cell.room != null) continue;
			
			bool neighborEmpty = false;
			// The four orthogonal neighbours are looked up by "x,y" key; a cell at 5,3 checks 4,3,
			// 6,3, 5,2 and 5,4.
			neighborEmpty = world.grid[(cell.position.x - 1) + "," + (cell.position.y)].type == WorldCell.EMPTY || neighborEmpty;
			neighborEmpty = world.grid[(cell.position.x + 1) + "," + (cell.position.y)].type == WorldCell.EMPTY || neighborEmpty;
			neighborEmpty = world.grid[(cell.position.x) + "," + (cell.position.y - 1)].type == WorldCell.EMPTY || neighborEmpty;
			neighborEmpty = world.grid[(cell.position.x) + "," + (cell.position.y + 1)].type == WorldCell.EMPTY || neighborEmpty;
			
			// A corridor cell with floor on all four sides gets no tile and no dictionary entry.
			if (!neighborEmpty) continue;
			
			MovieClip clip = getCorridorGraphic(cell);
			minX = Mathf.Min(minX, clip.x);
			minY = Mathf.Min(minY, clip.y);
			maxX = Mathf.Max(maxX, clip.x + clip.width);
			maxY = Mathf.Max(maxY, clip.y + clip.height);
			mapContainer.addChild(clip);
			clip.alpha = 0;
			corridorCellsToGraphics.Add(cell, clip);
		}
		foreach (WorldRoom room in world.rooms)
		{
			NineSliceMovieClip roomClip = getRoomGraphic(room);
			minX = Mathf.Min(minX, roomClip.asset.x);
			minY = Mathf.Min(minY, roomClip.asset.y);
			maxX = Mathf.Max(maxX, roomClip.asset.x + roomClip.asset.width);
			maxY = Mathf.Max(maxY, roomClip.asset.y + roomClip.asset.height);
			mapContainer.addChild(roomClip.asset);
			roomClip.asset.alpha = 0;
			roomCellsToGraphics.Add(room, roomClip.asset);
		}
		
		// Shifting by the negated minimum moves the top-left drawn corner to the origin; a minimum
		// of 40,80 gives an offset of -40,-80.
		mapContainer.x = minX * -1;
		mapContainer.y = minY * -1;
		avatarContainer.x = mapContainer.x;
		avatarContainer.y = mapContainer.y;
		markerContainer.x = mapContainer.x;
		markerContainer.y = mapContainer.y;
	}
	
	private NineSliceMovieClip getRoomGraphic(WorldRoom room)
	{
		// Picks a random room art variant; the same index names both the clip and its nine-slice
		// setting.
		int clipIndex = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * NUM_ROOM_GRAPHICS);
		NineSliceMovieClip roomClip = new NineSliceMovieClip(new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "AutoMapRoom" + clipIndex + "Asset"), "autoMapRoom" + clipIndex + "Part");
		roomClip.asset.x = room.bounds.x * world.autoMapCellSize;
		roomClip.asset.y = room.bounds.y * world.autoMapCellSize;
		roomClip.setSize(room.bounds.width * world.autoMapCellSize, room.bounds.height * world.autoMapCellSize);
		
		if (room == world.exit)
		{
			MovieClip stairsMarker = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "StairsMarkerAsset");
			stairsMarker.x = room.center.x * world.autoMapCellSize;
			stairsMarker.y = room.center.y * world.autoMapCellSize;
			if (room == world.entrance) stairsMarker.scaleY *= -1;
		}
		
		if (room.zone != null && room.zone != world.coreZone)
		{
			// Capitalises the first letter to build the clip name, so "forest" gives
			// "AutoMapForestZone0Asset"; an empty zoneName makes Substring throw.
			string zone = room.zone.zoneName.Substring(0, 1).ToUpper() + room.zone.zoneName.Substring(1);
			int zoneClipId = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * NUM_ZONE_MARKERS);
			MovieClip zoneMarker = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "AutoMap" + zone+ "Zone" + zoneClipId + "Asset");
			// Insets the marker one cell from the room clip's top-left corner.
			zoneMarker.x = world.autoMapCellSize * 1;
			zoneMarker.y = world.autoMapCellSize * 1;
			float minScale = 0.5f;
			// Stretches the marker to the room size minus one cell on each side, never below half
			// scale.
			zoneMarker.scaleX = Mathf.Max(minScale, (roomClip.asset.width - world.autoMapCellSize * 2) / zoneMarker.width);
			zoneMarker.scaleY = Mathf.Max(minScale, (roomClip.asset.height - world.autoMapCellSize * 2) / zoneMarker.height);
			roomClip.asset.addChild(zoneMarker);
		}
		
		foreach (WorldCell cell in room.cells)
		{
			if (cell.type == WorldCell.DOORARCH || cell.type == WorldCell.DOORWAY)
			{
				MovieClip clip = getCorridorGraphic(cell);
				clip.colorTransform = new Color(0.25f, 0.25f, 0.25f);
				// Converts to room-local coordinates, then moves back one tile width and height
				// before doubling scale, so the 2x tile spans one tile either side of the cell's
				// corner.
				clip.x -= roomClip.asset.x;
				clip.y -= roomClip.asset.y;
				clip.x -= clip.width;
				clip.y -= clip.height;
				clip.scaleX = clip.scaleY = 2;
				roomClip.asset.addChild(clip);
			}
		}
		
		return roomClip;
	}
	
	private MovieClip getCorridorGraphic(WorldCell cell)
	{
		// Random corridor variant placed at grid position times cell size; cell 5,3 with size 8
		// lands at 40,24.
		int clipIndex = Mathf.FloorToInt(ParkMiller.getInstance().uniform() * NUM_CORRIDOR_GRAPHICS);
		return new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "AutoMapCorridor" + clipIndex + "Asset") {
			x = cell.position.x * world.autoMapCellSize,
			y = cell.position.y * world.autoMapCellSize
		};
	}
}
