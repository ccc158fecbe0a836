/*
 * Shows a message on a parchment panel centered on screen, with an optional sketch below the text.
 * show sizes the nine-slice parchment around the text and fades the text in. hide fades the text
 * out and sets the parchment back to its 220 square closed size. A per-frame handler keeps the
 * parchment centered at whatever size it has, and stage resizes re-fit it only while the letter is
 * open.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public class Letter {
    private const float PARCHMENT_CLOSED_SIZE = 220;
    private const float PARCHMENT_INNER_MARGIN = 80;

    public MovieClip asset;
    private NineSliceMovieClip parchment;
    private bool isOpen;
    private TextField letterCopy;
    private MovieClip sketch;

    public Letter (MovieClip asset)
    {
        this.asset = asset;
        parchment = new NineSliceMovieClip(asset.getChildByName<MovieClip>("parchment"), "fourCorner");
        parchment.asset.alpha = 0;
        parchment.setSize(PARCHMENT_CLOSED_SIZE, PARCHMENT_CLOSED_SIZE, false, 0, 0);

        letterCopy = asset.getChildByName<TextField>("letterCopy");
        letterCopy.alpha = 0;

        asset.addEventListener(CEvent.ENTER_FRAME, enterFrameHandler);
        MovieClipOverlayCameraBehaviour.instance.stage.addEventListener(CEvent.RESIZE, delegate(CEvent e) {
            reposition();
        });
        reposition(false);
    }

    public void show(string copy, int sketchIndex = -1)
    {
        isOpen = true;
        letterCopy.text = copy;
        if(sketchIndex >= 0)
        {
            sketch = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "SketchAsset");
            // Sketch frames are 1-based, so index 0 shows frame 1; a negative index adds no
            // sketch.
            sketch.gotoAndStop(sketchIndex + 1);
            asset.addChild(sketch);
        }

        parchment.asset.alpha = 1;
        // The parchment is the text size plus an 80 margin on every side, so copy 400 by 200 gives
        // a 560 by 360 panel.
        parchment.setSize(letterCopy.width + PARCHMENT_INNER_MARGIN*2, letterCopy.height + PARCHMENT_INNER_MARGIN*2, false, 0, 0);

        Tween.to(letterCopy, .5f, "alpha", 1f, "delay", 0f);

        reposition(false);
        // Centers the parchment at once instead of waiting for the next frame; the handler ignores
        // its event, so null is fine here.
        enterFrameHandler(null);
    }

    public void hide()
    {
        // The isOpen guard makes a second hide do nothing.
        if(isOpen)
        {
            isOpen = false;
            Tween.to(letterCopy, .25f, "alpha", 0f, "delay", 0f);
            parchment.setSize(PARCHMENT_CLOSED_SIZE, PARCHMENT_CLOSED_SIZE, true, .25f, .5f);
        }
    }

    public void reposition(bool resizeParchment = true)
    {
        if(resizeParchment && isOpen)
        {
            parchment.setSize(letterCopy.width + PARCHMENT_INNER_MARGIN*2, letterCopy.height + PARCHMENT_INNER_MARGIN*2, false, 0, 0);
        }
        letterCopy.x = Screen.width * 0.5f - letterCopy.width * 0.5f;
        letterCopy.y = Screen.height * 0.5f - letterCopy.height * 0.5f;
        if(sketch != null)
        {
            sketch.x = Screen.width * 0.5f - sketch.width * 0.5f;
            // The bottom of the sketch sits 30 below the bottom of the text.
            sketch.y = letterCopy.y + letterCopy.height - sketch.height + 30;
        }
    }

    private void enterFrameHandler(CEvent e) {
        parchment.asset.x = Screen.width * 0.5f - parchment.asset.width * 0.5f;
        parchment.asset.y = Screen.height * 0.5f - parchment.asset.height * 0.5f;
    }

}
