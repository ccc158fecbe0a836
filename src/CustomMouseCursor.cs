/*
 * Moves a non-interactive MovieClip to the stage mouse position plus an offset each frame; Start
 * hides it and, on mobile, hides the system cursor.
 */
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

public class CustomMouseCursor : MonoBehaviour 
{
	public MovieClip asset;
	public Vector2 offset;
	
	public void init() {
		// Calling Update places the asset immediately instead of on the next frame.
		Update();
	}
	
	// Use this for initialization
	void Start () 
	{
		asset.mouseEnabled = false;
		asset.mouseChildrenEnabled = false;
		asset.visible = false;

        if (_TinyKeepMain.isMobile()) {
			Screen.showCursor = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		asset.x = asset.stage.mouseX + offset.x; 
		asset.y = asset.stage.mouseY + offset.y; 
	}
}
