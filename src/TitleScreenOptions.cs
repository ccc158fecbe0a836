/*
 * Drives an options panel by finding named children in a Flash movie clip, setting their localized
 * text and wrapping them in buttons, two arrow selectors and a hidden language dropdown. The
 * constructor builds a resolution list from Screen.resolutions, calls refresh to match the widgets
 * to the current screen, quality and fullscreen state, then attaches click handlers and controller
 * navigation links. Choices stay pending in the selectors and the fullscreen flag until Apply runs
 * applyChanges as a coroutine through CR. That coroutine sets resolution and fullscreen, reloads
 * level 0 if quality changed, waits a frame and dispatches applySignal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

/*
CLASS
	TitleScreenOptions

	Represents the interaction for the options menu.
*/
public class TitleScreenOptions
{
	/// <summary>
	/// Root clip whose children are looked up by name throughout; the child names used here must
	/// exist in it.
	/// </summary>
	public MovieClip asset;

	/// <summary>
	/// Dispatched by the Cancel click after any open dropdown is closed.
	/// </summary>
	public Signal cancelSignal = new Signal();
	/// <summary>
	/// Dispatched at the end of applyChanges, one frame after the settings are applied.
	/// </summary>
	public Signal applySignal = new Signal();
	
	private TinyKeepButton cancelButton;
	private TinyKeepButton applyButton;
	private TinyKeepButton fullscreenCheckbox;

	private TinyKeepGUIManager gui;

	private DropdownBox langDropdown;
	
	/// <summary>
	/// Parallel lists: entry i of each describes the same mode, and i is the value of resSelector.
	/// </summary>
	private List<string> resolutionNames = new List<string>();
	private List<string> refreshRateNames = new List<string>();
	private List<int> refreshRates = new List<int>();
	/// <summary>
	/// Filled in the constructor with one empty string per language and passed to the dropdown as
	/// its second list.
	/// </summary>
	private List<string> languageNames2 = new List<string>();

	private Resolution[] resolutions;

	/// <summary>
	/// Pending fullscreen choice shown by the checkbox mark; it reaches the screen only in
	/// applyChanges, and refresh resets it from Screen.fullScreen.
	/// </summary>
	private bool fullscreen;
	
	private TinyKeepButton resetButton;
	/// <summary>
	/// Set by the first Reset click; a second click while set performs the wipe.
	/// </summary>
	private bool resetConfirm;

	/// <summary>
	/// Last dropdown reported as opened; it stays set after being closed.
	/// </summary>
	private DropdownBox currentDropdown;
	
	private TinyKeepButton resBackButton;
	private TinyKeepButton resForwardButton;

	private TinyKeepButton qualityBackButton;
	private TinyKeepButton qualityForwardButton;
	
	private Selector resSelector;
	private Selector qualitySelector;
	
