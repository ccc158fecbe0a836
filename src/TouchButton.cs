/*
 * Gives a two-frame clip press feedback: makeButton shows frame 1, switches to frame 2 on mouse
 * down, and returns to frame 1 on mouse up or leave.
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

public class TouchButton {
    
	public TouchButton () {}

    public static void makeButton (MovieClip button) {

        button.gotoAndStop(1);

        // Each call adds fresh listeners that capture the clip, so calling it twice on one clip
        // doubles them.
        button.addEventListener(MouseEvent.MOUSE_UP, delegate(CEvent e) { button.gotoAndStop(1); });
        button.addEventListener(MouseEvent.MOUSE_LEAVE, delegate(CEvent e) { button.gotoAndStop(1); });
        button.addEventListener(MouseEvent.MOUSE_DOWN, delegate(CEvent e) { button.gotoAndStop(2); });
    }
}
