/*
 * Fills a controls guide clip with localized labels for the current input setup and centers it on
 * screen. The constructor picks the layout once and positions the clip once. reposition can be
 * called again later to re-center the clip after a screen size change.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public class GuideScreen {
    public MovieClip asset;

    public GuideScreen(MovieClip asset) {
        this.asset = asset;
        populateGuide();
        reposition();
    }

    /// <summary>
    /// Chooses one of three frames: frame 1 without a joystick, frame 2 for a joystick off mobile,
    /// and frame 3 for a joystick on mobile. Each branch switches frame before looking up labels,
    /// so the lookups run against that frame's children.
    /// </summary>
    public void populateGuide() {
        if(GameInput.isJoystick()) {
            if(_TinyKeepMain.isMobile()) {
                // The mobile layout uses the literal text "Help" for interactLabel instead of the
                // interact string used by the other two layouts.
                asset.gotoAndStop(3);
                (asset.getChildByName<TextField>("sprintLabel")).text = Strings.TUTORIAL_SPRINT;
                (asset.getChildByName<TextField>("blockLabel")).text = Strings.TUTORIAL_BLOCK;
                (asset.getChildByName<TextField>("moveLabel")).text = Strings.TUTORIAL_MOVE;
                (asset.getChildByName<TextField>("attackLabel")).text = Strings.TUTORIAL_ATTACK;
                (asset.getChildByName<TextField>("mapLabel")).text = Strings.TUTORIAL_MAP;
                (asset.getChildByName<TextField>("interactLabel")).text = "Help";
                (asset.getChildByName<TextField>("jumpLabel")).text = Strings.TUTORIAL_JUMP;
                (asset.getChildByName<TextField>("specialLabel")).text = Strings.TUTORIAL_SPECIAL;
                (asset.getChildByName<TextField>("lookLabel")).text = Strings.TUTORIAL_LOOK;
            } else {
                asset.gotoAndStop(2);
                (asset.getChildByName<TextField>("sprintLabel")).text = Strings.TUTORIAL_SPRINT;
                (asset.getChildByName<TextField>("blockLabel")).text = Strings.TUTORIAL_BLOCK;
                (asset.getChildByName<TextField>("moveLabel")).text = Strings.TUTORIAL_MOVE;
                (asset.getChildByName<TextField>("attackLabel")).text = Strings.TUTORIAL_ATTACK;
                (asset.getChildByName<TextField>("mapLabel")).text = Strings.TUTORIAL_MAP;
                (asset.getChildByName<TextField>("interactLabel")).text = Strings.TUTORIAL_INTERACT;
                (asset.getChildByName<TextField>("jumpLabel")).text = Strings.TUTORIAL_JUMP;
                (asset.getChildByName<TextField>("specialLabel")).text = Strings.TUTORIAL_SPECIAL;
                (asset.getChildByName<TextField>("lookLabel")).text = Strings.TUTORIAL_LOOK;
            }
        } else {
            // The keyboard and mouse frame sets eight labels and leaves lookLabel untouched,
            // unlike the two joystick frames.
            asset.gotoAndStop(1);
            (asset.getChildByName<TextField>("sprintLabel")).text = Strings.TUTORIAL_SPRINT;
            (asset.getChildByName<TextField>("blockLabel")).text = Strings.TUTORIAL_BLOCK;
            (asset.getChildByName<TextField>("moveLabel")).text = Strings.TUTORIAL_MOVE;
            (asset.getChildByName<TextField>("attackLabel")).text = Strings.TUTORIAL_ATTACK;
            (asset.getChildByName<TextField>("mapLabel")).text = Strings.TUTORIAL_MAP;
            (asset.getChildByName<TextField>("interactLabel")).text = Strings.TUTORIAL_INTERACT;
            (asset.getChildByName<TextField>("jumpLabel")).text = Strings.TUTORIAL_JUMP;
            (asset.getChildByName<TextField>("specialLabel")).text = Strings.TUTORIAL_SPECIAL;
        }
    }

    /// <summary>
    /// Puts the asset's registration point at the screen center, for example (960, 540) on a
    /// 1920x1080 screen; how the art sits around that point depends on the clip.
    /// </summary>
    public void reposition() {
        asset.x = Screen.width * 0.5f;
        asset.y = Screen.height * 0.5f;
    }
}
