/*
 * Builds a touch directional pad as a display container holding two clips from the UI swf: the pad
 * graphic and the nub.
 */
using pumpkin.geom;
using pumpkin.display;
using pumpkin.events;
using pumpkin.events.types;
using pumpkin.errors;
using pumpkin.text;
using pumpkin.net;
using pumpkin.net.types;
using pumpkin.utils;

public class Dpad {

    public MovieClip dpad;
    public MovieClip nub;

    public DisplayObjectContainer container = new DisplayObjectContainer();

	public Dpad () {

        // the dpad
        dpad = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "TouchDpadAsset");
        container.addChild(dpad);

        // the nub
        nub = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "TouchNubAsset");
        // The nub is added after the pad, so it draws above it in the container.
        container.addChild(nub);
    }
}
