/*
 * Builds and runs a pause-menu options panel on top of a MovieClip asset. It fills in the labels,
 * adds arrow-button Selectors for resolution, gamma, mouse sensitivity, sound volume and music
 * volume, and adds checkboxes for fullscreen, camera smoothing, shake and joystick prompts. The
 * constructor wires every control, calls refresh to load the current values from the scene, and
 * links the buttons into a directional navigation grid. Gamma, mouse, volume, music, camera
 * smoothing, shake and joystick prompts take effect at once and are saved to PlayerPrefs.
 * Resolution and fullscreen are only held until Apply starts applyChanges as a coroutine. Owners
 * react through applySignal, cancelSignal and controlsSignal.
 */
#region

using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
/// Plain class, not a component: it finds "Main Camera", "_Sound Player", "+Main" and "Chase
/// Camera" with GameObject.Find, so those objects must exist when it is constructed and whenever
/// refresh runs.
/// </summary>
public class PauseOptions
{
    public MovieClip asset;
    /// <summary>
    /// Dispatched by applyChanges one frame after any resolution change has been requested.
    /// </summary>
    public Signal applySignal = new Signal();
    public TinyKeepButton cancelButton;
    /// <summary>
    /// Dispatched on a Cancel click after any open dropdown is closed; this class restores no
    /// settings itself, so values that were applied immediately stay applied.
    /// </summary>
    public Signal cancelSignal = new Signal();
    /// <summary>
    /// Dispatched when the customize-controls button is clicked.
    /// </summary>
    public Signal controlsSignal = new Signal();
    TinyKeepButton applyButton;
    /// <summary>
    /// The four checkbox bools mirror what each checkbox shows; refresh re-syncs them from the live
    /// scene, and the click handlers flip them.
    /// </summary>
    bool cameraSmoothing = false;
    TinyKeepButton cameraSmoothingCheckbox;
    GameObject chaseCamera;
    /// <summary>
    /// Stays null until dropDownOpenedHandler stores a box; closeCurrentDropdown acts on whatever
    /// is stored here.
    /// </summary>
    DropdownBox currentDropdown;
    /// <summary>
    /// Gamma in selector steps from 0 to 20, where each step is 0.1 of the
    /// CC_BrightnessContrastGamma gamma value.
    /// </summary>
    int currentGamma;
    bool disableJoystickPrompts = false;
    TinyKeepButton disableJoystickPromptsCheckbox;
    TinyKeepButton fullscreenCheckbox;
    GameInput gameInput;
    Selector gammaSelector;
    TinyKeepButton gammaBackButton;
    TinyKeepButton gammaForwardButton;
    TinyKeepGUIManager gui;
    TinyKeepButton mouseBackButton;
    TinyKeepButton mouseForwardButton;
    Selector mouseSelector;
    TinyKeepButton musicBackButton;
    TinyKeepButton musicForwardButton;
    Selector musicSelector;
    TinyKeepButton customizeControlsButton;
    bool fullscreen = false;
    /// <summary>
    /// refreshRates, refreshRateNames and resolutionNames are parallel lists that the constructor
    /// fills together, so index i in each refers to the same filtered mode, and resSelector's value
    /// is that index.
    /// </summary>
    List<int> refreshRates = new List<int>();
    List<string> refreshRateNames = new List<string>();
    /// <summary>
    /// Unfiltered Screen.resolutions; its indices do not line up with the filtered lists above.
    /// </summary>
    Resolution[] resolutions;
    List<string> resolutionNames = new List<string>();
    TinyKeepButton resBackButton;
    TinyKeepButton resForwardButton;
    Selector resSelector;
    bool shakeEnabled = true;
    TinyKeepButton shakeCheckbox;
    SoundPlayer soundPlayer;
    TinyKeepButton volumeBackButton;
    TinyKeepButton volumeForwardButton;
    Selector volumeSelector;