	public TitleScreenOptions(MovieClip asset)
	{
		this.gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();

		this.asset = asset;
		
		for(int i = 0; i < Strings.LANGUAGES.Count; i++)
		{
			// Keeps this list the same length as Strings.LANGUAGES.
			this.languageNames2.Add(string.Empty);
		}
		
		// Fullscreen resolutions.
		this.resolutions = Screen.resolutions;
		
		foreach(Resolution resolution in this.resolutions)
		{
			// Keeps only modes at least 1024 wide and 720 high, so 800x600 is dropped and 1280x720
			// kept. Modes with equal size but different refresh rates add duplicate names.
			if(resolution.width >= 1024 && resolution.height >= 720)
			{
				this.resolutionNames.Add(resolution.width + "x" + resolution.height);
				this.refreshRateNames.Add("(" + resolution.refreshRate + "hz)");
				this.refreshRates.Add(resolution.refreshRate);
			}
		}

		// Web players will return a weird resolution pretty much always.
		if(this.resolutionNames.Count == 0)
		{
			// Fallback entry so the selector range 0..Count-1 is never empty; it uses the current
			// window size at 60 Hz.
			this.resolutionNames.Add(Screen.width + "x" + Screen.height);
			this.refreshRateNames.Add("(60hz)");
			this.refreshRates.Add(60);
		}
		
		this.asset.getChildByName<TextField>("resLabel").text = Strings.OPTIONS_RESOLUTION;
		this.asset.getChildByName<TextField>("langLabel").text = Strings.OPTIONS_LANGUAGE;
		
		// The language row is hidden, and the dropdown built below is hidden too.
		this.asset.getChildByName<TextField>("langLabel").visible = false;
		this.asset.getChildByName<MovieClip>("langIcon").visible = false;
		
		this.asset.getChildByName<TextField>("fullscreenLabel").text = Strings.OPTIONS_FULLSCREEN;
		this.asset.getChildByName<TextField>("qualityLabel").text = Strings.OPTIONS_QUALITY_LABEL;
		
		// Buttons.
		this.cancelButton = new TinyKeepButton(this.asset.getChildByName<MovieClip>("cancelButton"), "grey", 155, 54, Strings.OPTIONS_CANCEL, -14, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset"));
		this.cancelButton.soundPath = "gui_front_back_stereo";
		
		this.applyButton = new TinyKeepButton(this.asset.getChildByName<MovieClip>("applyButton"), "red", 236, 54, Strings.OPTIONS_APPLY, -12, null);
		this.applyButton.soundPath = "gui_front_enter_stereo";
		
		this.resBackButton = new TinyKeepButton(this.asset.getChildByName<MovieClip>("resLow"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset"));
		this.resBackButton.icon.x += 8;
		this.resBackButton.icon.y += 1;
		this.resBackButton.soundPath = "gui_front_slider_stereo";
		this.resBackButton.asset.x -= 62;
		
		this.resForwardButton = new TinyKeepButton(this.asset.getChildByName<MovieClip>("resHigh"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset"));
		this.resForwardButton.icon.x += 12;
		this.resForwardButton.icon.y += 1;
		this.resForwardButton.soundPath = "gui_front_slider_stereo";
		this.resForwardButton.asset.x -= 157;
		
		// Initial text only; resChangedHandler replaces and re-centres it when the selector
		// changes.
		this.asset.getChildByName<TextField>("resValueLabel").text = Screen.width + "x" + Screen.height;
		this.asset.getChildByName<TextField>("resValueLabel").x -= 210;
		
		// No wrap, so the arrows stop at the first and last resolution.
		this.resSelector = new Selector(this.resBackButton, this.resForwardButton, 0, this.resolutionNames.Count - 1);
		this.resSelector.wrap = false;
		this.resSelector.valueChanged.add(this.resChangedHandler);
		
		this.langDropdown = new DropdownBox(this.asset.getChildByName<MovieClip>("langDropdown"), 275, 45, Strings.LANGUAGES, this.languageNames2);
		this.langDropdown.asset.x = this.langDropdown.asset.x;
		this.langDropdown.dropDownOpened.add(this.dropDownOpenedHandler);
		this.langDropdown.asset.visible = false;
		
		this.qualityBackButton = new TinyKeepButton(this.asset.getChildByName<MovieClip>("qualityLow"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset"));
		this.qualityBackButton.icon.x += 8;
		this.qualityBackButton.icon.y += 1;
		this.qualityBackButton.soundPath = "gui_front_slider_stereo";
		this.qualityBackButton.asset.x -= 62;
		
		this.qualityForwardButton = new TinyKeepButton(this.asset.getChildByName<MovieClip>("qualityHigh"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset"));
		this.qualityForwardButton.icon.x += 12;
		this.qualityForwardButton.icon.y += 1;
		this.qualityForwardButton.soundPath = "gui_front_slider_stereo";
		this.qualityForwardButton.asset.x -= 157;

		this.asset.getChildByName<TextField>("qualityValueLabel").text = "QUALITY";
		this.asset.getChildByName<TextField>("qualityValueLabel").x -= 210;
		
		// The selector index is passed straight to QualitySettings, so Strings.OPTIONS_QUALITY
		// must list one name per quality level, in level order.
		this.qualitySelector = new Selector(this.qualityBackButton, this.qualityForwardButton, 0, Strings.OPTIONS_QUALITY.Count - 1);
		this.qualitySelector.wrap = false;
		this.qualitySelector.valueChanged.add(this.qualityChangedHandler);

		this.resetButton = new TinyKeepButton(this.asset.getChildByName<MovieClip>("resetButton"), "red", 300, 54, Strings.OPTIONS_RESET, -10, null);
		this.resetButton.soundPath = "gui_front_slider_stereo";
		// Centres the button on the panel width, then shifts it 27 left.
		this.resetButton.asset.x = this.asset.width * 0.5f - this.resetButton.asset.width * 0.5f - 27;
		this.resetButton.asset.y -= 20;
		
		this.fullscreenCheckbox = new TinyKeepButton(this.asset.getChildByName<MovieClip>("fullscreenCheckbox"), "grey", 45, 45, string.Empty, -22, null);
		this.fullscreenCheckbox.soundPath = "gui_front_slider_stereo";
		this.fullscreenCheckbox.asset.x -= 62;
		this.fullscreenCheckbox.asset.y += 5;
		this.fullscreenCheckbox.buttonCopy.x -= 8;
		
		// Needs to run after the selectors, checkbox and reset button exist, since it sets their
		// values and text.
		this.refresh();
		
		this.cancelButton.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e)
		{
			this.closeCurrentDropdown();
			
			this.cancelSignal.dispatch();
		});
		
		this.applyButton.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e)
		{
			this.closeCurrentDropdown();
			
			// Runs as a CR coroutine so applyChanges can yield a frame before dispatching
			// applySignal.
			CR.getInstance().startCoroutine(this.applyChanges, 0f, false);
		});
		
		this.fullscreenCheckbox.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e)
		{
			this.closeCurrentDropdown();
			
			// Only the pending flag and the mark change here; the screen mode is untouched until
			// Apply.
			this.fullscreen = !this.fullscreen;
			
			if(this.fullscreen)
			{
				this.fullscreenCheckbox.buttonCopy.text = "X";
			}
			else
			{
				this.fullscreenCheckbox.buttonCopy.text = string.Empty;
			}
		});
		
		this.resetButton.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e)
		{
			this.closeCurrentDropdown();
			
			// Two-click guard: the first click swaps in the confirm text and sound, the second
			// wipes saved data.
			if(!this.resetConfirm)
			{
				this.resetButton.soundPath = "gui_front_start_stereo";
				this.resetButton.buttonCopy.text = Strings.OPTIONS_RESET_CONFIRM;
				this.resetConfirm = true;
			}
			else
			{
				this.resetButton.soundPath = "gui_front_slider_stereo";
				this.resetButton.buttonCopy.text = Strings.OPTIONS_RESET;
				this.resetConfirm = false;
				
				// Removes every PlayerPrefs key, including the "played" flag read by refresh, so
				// the reset button is disabled right away.
				PlayerPrefs.DeleteAll();
				this.disableResetData();
				
				_Steam.resetAchievements();

				if(File.Exists(Paths.CONTINUE))
				{
					File.Delete(Paths.CONTINUE);
				}

				// Restart.
				this.resetButton.asset.visible = false;
				
				// Stops time, tears down the coroutine runner and prefabs, frees assets and
				// reloads scene 0 to restart the game.
				Time.timeScale = 0.0f;
				
				CR.destroy();
				Prefabs.destroy();
				
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
				
				Application.LoadLevel(0);
			}
		});
		
		// Global controller support.
		this.resBackButton.right = this.resForwardButton;
		// Controller navigation graph. Links are set one way and are not all mirrored, e.g.
		// qualityForwardButton.up goes to resForwardButton, while resetButton.up goes to
		// qualityBackButton.
		this.resBackButton.down = this.fullscreenCheckbox;
		
		this.resForwardButton.left = this.resBackButton;
		this.resForwardButton.down = this.qualityForwardButton;
		
		this.fullscreenCheckbox.up = this.resBackButton;
		this.fullscreenCheckbox.down = this.qualityBackButton;
		
		this.qualityBackButton.up = this.fullscreenCheckbox;
		this.qualityBackButton.right = this.qualityForwardButton;
		this.qualityBackButton.down = this.resetButton;
		
		this.qualityForwardButton.up = this.resForwardButton;
		this.qualityForwardButton.left = this.qualityBackButton;
		this.qualityForwardButton.down = this.resetButton;
		
		this.resetButton.up = this.qualityBackButton;
		this.resetButton.down = this.applyButton;
		
		this.cancelButton.up = this.resetButton;
		this.cancelButton.right = this.applyButton;
		
		this.applyButton.up = this.resetButton;
		this.applyButton.left = this.cancelButton;
		
		this.cancelButton.once = true;

		// Mobile can't work with some options.
		if(_TinyKeepMain.isMobile())
		{
			this.resForwardButton.asset.mouseEnabled = false;
			this.resForwardButton.asset.alpha = 0.5f;
			
			this.resBackButton.asset.mouseEnabled = false;
			this.resBackButton.asset.alpha = 0.5f;
			
			this.asset.getChildByName<TextField>("resValueLabel").alpha = 0.5f;
			
			this.qualityForwardButton.asset.mouseEnabled = false;
			this.qualityForwardButton.asset.alpha = 0.5f;
			
			this.qualityBackButton.asset.mouseEnabled = false;
			this.qualityBackButton.asset.alpha = 0.33f;
			
			this.asset.getChildByName<TextField>("qualityValueLabel").alpha = 0.5f;
			
			this.fullscreenCheckbox.asset.mouseEnabled = false;
			this.fullscreenCheckbox.asset.alpha = 0.5f;
		}
	}
	
	private void resChangedHandler(params object[] args)
	{
		// Re-center.
		TextField label = this.asset.getChildByName<TextField>("resValueLabel");
		label.text = this.resolutionNames[this.resSelector.currentValue];
		// Centres the label between the back button's left edge and the forward button's right
		// edge, taken as x + 70, the arrow button width. With back at 100, forward at 300 and a
		// label 80 wide: 100 + (370 - 100) * 0.5 - 40 = 195.
		label.x = this.resBackButton.asset.x + (this.resForwardButton.asset.x + 70f - this.resBackButton.asset.x) * 0.5f - label.width * 0.5f;
	}
	
	private void qualityChangedHandler(params object[] args)
	{
		// Re-center.
		TextField label = this.asset.getChildByName<TextField>("qualityValueLabel");
		label.text = Strings.OPTIONS_QUALITY[this.qualitySelector.currentValue];
		label.x = this.qualityBackButton.asset.x + (this.qualityForwardButton.asset.x + 70f - this.qualityBackButton.asset.x) * 0.5f - label.width * 0.5f;
	}
	
	public void refresh()
	{
		for(int i = 0; i < this.resolutionNames.Count; i++)
		{
			// Compares size strings and takes the first match; if none matches, the selector keeps
			// its earlier value.
			if(Screen.width + "x" + Screen.height == this.resolutionNames[i])
			{
				this.resSelector.setValue(i);
				break;
			}
		}
		
		// With the single fallback entry, the selector is always forced to 0.
		if(this.resolutionNames.Count == 1)
		{
			this.resSelector.setValue(0);
		}
		
		if(Screen.fullScreen)
		{
			this.fullscreen = true;
			this.fullscreenCheckbox.buttonCopy.text = "X";
		}
		else
		{
			this.fullscreen = false;
			this.fullscreenCheckbox.buttonCopy.text = string.Empty;
		}
		
		this.resetButton.soundPath = "gui_front_slider_stereo";
		this.resetButton.buttonCopy.text = Strings.OPTIONS_RESET;
		this.resetConfirm = false;
		
		// Reads the live level so an earlier unapplied choice is discarded.
		this.qualitySelector.setValue(QualitySettings.GetQualityLevel());
		
		// A missing "played" key counts as "false", so the reset button is dimmed and unclickable.
		// Nothing in this class turns it back on.
		if(PlayerPrefs.GetString("played", "false") == "false")
		{
			this.disableResetData();
		}
	}
	
	private void dropDownOpenedHandler(params object[] args)
	{
		// Closes the previous dropdown before recording the new one from args[0].
		this.closeCurrentDropdown();
		
		this.currentDropdown = args[0] as DropdownBox;
	}
	
	private void disableResetData()
	{
		this.resetButton.asset.mouseChildrenEnabled = false;
		this.resetButton.asset.mouseEnabled = false;
		this.resetButton.asset.alpha = 0.25f;
	}
	
	private void closeCurrentDropdown()
	{
		if(this.currentDropdown != null)
		{
			this.currentDropdown.closeWindow(false);
		}
	}

	private IEnumerator applyChanges()
	{
		// Changes the screen only when the chosen size differs from the current one or the
		// fullscreen choice differs from the live mode.
		if(this.resolutionNames[this.resSelector.currentValue] != Screen.width + "x" + Screen.height || Screen.fullScreen != this.fullscreen)
		{
			// Splits the name at "x": for "1280x720", IndexOf gives 4, so the width is
			// Substring(0, 4) = "1280" and the height is Substring(5) = "720".
			int resWidth = int.Parse(this.resolutionNames[this.resSelector.currentValue].Substring(0, this.resolutionNames[this.resSelector.currentValue].IndexOf("x")));
			int resHeight = int.Parse(this.resolutionNames[this.resSelector.currentValue].Substring(this.resolutionNames[this.resSelector.currentValue].IndexOf("x") + 1));
			
			Screen.SetResolution
			(
				resWidth, 
				resHeight,
				this.fullscreen,
				this.refreshRates[this.resSelector.currentValue]
			);
		}
		
		// A quality change tears everything down and reloads scene 0, as the reset path does.
		if(this.qualitySelector.currentValue != QualitySettings.GetQualityLevel())
		{
			QualitySettings.SetQualityLevel(this.qualitySelector.currentValue);

			CR.destroy();
			Prefabs.destroy();
			
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			
			Application.LoadLevel(0);
		}
		
		// Waits one frame before telling listeners the changes were applied.
		yield return null;

		this.applySignal.dispatch();
	}
	
	public IEnumerator init()
	{
		// With a joystick, focus starts on the Apply button.
		if(GameInput.isJoystick())
		{
			this.gui.selectButton(this.applyButton, false, false);
		}
		
		yield return null;
	}
}
