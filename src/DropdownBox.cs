/*
 * Builds a dropdown from a movie clip: a nine-slice frame showing the selected text, and a clipped
 * window of item clips that slides out below it. Clicking the frame dispatches dropDownOpened and
 * opens the window, or closes it if already open; clicking an item selects its index and closes.
 * items2, when given, supplies a second label per item that is also appended to the selected text.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using UnityEngine;

public class DropdownBox 
{
	const float DROPDOWN_WINDOW_MARGIN = 7;
	
	public MovieClip asset;
	public int selectedItemIndex;
	public Signal dropDownOpened = new Signal();
	public string soundPath = "gui_front_slider_stereo";
	
	private List<string> items;
	/// <summary>
	/// When non-null it is indexed with the same indices as items, so it needs at least as many
	/// entries.
	/// </summary>
	private List<string> items2;
	private NineSliceMovieClip frame;
	private TextField selectedLabel;
	private MovieClip icon;
	private MovieClip windowContainer;
	private NineSliceMovieClip window;
	private bool windowOpened;
	
	public DropdownBox(MovieClip asset, float width, float height, List<string> items, List<string> items2 = null) 
	{
		this.asset = asset;
		this.items = items;
		this.items2 = items2;
		
		frame = new NineSliceMovieClip(asset.getChildByName<MovieClip>("frame"), "standardFrame");
		
		selectedLabel = asset.getChildByName<TextField>("selectedLabel");
		selectedLabel.mouseEnabled = false;
		selectedLabel.mouseChildrenEnabled = false;
		
		icon = asset.getChildByName<MovieClip>("dropdownIcon");
		icon.mouseEnabled = false;
		icon.mouseChildrenEnabled = false;
		
		windowContainer = asset.getChildByName<MovieClip>("dropdownWindowContainer");
		window = new NineSliceMovieClip(windowContainer.getChildByName<MovieClip>("dropdownWindow"), "dropdownWindow");
		
		frame.setSize(width, height);
		windowContainer.x = 0;
		windowContainer.y = frame.asset.height;
		
		selectedLabel.y = frame.asset.height * 0.5f - selectedLabel.height * 0.5f - 8;
		icon.x = frame.asset.width - 32;
		icon.y = frame.asset.height * 0.5f - icon.height * 0.5f;
		
		float itemY = 0;
		for (int i=0; i < items.Count; i++)
		{
			// userData stores the index so the click handler can recover it from the event target.
			MovieClip item = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "DropdownItemAsset") { userData = i };
			item.mouseChildrenEnabled = false;
			TextField label = item.getChildByName<TextField>("itemLabel");
			label.text = items[i];
			label.x = 10;
			TextField label2 = item.getChildByName<TextField>("itemLabel2");
			if (items2 != null) 
			{
				label2.text = items2[i];
				label2.x = label.x;
				label2.width = frame.asset.width - 14 - 24;
			}
			else 
			{
				label2.text = string.Empty;
				label2.visible = false;
			}
			MovieClip hitBox = item.getChildByName<MovieClip>("hitBox");
			hitBox.scaleX = (frame.asset.width - 14 - 3) / hitBox.width;
			// The last item gets a taller hit box, shifted down 7 instead of 9.
			hitBox.scaleY = (i == items.Count - 1 ? 0.5f : 0.35f);
			hitBox.alpha = 0.001f; // needed for iOS, setting it to 0 will make the item appear greyed out
			hitBox.y += (i == items.Count - 1 ? 7 : 9);
			item.y = itemY;
			itemY += item.height;
			window.asset.addChild(item);
			item.addEventListener(MouseEvent.MOUSE_ENTER, delegate(CEvent e) {
				hitBox.alpha = 0.1f;
			});
			item.addEventListener(MouseEvent.MOUSE_LEAVE, delegate(CEvent e) {
				hitBox.alpha = 0.001f;
			});
			item.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
				selectItemIndex((int)((MovieClip)e.target).userData);
				closeWindow();
			});
		}
		
		window.asset.x = 9;
		window.setSize(frame.asset.width - 14, itemY + 10);
		// The window starts fully above the container's top edge, hidden by clipRect; openWindow
		// tweens it down to y -3.
		window.asset.y = -window.asset.height;
		
		// hide overbounding corners
		windowContainer.clipRect = new Rect(0, 0, window.asset.width + window.asset.x, window.asset.height);
		
		frame.asset.addEventListener(MouseEvent.CLICK, delegate (CEvent e) {
			if (!windowOpened) {
				dropDownOpened.dispatch(this);
				openWindow();
			} else {
				closeWindow();
			}
		});
		
		// Shows the first item; an empty items list makes items[0] throw.
		selectItemIndex(0);
	}
	
	public void openWindow()
	{
		windowOpened = true;
		Tween.to(window.asset, 0.25f, "y", -3f);
		SoundPlayer.PlayGUISound("NewGame/GUI/" + soundPath, 1, 1, "gui");
	}
	
	public void closeWindow(bool sound = true)
	{
		windowOpened = false;
		// Slides the window back up by its own height, out of the clipped area.
		Tween.to(window.asset, 0.25f, "y", -window.asset.height);
		if (sound)
			SoundPlayer.PlayGUISound("NewGame/GUI/" + soundPath, 1, 1, "gui");
	}
	
	public void selectItemIndex(int index)
	{
		selectedItemIndex = index;
		selectedLabel.text = items[index];
		// "Fast" with a second label "(30fps)" shows as "Fast (30fps)".
		if (items2 != null) selectedLabel.text += " " + items2[index];
	}
}
