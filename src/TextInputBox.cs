/*
 * Wraps a text field in a nine-slice frame sized by the caller. Pressing the field clears it. On
 * mobile, pressing also hides the field and opens the touch keyboard, and a per-frame poll copies
 * the result back.
 */
using UnityEngine;
using System;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;

public class TextInputBox {

	public MovieClip asset;
	public TextField textInput;

	private NineSliceMovieClip frame;
	private TouchScreenKeyboard keyboard;

	public TextInputBox(MovieClip asset, float width, float height, string defaultText = "", int maxChars = int.MaxValue) {

		this.asset = asset;

		frame = new NineSliceMovieClip(asset.getChildByName<MovieClip>("frame"), "standardFrame");
		frame.setSize(width, height);

		textInput = asset.getChildByName<TextField>("textInput");
		// This centres the field vertically in the frame, 1 pixel lower. A 40-high frame and a
		// 20-high field give y = 11.
		textInput.y = frame.asset.height * 0.5f - textInput.height * 0.5f + 1;
		textInput.text = defaultText;
		textInput.maxChars = maxChars;

		if (_TinyKeepMain.isMobile()) {
			textInput.addEventListener(CEvent.ENTER_FRAME, enterFrameHandler);
		}

		textInput.addEventListener(MouseEvent.MOUSE_DOWN, delegate(CEvent e) {
			// Every press discards the default text and any earlier input.
			this.textInput.text = string.Empty;
			if (_TinyKeepMain.isMobile()) {	
				this.textInput.visible = false;
				// The keyboard starts empty, and its text replaces the field only when it closes
				// with done.
				this.keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, false);
			}
		});
	}
	
	public string getText() {
		// Whitespace is trimmed only in the returned copy; the field keeps it.
		return textInput.text.Trim();
	}

	/// <summary>
	/// Polled each frame on mobile only. When the keyboard closes the field is shown again; the
	/// typed text is copied back only if it closed with done.
	/// </summary>
	void enterFrameHandler(CEvent e) {
		if (this.keyboard != null) {
			if (this.keyboard.active) {
				this.textInput.text = string.Empty;
			} else {
				if (this.keyboard.done) {
					this.textInput.text = this.keyboard.text;
				}
				this.textInput.visible = true;
				this.keyboard = null;
			}
		}
	}
}
