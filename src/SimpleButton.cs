/*
 * makeButton gives a clip a hover state by showing frame 2 when the mouse enters and frame 1 when
 * it leaves.
 */
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;

public class SimpleButton {

	public SimpleButton() {		
	}

	public static void makeButton(MovieClip button) {
		button.addEventListener(MouseEvent.MOUSE_ENTER, delegate(CEvent e) {
			button.gotoAndStop(2);
		});

		button.addEventListener(MouseEvent.MOUSE_LEAVE, delegate(CEvent e) {
			button.gotoAndStop(1);
		});
	}
}