    /// <summary>
    /// The order matters: the lists must be built before resSelector takes its range, and every
    /// Selector and checkbox must exist before refresh writes to them.
    /// </summary>
    public PauseOptions(MovieClip asset)
    {
        gui = GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
        soundPlayer = GameObject.Find("_Sound Player").GetComponent<SoundPlayer>();
        this.asset = asset;
        resolutions = Screen.resolutions;
        foreach (Resolution r in resolutions)
        {
            // Keeps only modes at least 1024 wide and 720 tall. For example, 1280x720 at 60 Hz
            // becomes "1280x720", while 800x600 is dropped. The same size at two refresh rates
            // adds two entries with identical names.
            if (r.width >= 1024 && r.height >= 720)
            {
                resolutionNames.Add(r.width + "x" + r.height);
                refreshRateNames.Add("(" + r.refreshRate + "hz)");
                refreshRates.Add(r.refreshRate);
            }
        }
        // Fallback when no mode qualifies: the current window size with an assumed 60 Hz, which
        // leaves the selector one entry and a range of 0 to 0.
        if (resolutionNames.Count == 0)
        {
            resolutionNames.Add(Screen.width + "x" + Screen.height);
            refreshRateNames.Add("(60hz)");
            refreshRates.Add(60);
        }
        asset.getChildByName<TextField>("resLabel").text = Strings.OPTIONS_RESOLUTION;
        asset.getChildByName<TextField>("fullscreenLabel").text = Strings.OPTIONS_FULLSCREEN;
        asset.getChildByName<TextField>("graphicsHeading").text = Strings.PAUSE_GRAPHICS_HEADING;
        asset.getChildByName<TextField>("audioHeading").text = Strings.PAUSE_AUDIO_HEADING;
        asset.getChildByName<TextField>("controlsHeading").text = Strings.PAUSE_CONTROLS_HEADING;
        cancelButton = new TinyKeepButton(asset.getChildByName<MovieClip>("cancelButton"), "grey", 155, 54, Strings.OPTIONS_CANCEL, -14, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset"));
        cancelButton.asset.x += 250;
        cancelButton.soundPath = "gui_pause_back_stereo";
        applyButton = new TinyKeepButton(asset.getChildByName<MovieClip>("applyButton"), "red", 236, 54, Strings.OPTIONS_APPLY, -12, null);
        applyButton.asset.x += 250;
        applyButton.soundPath = "gui_pause_enter_stereo";
        customizeControlsButton = new TinyKeepButton(asset.getChildByName<MovieClip>("customControlsButton"), "red", 236, 54, Strings.PAUSE_CUSTOM_CONTROLS, -14, null);
        customizeControlsButton.soundPath = "gui_pause_enter_stereo";
        customizeControlsButton.asset.x -= 250;
        // Every selector row uses the same layout: the back arrow moves 62 left, the forward arrow
        // 157 left, and the value label 210 left. resChangedHandler later re-centres the
        // resolution label.
        resBackButton = new TinyKeepButton(asset.getChildByName<MovieClip>("resLow"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset"));
        resBackButton.icon.x += 8;
        resBackButton.icon.y += 1;
        resBackButton.soundPath = "gui_front_slider_stereo";
        resBackButton.asset.x -= 62;
        resForwardButton = new TinyKeepButton(asset.getChildByName<MovieClip>("resHigh"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset"));
        resForwardButton.icon.x += 12;
        resForwardButton.icon.y += 1;
        resForwardButton.soundPath = "gui_front_slider_stereo";
        resForwardButton.asset.x -= 157;
        asset.getChildByName<TextField>("resValueLabel").text = Screen.width + "x" + Screen.height;
        asset.getChildByName<TextField>("resValueLabel").x -= 210;
        // The range spans every filtered entry; with wrap off, the arrows stop at either end
        // instead of cycling.
        resSelector = new Selector(resBackButton, resForwardButton, 0, resolutionNames.Count - 1);
        resSelector.wrap = false;
        resSelector.valueChanged.add(resChangedHandler);
        // The checkbox convention used by all four boxes: buttonCopy text "X" means on, and empty
        // text means off.
        fullscreenCheckbox = new TinyKeepButton(asset.getChildByName<MovieClip>("fullscreenCheckbox"), "grey", 45, 45, string.Empty, -22, null);
        fullscreenCheckbox.soundPath = "gui_front_slider_stereo";
        fullscreenCheckbox.asset.x -= 62;
        fullscreenCheckbox.asset.y += 5;
        fullscreenCheckbox.buttonCopy.x -= 8;
        gammaBackButton = new TinyKeepButton(asset.getChildByName<MovieClip>("gammaLow"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset"));
        gammaBackButton.icon.x += 8;
        gammaBackButton.icon.y += 1;
        gammaBackButton.soundPath = "gui_front_slider_stereo";
        gammaBackButton.asset.x -= 62;
        gammaForwardButton = new TinyKeepButton(asset.getChildByName<MovieClip>("gammaHigh"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset"));
        gammaForwardButton.icon.x += 12;
        gammaForwardButton.icon.y += 1;
        gammaForwardButton.soundPath = "gui_front_slider_stereo";
        gammaForwardButton.asset.x -= 157;
        asset.getChildByName<TextField>("gammaLabel").text = Strings.PAUSE_GAMMA;
        asset.getChildByName<TextField>("gammaValueLabel").text = "0";
        asset.getChildByName<TextField>("gammaValueLabel").x -= 210;
        // 21 gamma steps, 0 to 20, matching the " / 20" label.
        gammaSelector = new Selector(gammaBackButton, gammaForwardButton, 0, 20);
        gammaSelector.valueChanged.add(gammaChangedHandler);
        gammaSelector.wrap = false;
        mouseBackButton = new TinyKeepButton(asset.getChildByName<MovieClip>("mouseLow"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset"));
        mouseBackButton.icon.x += 8;
        mouseBackButton.icon.y += 1;
        mouseBackButton.soundPath = "gui_front_slider_stereo";
        mouseBackButton.asset.x -= 62;
        mouseForwardButton = new TinyKeepButton(asset.getChildByName<MovieClip>("mouseHigh"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset"));
        mouseForwardButton.icon.x += 12;
        mouseForwardButton.icon.y += 1;
        mouseForwardButton.soundPath = "gui_front_slider_stereo";
        mouseForwardButton.asset.x -= 157;
        asset.getChildByName<TextField>("mouseLabel").text = Strings.PAUSE_MOUSE;
        asset.getChildByName<TextField>("mouseValueLabel").text = "0";
        asset.getChildByName<TextField>("mouseValueLabel").x -= 210;
        // The minimum is 1, so this control can never set mouse sensitivity to 0.
        mouseSelector = new Selector(mouseBackButton, mouseForwardButton, 1, 10);
        mouseSelector.valueChanged.add(mouseChangedHandler);
        mouseSelector.wrap = false;
        cameraSmoothingCheckbox = new TinyKeepButton(asset.getChildByName<MovieClip>("cameraCheckbox"), "grey", 45, 45, string.Empty, -22, null);
        cameraSmoothingCheckbox.soundPath = "gui_front_slider_stereo";
        cameraSmoothingCheckbox.asset.x -= 62;
        cameraSmoothingCheckbox.asset.y += 5;
        cameraSmoothingCheckbox.buttonCopy.x -= 8;
        asset.getChildByName<TextField>("cameraLabel").text = Strings.PAUSE_CAMERA;
        shakeCheckbox = new TinyKeepButton(asset.getChildByName<MovieClip>("shakeCheckbox"), "grey", 45, 45, string.Empty, -22, null);
        shakeCheckbox.soundPath = "gui_front_slider_stereo";
        shakeCheckbox.asset.x -= 62;
        shakeCheckbox.asset.y += 5;
        shakeCheckbox.buttonCopy.x -= 8;
        asset.getChildByName<TextField>("shakeLabel").text = Strings.PAUSE_SHAKE;
        disableJoystickPromptsCheckbox = new TinyKeepButton(asset.getChildByName<MovieClip>("disableJoystickCheckbox"), "grey", 45, 45, string.Empty, -22, null);
        disableJoystickPromptsCheckbox.soundPath = "gui_front_slider_stereo";
        disableJoystickPromptsCheckbox.asset.x -= 62;
        disableJoystickPromptsCheckbox.asset.y += 5;
        disableJoystickPromptsCheckbox.buttonCopy.x -= 8;
        asset.getChildByName<TextField>("disableJoystickLabel").text = Strings.PAUSE_DISABLE_JOYSTICK_PROMPTS;
        volumeBackButton = new TinyKeepButton(asset.getChildByName<MovieClip>("volumeLow"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset"));
        volumeBackButton.icon.x += 8;
        volumeBackButton.icon.y += 1;
        volumeBackButton.soundPath = "gui_front_slider_stereo";
        volumeBackButton.asset.x -= 62;
        volumeForwardButton = new TinyKeepButton(asset.getChildByName<MovieClip>("volumeHigh"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset"));
        volumeForwardButton.icon.x += 12;
        volumeForwardButton.icon.y += 1;
        volumeForwardButton.soundPath = "gui_front_slider_stereo";
        volumeForwardButton.asset.x -= 157;
        asset.getChildByName<TextField>("volumeLabel").text = Strings.PAUSE_VOLUME;
        asset.getChildByName<TextField>("volumeValueLabel").text = "0";
        asset.getChildByName<TextField>("volumeValueLabel").x -= 210;
        // Volume and music run from 0 to 10 in tenths of full level.
        volumeSelector = new Selector(volumeBackButton, volumeForwardButton, 0, 10);
        volumeSelector.valueChanged.add(volumeChangedHandler);
        volumeSelector.wrap = false;
        musicBackButton = new TinyKeepButton(asset.getChildByName<MovieClip>("musicLow"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "BackArrowIconAsset"));
        musicBackButton.icon.x += 8;
        musicBackButton.icon.y += 1;
        musicBackButton.soundPath = "gui_front_slider_stereo";
        musicBackButton.asset.x -= 62;
        musicForwardButton = new TinyKeepButton(asset.getChildByName<MovieClip>("musicHigh"), "grey", 70, 54, string.Empty, 0, new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "ForwardArrowIconAsset"));
        musicForwardButton.icon.x += 12;
        musicForwardButton.icon.y += 1;
        musicForwardButton.soundPath = "gui_front_slider_stereo";
        musicForwardButton.asset.x -= 157;
        asset.getChildByName<TextField>("musicLabel").text = Strings.PAUSE_MUSIC;
        asset.getChildByName<TextField>("musicValueLabel").text = "0";
        asset.getChildByName<TextField>("musicValueLabel").x -= 210;
        musicSelector = new Selector(musicBackButton, musicForwardButton, 0, 10);
        musicSelector.valueChanged.add(musicChangedHandler);
        musicSelector.wrap = false;
        // Loads the current scene state into every control and caches chaseCamera and gameInput,
        // which the change handlers use later.
        refresh();
        cancelButton.asset.addEventListener(MouseEvent.CLICK, (CEvent e) =>
        {
            closeCurrentDropdown();
            cancelSignal.dispatch();
        });
        // Resolution and fullscreen are applied inside a coroutine so that applyChanges can wait a
        // frame before signalling.
        applyButton.asset.addEventListener(MouseEvent.CLICK, (CEvent e) =>
        {
            closeCurrentDropdown();
            CR.getInstance().startCoroutine(applyChanges, 0f, false);
        });
        // Only flips the stored flag and the mark; the screen does not change until Apply compares
        // this flag with Screen.fullScreen.
        fullscreenCheckbox.asset.addEventListener(MouseEvent.CLICK, (CEvent e) =>
        {
            closeCurrentDropdown();
            fullscreen = !fullscreen;
            if (fullscreen)
            {
                fullscreenCheckbox.buttonCopy.text = "X";
            }
            else
            {
                fullscreenCheckbox.buttonCopy.text = string.Empty;
            }
        });
        // rotationDamping 7 means smoothing on and 1000 means off. refresh treats only an exact 7
        // as on, so changing either number here means changing the check in refresh too.
        cameraSmoothingCheckbox.asset.addEventListener(MouseEvent.CLICK, (CEvent e) =>
        {
            closeCurrentDropdown();
            cameraSmoothing = !cameraSmoothing;
            if (cameraSmoothing)
            {
                cameraSmoothingCheckbox.buttonCopy.text = "X";
                chaseCamera.GetComponent<SmoothFollow>().rotationDamping = 7;
                PlayerPrefs.SetString("cameraSmoothing", "true");
            }
            else
            {
                cameraSmoothingCheckbox.buttonCopy.text = string.Empty;
                chaseCamera.GetComponent<SmoothFollow>().rotationDamping = 1000;
                PlayerPrefs.SetString("cameraSmoothing", "false");
            }
        });
        // Sets the global Shake.shakeEnabled flag and saves it as the string "true" or "false"
        // under "shake".
        shakeCheckbox.asset.addEventListener(MouseEvent.CLICK, (CEvent e) =>
        {
            closeCurrentDropdown();
            shakeEnabled = !shakeEnabled;
            if (shakeEnabled)
            {
                shakeCheckbox.buttonCopy.text = "X";
                Shake.shakeEnabled = true;
                PlayerPrefs.SetString("shake", "true");
            }
            else
            {
                shakeCheckbox.buttonCopy.text = string.Empty;
                Shake.shakeEnabled = false;
                PlayerPrefs.SetString("shake", "false");
            }
        });
        // The joystick flag is set before the guide and compass are repopulated, so they rebuild
        // using the new value.
        disableJoystickPromptsCheckbox.asset.addEventListener(MouseEvent.CLICK, (CEvent e) =>
        {
            closeCurrentDropdown();
            disableJoystickPrompts = !disableJoystickPrompts;
            if (disableJoystickPrompts)
            {
                disableJoystickPromptsCheckbox.buttonCopy.text = "X";
                GameObject.Find("+Main").GetComponent<_TinyKeepMain>().disableJoystick = true;
                PlayerPrefs.SetString("disableJoystickPrompts", "true");
                GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>().game.guide.populateGuide();
                GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>().game.hud.compass.populate();
            }
            else
            {
                disableJoystickPromptsCheckbox.buttonCopy.text = string.Empty;
                GameObject.Find("+Main").GetComponent<_TinyKeepMain>().disableJoystick = false;
                PlayerPrefs.SetString("disableJoystickPrompts", "false");
                GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>().game.guide.populateGuide();
                GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>().game.hud.compass.populate();
            }
        });

        // Each assignment sets where a directional input moves focus from that button. The links
        // are not all symmetric: both mouse arrows go down to cameraSmoothingCheckbox, but its up
        // link returns only to mouseBackButton.
        resBackButton.right = resForwardButton;
        resBackButton.down = fullscreenCheckbox;
        resForwardButton.left = resBackButton;
        resForwardButton.right = mouseBackButton;
        resForwardButton.down = gammaForwardButton;
        fullscreenCheckbox.up = resBackButton;
        fullscreenCheckbox.down = gammaBackButton;
        fullscreenCheckbox.right = cameraSmoothingCheckbox;
        gammaBackButton.up = fullscreenCheckbox;
        gammaBackButton.right = gammaForwardButton;
        gammaBackButton.down = volumeBackButton;
        gammaForwardButton.left = gammaBackButton;
        gammaForwardButton.up = resForwardButton;
        gammaForwardButton.down = volumeForwardButton;
        gammaForwardButton.right = shakeCheckbox;
        mouseBackButton.left = resForwardButton;
        mouseBackButton.down = cameraSmoothingCheckbox;
        mouseBackButton.right = mouseForwardButton;
        mouseForwardButton.left = mouseBackButton;
        mouseForwardButton.down = cameraSmoothingCheckbox;
        cameraSmoothingCheckbox.up = mouseBackButton;
        cameraSmoothingCheckbox.left = fullscreenCheckbox;
        cameraSmoothingCheckbox.down = shakeCheckbox;
        shakeCheckbox.up = cameraSmoothingCheckbox;
        shakeCheckbox.left = gammaForwardButton;
        shakeCheckbox.down = disableJoystickPromptsCheckbox;
        disableJoystickPromptsCheckbox.up = shakeCheckbox;
        disableJoystickPromptsCheckbox.left = volumeForwardButton;
        disableJoystickPromptsCheckbox.down = customizeControlsButton;
        customizeControlsButton.up = disableJoystickPromptsCheckbox;
        customizeControlsButton.left = musicForwardButton;
        customizeControlsButton.down = applyButton;
        customizeControlsButton.once = true;
        volumeBackButton.up = gammaBackButton;
        volumeBackButton.right = volumeForwardButton;
        volumeBackButton.down = musicBackButton;
        volumeForwardButton.left = volumeBackButton;
        volumeForwardButton.up = gammaForwardButton;
        volumeForwardButton.down = musicForwardButton;
        volumeForwardButton.right = disableJoystickPromptsCheckbox;
        musicBackButton.up = volumeBackButton;
        musicBackButton.right = musicForwardButton;
        musicBackButton.down = cancelButton;
        musicForwardButton.left = musicBackButton;
        musicForwardButton.up = volumeForwardButton;
        musicForwardButton.down = cancelButton;
        musicForwardButton.right = customizeControlsButton;
        cancelButton.up = musicForwardButton;
        cancelButton.right = applyButton;
        cancelButton.once = true;
        applyButton.up = customizeControlsButton;
        applyButton.left = cancelButton;
        customizeControlsButton.asset.addEventListener(MouseEvent.CLICK, (CEvent e) =>
        {
            controlsSignal.dispatch();
        });

        // On mobile, the resolution arrows, fullscreen box and joystick-prompt box ignore the
        // mouse and are drawn at half alpha, along with the related labels.
        if (_TinyKeepMain.isMobile())
        {
            resForwardButton.asset.mouseEnabled = false;
            resForwardButton.asset.alpha = 0.5f;
            resBackButton.asset.mouseEnabled = false;
            resBackButton.asset.alpha = 0.5f;
            asset.getChildByName<TextField>("resValueLabel").alpha = 0.5f;
            fullscreenCheckbox.asset.mouseEnabled = false;
            fullscreenCheckbox.asset.alpha = 0.5f;
            disableJoystickPromptsCheckbox.asset.mouseEnabled = false;
            disableJoystickPromptsCheckbox.asset.alpha = 0.5f;
            asset.getChildByName<TextField>("disableJoystickLabel").alpha = 0.5f;
        }
    }

    /// <summary>
    /// A button is preselected only when joystick input is active, and it is Apply; with any other
    /// input nothing gets focus here.
    /// </summary>
    public void init()
    {
        if (GameInput.isJoystick())
        {
            gui.selectButton(applyButton, false, false);
        }
    }

    /// <summary>
    /// Reads values from live scene objects, not from PlayerPrefs, so the panel shows what is
    /// applied now. Any fullscreen toggle that was never applied is discarded.
    /// </summary>
    public void refresh()
    {
        chaseCamera = GameObject.Find("Chase Camera");
        // Turns the gamma value back into a step: 1.0 divided by 0.1 gives 10, shown as "10 / 20";
        // 0.84 gives 8.4, which rounds to 8.
        currentGamma = Mathf.RoundToInt(chaseCamera.GetComponent<CC_BrightnessContrastGamma>().gamma / 0.1f);
        gammaSelector.currentValue = currentGamma;
        asset.getChildByName<TextField>("gammaValueLabel").text = currentGamma + " / 20";
        gameInput = GameObject.Find("+Main").GetComponent<GameEngine>().gameInput;
        // Only the X sensitivity is read, and it is rounded; for example, 3.6 shows as 4.
        mouseSelector.currentValue = Mathf.RoundToInt(gameInput.mouseXSensitivity);
        asset.getChildByName<TextField>("mouseValueLabel").text = mouseSelector.currentValue + " / 10";
        // Listener volume is scaled to tenths; for example, 0.73 becomes 7.3, which rounds to 7,
        // shown as "7 / 10".
        volumeSelector.currentValue = Mathf.RoundToInt(AudioListener.volume * 10);
        asset.getChildByName<TextField>("volumeValueLabel").text = volumeSelector.currentValue + " / 10";
        musicSelector.currentValue = Mathf.RoundToInt(soundPlayer.musicVolume * 10);
        asset.getChildByName<TextField>("musicValueLabel").text = musicSelector.currentValue + " / 10";
        // Selects the first name that matches the current screen size. If nothing matches, the
        // selector keeps its previous value.
        for (int i = 0; i < resolutionNames.Count; i++)
        {
            if (Screen.width + "x" + Screen.height == resolutionNames[i])
            {
                resSelector.setValue(i);
                break;
            }
        }
        // With a single entry, such as the fallback list, index 0 is forced even though its name
        // may no longer match the screen.
        if (resolutionNames.Count == 1)
        {
            resSelector.setValue(0);
        }
        if (Screen.fullScreen)
        {
            fullscreen = true;
            fullscreenCheckbox.buttonCopy.text = "X";
        }
        else
        {
            fullscreen = false;
            fullscreenCheckbox.buttonCopy.text = string.Empty;
        }
        if (Shake.shakeEnabled)
        {
            shakeEnabled = true;
            shakeCheckbox.buttonCopy.text = "X";
        }
        else
        {
            shakeEnabled = false;
            shakeCheckbox.buttonCopy.text = string.Empty;
        }
        if (GameObject.Find("+Main").GetComponent<_TinyKeepMain>().disableJoystick)
        {
            disableJoystickPrompts = true;
            disableJoystickPromptsCheckbox.buttonCopy.text = "X";
        }
        else
        {
            disableJoystickPrompts = false;
            disableJoystickPromptsCheckbox.buttonCopy.text = string.Empty;
        }
        // Compares against exactly 7, the value the smoothing checkbox writes when switched on.
        if (chaseCamera.GetComponent<SmoothFollow>().rotationDamping == 7)
        {
            cameraSmoothing = true;
            cameraSmoothingCheckbox.buttonCopy.text = "X";
        }
        else
        {
            cameraSmoothing = false;
            cameraSmoothingCheckbox.buttonCopy.text = string.Empty;
        }
    }

    /// <summary>
    /// Only updates the label; the resolution itself changes in applyChanges.
    /// </summary>
    void resChangedHandler(params object[] args)
    {
        TextField resValueLabel = asset.getChildByName<TextField>("resValueLabel");
        resValueLabel.text = resolutionNames[resSelector.currentValue];
        // Centres the label over the span from the back arrow's x to the forward arrow's x plus
        // 70, the number both arrow buttons were created with. Example: back at 100 and forward at
        // 300 give 100 + (370 - 100) * 0.5 = 235, so an 80-wide label goes at 195.
        resValueLabel.x = resBackButton.asset.x + (resForwardButton.asset.x + 70f - resBackButton.asset.x) * 0.5f - resValueLabel.width * 0.5f;
    }

    void gammaChangedHandler(params object[] args)
    {
        closeCurrentDropdown();
        // Example: step 12 sets gamma to 1.2, shows "12 / 20", and saves the integer 12, not 1.2,
        // under "gamma".
        currentGamma = gammaSelector.currentValue;
        chaseCamera.GetComponent<CC_BrightnessContrastGamma>().gamma = currentGamma * 0.1f;
        asset.getChildByName<TextField>("gammaValueLabel").text = currentGamma + " / 20";
        PlayerPrefs.SetInt("gamma", currentGamma);
    }

    void mouseChangedHandler(params object[] args)
    {
        closeCurrentDropdown();
        // Only the X axis sensitivity is set; the saved value is the whole-number step.
        gameInput.mouseXSensitivity = mouseSelector.currentValue;
        asset.getChildByName<TextField>("mouseValueLabel").text = mouseSelector.currentValue + " / 10";
        PlayerPrefs.SetInt("mouseSensitivity", mouseSelector.currentValue);
    }

    void volumeChangedHandler(params object[] args)
    {
        closeCurrentDropdown();
        // Dividing by 10f keeps the result fractional: step 7 gives 0.7, where integer division
        // would give 0.
        AudioListener.volume = volumeSelector.currentValue / 10f;
        asset.getChildByName<TextField>("volumeValueLabel").text = volumeSelector.currentValue + " / 10";
        PlayerPrefs.SetInt("globalVolume", volumeSelector.currentValue);
    }

    void musicChangedHandler(params object[] args)
    {
        closeCurrentDropdown();
        // Music goes through the SoundPlayer rather than the listener, so it scales separately
        // from the overall volume above.
        soundPlayer.musicVolume = musicSelector.currentValue / 10f;
        asset.getChildByName<TextField>("musicValueLabel").text = musicSelector.currentValue + " / 10";
        PlayerPrefs.SetInt("musicVolume", musicSelector.currentValue);
    }

    void dropDownOpenedHandler(params object[] args)
    {
        closeCurrentDropdown();
        // The `as` cast turns an argument that is not a DropdownBox into null. The previous
        // dropdown is closed before the new one is stored.
        currentDropdown = args[0] as DropdownBox;
    }

    void closeCurrentDropdown()
    {
        // The reference is not cleared after closing, so later calls close the same box again.
        if (currentDropdown != null)
        {
            currentDropdown.closeWindow(false);
        }
    }

    IEnumerator applyChanges()
    {
        // Skips SetResolution when both the chosen size and the fullscreen flag already match the
        // screen.
        if (resolutionNames[resSelector.currentValue] != Screen.width + "x" + Screen.height || Screen.fullScreen != fullscreen)
        {
            // Splits the name at its "x": "1280x720" gives 1280 from the text before the x and 720
            // from the text after it.
            int resWidth = int.Parse(resolutionNames[resSelector.currentValue].Substring(0, resolutionNames[resSelector.currentValue].IndexOf("x")));
            int resHeight = int.Parse(resolutionNames[resSelector.currentValue].Substring(resolutionNames[resSelector.currentValue].IndexOf("x") + 1));
            // The refresh rate comes from the parallel list at the same index, which is 60 for the
            // fallback entry.
            Screen.SetResolution(resWidth, resHeight, fullscreen, refreshRates[resSelector.currentValue]);
        }

        // Waits one frame, so applySignal listeners run on a later frame than the SetResolution
        // call.
        yield return null;
        applySignal.dispatch();
    }
}
