/*
 * Drives the game's overlay UI from a Unity component. Start builds the stage layers, the custom
 * cursor and the title screen, and the title screen's start request is relayed through
 * startNewGameSignal. loadGameGUI then replaces the title screen with a GameGUI. Death and credits
 * schedule follow-up coroutines through CR that end in exitToMainMenuHandler, which starts the
 * game UI's exit and raises exitToMainMenuSignal. When a joystick is found at Start, LateUpdate
 * turns menu axes and the accept key into focus moves and clicks on currentSelectedButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using pumpkin.swf;
using pumpkin.utils;

public class TinyKeepGUIManager : MonoBehaviour {
    public GameGUI game;
    private Stage stage;
    public CustomMouseCursor mouse;
    private TitleScreen titleScreen;

    // The controller version moves one button for each signal receieved no matter how long it is held for.
    // These bool values track that and wait until the input returns to zero before being able to progress the selected button.
    private bool movedHorizontal;
    private bool movedVertical;

    /// <summary>
    /// Focus for controller navigation; while it is null, stick moves and accept presses do
    /// nothing.
    /// </summary>
    public TinyKeepButton currentSelectedButton;

    private bool updateController;
    /// <summary>
    /// When true, the next accept press on a focused, fully opaque button only clears this flag and
    /// does not push the button.
    /// </summary>
    private bool ignoreNext;

    public Signal startNewGameSignal = new Signal();
    public Signal returnToGameSignal = new Signal();
    public Signal exitToMainMenuSignal = new Signal();

    private DisplayObjectContainer hudContainer = new DisplayObjectContainer(); 
    /// <summary>
    /// Added to the stage before hudContainer in Start, so the HUD comes later in the display order
    /// than the game's modal screens.
    /// </summary>
    private DisplayObjectContainer modalContainer = new DisplayObjectContainer();

    public TinyKeepGUIManager () {}

    public void startNewGameHandler(params object[] args)
    {
        // Expects a Level as the first argument; a missing argument or one of a different type
        // throws when indexing or casting.
        startNewGameSignal.dispatch((Level)args[0]);
    }

    public void returnToGameHandler(params object[] args)
    {
        returnToGameSignal.dispatch();
    }

    /// <summary>
    /// Needs game to be set, since this writes to it and starts its exit coroutine with a 0
    /// argument before raising the signal.
    /// </summary>
    public void exitToMainMenuHandler(params object[] args)
    {
        Screen.lockCursor = false;
        game.removeMessages = true;
        CR.getInstance().startCoroutine(game.exit, 0);
        exitToMainMenuSignal.dispatch();
    }

    public void loadGameGUI(Level level)
    {
        // Needs titleScreen to still exist; it is cleared here, so a second call throws.
        titleScreen.closeTitleScreen();
        titleScreen = null;

        game = new GameGUI();
        game.init(level, this);
        modalContainer.addChild(game.container);
        hudContainer.addChild(game.hud.container);

        Screen.showCursor = false;
        Debug.Log("showcursorfalse");
        // Cursor locking is skipped on mobile; togglePause uses the same rule when unpausing.
        if(!_TinyKeepMain.isMobile())
        {
            Screen.lockCursor = true;
        }
        reposition();
    }

    public void togglePause(bool gamePaused)
    {
        // Pausing frees and shows the cursor; unpausing restores the hidden, locked state that
        // loadGameGUI sets.
        if(gamePaused) {
            Screen.showCursor = true;
            Screen.lockCursor = false;
        } else {
            Screen.showCursor = false;
            Debug.Log("showcursorfalse");
            if(!_TinyKeepMain.isMobile())
            {
                Screen.lockCursor = true;
            }
        }
        game.togglePauseScreen(gamePaused);
    }

    public void die(bool slow, double timeTaken = 0, bool dead = false)
    {
        game.toggleAutoMap(false);
        game.toggleGuide(false);
        game.disablePauseScreen();
        // Timings are scaled by Timing.SLOMO when slow is true. With slow false and timeTaken 0,
        // exit gets 2 and the follow-up gets 9; a positive timeTaken makes the follow-up 12.
        CR.getInstance().startCoroutine(game.exit, 2f*(slow?Timing.SLOMO:1f));
        game.die(slow, timeTaken);

        // When dead is true, the restart and exit menu is shown; otherwise the game goes straight
        // back through restartFromDeath.
        if(!dead)
        {
            CR.getInstance().startCoroutine(restartFromDeath, (9 + (timeTaken > 0 ? 3 : 0))*(slow?Timing.SLOMO:1f));
        }
        else
        {
            CR.getInstance().startCoroutine(showDeathMenu, (9 + (timeTaken > 0 ? 3 : 0))*(slow?Timing.SLOMO:1f));
        }
    }

    public void credits(bool maggieDead, bool finalCredits)
    {
        game.toggleAutoMap(false);
        game.toggleGuide(false);
        game.disablePauseScreen();
        CR.getInstance().startCoroutine(game.exit, 0);
        game.credits(maggieDead, finalCredits);
        // The time-taken display is scheduled 13.5 before the restart in both cases: 124.5 and 138
        // normally, or 130.1 and 143.6 when either flag is set.
        CR.getInstance().startCoroutine(game.hud.showCreditsTimeTaken, 124.5f + ((maggieDead || finalCredits) ? 5.6f : 0));
        CR.getInstance().startCoroutine(restartFromDeath, 138 + ((maggieDead || finalCredits) ? 5.6f : 0));
    }

    public void reset() {
        game.reset();
    }

    public void reposition() {
        // Does nothing until a game UI exists, so resizes during the title screen go nowhere here.
        if (game != null) {
            game.reposition();
        }
    }

    void Start() {
        BitmapTextField.globalPixelSnapping = 1;

        stage = MovieClipOverlayCameraBehaviour.instance.stage;

        stage.addChild(modalContainer);
        stage.addChild(hudContainer);

        mouse = gameObject.AddComponent<CustomMouseCursor>();
        mouse.asset = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "MouseCursorAsset");
        mouse.offset = new Vector2(-10, -10);
        // The cursor is added after both containers, so it comes last in the stage's display
        // order.
        stage.addChild(mouse.asset);
        mouse.init();

        titleScreen = new TitleScreen(new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "TitleScreenMainAsset"));
        // addOnce means only the first start request from the title screen is relayed.
        titleScreen.startNewGameSignal.addOnce(startNewGameHandler);
        titleScreen.init();

        modalContainer.addChild(titleScreen.asset);

        reposition();

        MovieClipOverlayCameraBehaviour.instance.stage.addEventListener(CEvent.RESIZE, delegate(CEvent e) {
            reposition();
        });

        // Controller handling is decided once here; a joystick connected later does not turn it
        // on.
        if(GameInput.isJoystick())
        {
            updateController = true;
        }
    }
    #region controller

    void LateUpdate() {
        if(updateController)
        {
            // Each axis is snapped to -1, 0 or 1 with a 0.5 threshold, so 0.7 becomes 1, 0.3
            // becomes 0 and -0.6 becomes -1.
            float v = cInput.GetAxis("MenuVertical");
            if (v > 0.5f) {
                v = 1.0f;
            } else if(v < -0.5f) {
                v = -1.0f;
            } else {
                v = 0.0f;
            }
            
            float h = cInput.GetAxis("MenuHorizontal");
            if (h > 0.5f) {
                h = 1.0f;
            } else if(h < -0.5f) {
                h = -1.0f;
            } else {
                h = 0.0f;
            }

            if(!movedHorizontal)
            {
                if(h != 0)
                {
                    // The flag is set even when there is no neighbour in that direction, so
                    // holding the stick never retries until the axis returns to 0.
                    movedHorizontal = true;

                    if(currentSelectedButton != null)
                    {
                        if(h == 1 && currentSelectedButton.right != null)
                        {
                            currentSelectedButton.deselectButton();
                            currentSelectedButton = currentSelectedButton.right;
                            currentSelectedButton.selectButton();
                        }
                        else if (h == -1 && currentSelectedButton.left != null)
                        {
                            currentSelectedButton.deselectButton();
                            currentSelectedButton = currentSelectedButton.left;
                            currentSelectedButton.selectButton();
                        }
                    }
                }
            }

            if(movedHorizontal)
            {
                if(h == 0)
                {
                    movedHorizontal = false;
                }
            }

            // Vertical runs after horizontal in the same frame, so a diagonal can move focus
            // twice: first sideways, then up or down.
            if(!movedVertical)
            {
                if(v != 0)
                {
                    movedVertical = true;

                    if(currentSelectedButton != null)
                    {
                        if(v == 1 && currentSelectedButton.up != null)
                        {
                            currentSelectedButton.deselectButton();
                            currentSelectedButton = currentSelectedButton.up;
                            currentSelectedButton.selectButton();
                        }
                        else if (v == -1 && currentSelectedButton.down != null)
                        {
                            currentSelectedButton.deselectButton();
                            currentSelectedButton = currentSelectedButton.down;
                            currentSelectedButton.selectButton();
                        }
                    }
                }
            }

            if(movedVertical)
            {
                if(v == 0)
                {
                    movedVertical = false;
                }
            }

            if(cInput.GetKeyDown("MenuAccept"))
            {
                // The exact alpha check blocks presses on buttons that are still fading in, such
                // as the death menu buttons during their fade.
                if(currentSelectedButton != null && currentSelectedButton.asset.alpha == 1)
                {
                    if(ignoreNext)
                    {
                        ignoreNext = false;
                    }
                    else
                    {
                        currentSelectedButton.push();
                        // After push, a synthetic CLICK runs the same listeners a mouse click
                        // would.
                        currentSelectedButton.asset.dispatchEvent(new MouseEvent(MouseEvent.CLICK));
                    }
                }
            }

            if(titleScreen != null)
            {
                // During the title intro, an accept press becomes a click on the whole stage. This
                // runs after the button check, so both can react to one press.
                if(titleScreen.isIntro && cInput.GetKeyDown("MenuAccept"))
                {
                    stage.dispatchEvent(new MouseEvent(MouseEvent.CLICK));
                }
            }
        }
    }

    /// <summary>
    /// button must not be null, since it is selected right after the old focus is cleared;
    /// deselecting first leaves only one button shown as selected.
    /// </summary>
    public void selectButton(TinyKeepButton button, bool sound = true, bool ignoreNext = false)
    {
        if(currentSelectedButton != null)
        {
            currentSelectedButton.deselectButton();
        }

        currentSelectedButton = button;
        currentSelectedButton.selectButton(sound);

        this.ignoreNext = ignoreNext;
    }
    #endregion

    /// <summary>
    /// Builds invisible restart and exit buttons 80 apart around the screen center, each tweened to
    /// full alpha over 1 with a 4 delay. Their up and down links let the controller move between
    /// them.
    /// </summary>
    private IEnumerator showDeathMenu()
    {
        Screen.showCursor = true;
        Screen.lockCursor = false;

        TinyKeepButton restart = new TinyKeepButton(new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "TinyKeepButtonAsset"), "grey", 250, 60, "Restart Game", -12);
        restart.asset.x = Screen.width * 0.5f - restart.asset.width * 0.5f;
        restart.asset.y = Screen.height * 0.5f - restart.asset.height * 0.5f - 40;
        restart.asset.alpha = 0;
        stage.addChild(restart.asset);
        Tween.to(restart.asset, 1, "alpha", 1f, "delay", 4f);

        TinyKeepButton exit = new TinyKeepButton(new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "TinyKeepButtonAsset"), "red", 250, 60, "Exit to Main Menu", -12);
        exit.asset.x = Screen.width * 0.5f - exit.asset.width * 0.5f;
        exit.asset.y = Screen.height * 0.5f - exit.asset.height * 0.5f + 40;
        exit.asset.alpha = 0;
        exit.up = restart;
        restart.down = exit;
        // Both handlers clear focus and hide the buttons rather than removing them. The exit
        // handler also clears the continuation fields before taking the same restartFromDeath
        // path.
        restart.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
            if(currentSelectedButton != null)
            {
                currentSelectedButton.deselectButton();
                currentSelectedButton = null;
            }
            restart.asset.visible = false;
            exit.asset.visible = false;
            CR.getInstance().startCoroutine(restartFromDeath);
        });
        exit.asset.addEventListener(MouseEvent.CLICK, delegate(CEvent e) {
            if(currentSelectedButton != null)
            {
                currentSelectedButton.deselectButton();
                currentSelectedButton = null;
            }
            restart.asset.visible = false;
            exit.asset.visible = false;
            _TinyKeepMain.continuation = false;
            _TinyKeepMain.continuationLevel = null;
            _TinyKeepMain.continuationAppearance = null;
            CR.getInstance().startCoroutine(restartFromDeath);
        });
        stage.addChild(exit.asset);
        Tween.to(exit.asset, 1, "alpha", 1f, "delay", 4f);

        Screen.showCursor = true;
        // Multiplying by Time.timeScale keeps this wait at about 4 real seconds: at a timeScale of
        // 0.25 it waits 1 scaled second, which takes 4 real seconds.
        yield return new WaitForSeconds(4 * Time.timeScale);

        if(GameInput.isJoystick())
        {
            // Joystick players get restart focused without a sound.
            selectButton(restart, false);
        }
        
        Screen.showCursor = true;
        yield return null;
    }

    private IEnumerator restartFromDeath()
    {
        exitToMainMenuHandler();
        yield return null;
    }
}
