/*
 * Builds a labelled button from a clip that contains red and grey background variants. Only the
 * chosen colour's normal and pressed nine-slices are shown, both sized to the button. Mouse events
 * swap the two backgrounds, play a sound on release and tween chevrons on hover. selectButton and
 * deselectButton show or hide the selector markers outside each side, and push plays a press in
 * code. Construction needs a "Main Camera" object with a TinyKeepGUIManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin.text;
using pumpkin.events;
using pumpkin.display;


public class TinyKeepButton {

	/// <summary>
	/// A colour string picks the children named colour plus "ButtonBg" and colour plus
	/// "ButtonBgPressed".
	/// </summary>
	public const string RED = "red";
	public const string GREY = "grey";

	public const float ICON_GAP = 15;
	public const float DEFAULT_BUTTON_WIDTH = 289;
	public const float DEFAULT_BUTTON_HEIGHT = 54;
	private const float CHEVRON_MARGIN = 4;

	public MovieClip asset;
	public MovieClip icon;

	private NineSliceMovieClip buttonBg;
	private NineSliceMovieClip buttonPressedBg;

	private MovieClip hitBox;
	public TinyKeepButton left;
	public TinyKeepButton right;
	public TinyKeepButton up;
	public TinyKeepButton down;
	public bool once;

	private MovieClip leftChevron;
	private MovieClip rightChevron;
	public TextField buttonCopy;

	private float targetWidth;
	public string soundPath = "gui_front_slider_stereo";

	private MovieClip leftSelector  = null;
	private MovieClip rightSelector = null;
	
	TinyKeepGUIManager gui = null;

	public TinyKeepButton(MovieClip asset, string color, float width, float height, string label, float offsetY, MovieClip icon = null) {
	gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
		this.asset = asset;
		this.targetWidth = width;
		this.icon = icon;

		// All four backgrounds are hidden first, and then only the chosen normal one is shown
		// again.
		asset.getChildByName<MovieClip>("redButtonBg").visible = false;
		asset.getChildByName<MovieClip>("redButtonBgPressed").visible = false;
		asset.getChildByName<MovieClip>("greyButtonBg").visible = false;
		asset.getChildByName<MovieClip>("greyButtonBgPressed").visible = false;

		this.buttonBg = new NineSliceMovieClip(asset.getChildByName<MovieClip>(color + "ButtonBg"), color + "ButtonBg");
		this.buttonPressedBg = new NineSliceMovieClip(asset.getChildByName<MovieClip>(color + "ButtonBgPressed"), color + "ButtonBgPressed");

		this.buttonBg.asset.visible = true;
		this.buttonBg.setSize(width, height);
		this.buttonPressedBg.setSize(width, height);

		this.hitBox = asset.getChildByName<MovieClip>("hitBox");
		// Example: a 100-wide hit box on a 289-wide button gets scaleX 2.89.
		this.hitBox.scaleX = width / this.hitBox.width;
		this.hitBox.scaleY = height / this.hitBox.height;

		this.buttonCopy = asset.getChildByName<TextField>("buttonCopy");
		this.buttonCopy.text = label;
		// centerText needs the label text set first, because it reads buttonCopy.width. The icon
		// placement below then reads buttonCopy.x.
		this.centerText();
		this.buttonCopy.y = height * 0.5f - this.buttonCopy.height * 0.5f + offsetY;

		this.leftChevron = asset.getChildByName<MovieClip>("leftChevron");
		// Both chevrons are detached from the display list, but the hover tweens still set their
		// x.
		this.leftChevron.parent.removeChild(this.leftChevron);

		this.rightChevron = asset.getChildByName<MovieClip>("rightChevron");
		this.rightChevron.parent.removeChild(this.rightChevron);

		leftSelector = asset.getChildByName<MovieClip>("leftSelector");
		// The selectors sit ICON_GAP outside the left and right edges, vertically centred, and
		// stay hidden until selectButton.
		leftSelector.x = -ICON_GAP;
		leftSelector.y = height * 0.5f - leftSelector.height * 0.5f;
		leftSelector.visible = false;

		rightSelector = asset.getChildByName<MovieClip>("rightSelector");
		rightSelector.x = width - rightSelector.width + ICON_GAP;
		rightSelector.y = height * 0.5f - rightSelector.height * 0.5f;
		rightSelector.visible = false;

		if (this.icon != null) {
			// The icon ends ICON_GAP to the left of the label and sits 2 pixels above centre.
			this.icon.x = this.buttonCopy.x - ICON_GAP - this.icon.width;
			this.icon.y = height * 0.5f - this.icon.height * 0.5f - 2;
			this.asset.addChild(this.icon);
		}

		asset.addEventListener(MouseEvent.MOUSE_DOWN, delegate(CEvent e) {
			this.buttonBg.asset.visible = false;
			this.buttonPressedBg.asset.visible = true;
		});

		// Release restores the normal background and plays soundPath. Leave restores it without a
		// sound.
		asset.addEventListener(MouseEvent.MOUSE_UP, delegate(CEvent e) {
			this.buttonBg.asset.visible = true;
			this.buttonPressedBg.asset.visible = false;
				SoundPlayer.PlayGUISound("NewGame/GUI/"+soundPath, 1, 1, "gui");
		});

		asset.addEventListener(MouseEvent.MOUSE_ENTER, delegate(CEvent e) {
			// Over 0.25 seconds, the chevrons slide to CHEVRON_MARGIN inside each edge. On leave
			// they slide back to just outside the edges.
			Tween.to(this.leftChevron, 0.25f, new object[] { "x", CHEVRON_MARGIN });
			Tween.to(this.rightChevron, 0.25f, new object[] { "x", targetWidth - this.rightChevron.width - CHEVRON_MARGIN - 1 });
		});

		asset.addEventListener(MouseEvent.MOUSE_LEAVE, delegate(CEvent e) {
			this.buttonBg.asset.visible = true;
			this.buttonPressedBg.asset.visible = false;

			Tween.to(this.leftChevron, 0.25f, new object[] { "x", -leftChevron.width });
			Tween.to(this.rightChevron, 0.25f, new object[] { "x", targetWidth });
		});
		asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
			// With once set, a click clears the GUI manager's selected button and hides its
			// markers.
			if(once)
			{
				if(gui.currentSelectedButton != null)
				{
					gui.currentSelectedButton.deselectButton();
					gui.currentSelectedButton = null;
				}
			}
		});

	}
	public void selectButton(bool sound = true)
	{
		if (sound == true)
		{
			SoundPlayer.PlayGUISound("NewGame/GUI/gui_pause_slider_stereo", 1, 1, "gui");
		}
		this.leftSelector.visible = true;
		this.rightSelector.visible = true;
	}
	public void deselectButton()
	{
		this.leftSelector.visible = false;
		this.rightSelector.visible = false;
	}

	/// <summary>
	/// This shows the pressed background and plays the release sound, then hands unpush to CR with
	/// 0.1f. The normal background returns when CR runs unpush.
	/// </summary>
	public void push() {
		this.buttonBg.asset.visible = false;
		this.buttonPressedBg.asset.visible = true;

		SoundPlayer.PlayGUISound("NewGame/GUI/"+soundPath, 1, 1, "gui");

		CR.getInstance().startCoroutine(new CR.CoroutineMethod(this.unpush), 0.1f, true);
	}

	public IEnumerator unpush() {
		this.buttonBg.asset.visible = true;
		this.buttonPressedBg.asset.visible = false;
		yield return null;
	}

	/// <summary>
	/// Without an icon, a 289-wide button and a 100-wide label give x = 94.5. With a 30-wide icon,
	/// the label moves to 144.5 - (100 - 15 - 30 + 8) * 0.5 = 113, and the icon then sits at 113 -
	/// 15 - 30 = 68.
	/// </summary>
	public void centerText() {
		if (this.icon == null) {
			this.buttonCopy.x = targetWidth * 0.5f - this.buttonCopy.width * 0.5f;
		} else {
			this.buttonCopy.x = targetWidth * 0.5f - (this.buttonCopy.width - TinyKeepButton.ICON_GAP - this.icon.width + 8) * 0.5f;
		}
	}
}
