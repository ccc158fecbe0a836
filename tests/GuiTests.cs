using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using Xunit;

public class GuiTests {

	public GuiTests() {
		System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", System.IO.Directory.CreateTempSubdirectory().FullName);
		Host.Reset();
		new GameObject("Main Camera").AddComponent<MovieClipOverlayCameraBehaviour>();
	}

	// Presses and releases the mouse on a clip as the player's "click" does; the events bubble up.
	static void click(DisplayObject d) {
		d.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_DOWN));
		d.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_UP));
		d.dispatchEvent(new MouseEvent(MouseEvent.CLICK));
	}

	static TinyKeepButton button() {
		return new TinyKeepButton(new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "TinyKeepButtonAsset"), "grey", 70, 54, string.Empty, 0);
	}

	[Fact]
	public void ClicksOnSelectorButtonsStepAndWrapTheValue() {
		TinyKeepButton back = button(), forward = button();
		Selector selector = new Selector(back, forward, 0, 2);
		List<object> heard = new List<object>();
		selector.valueChanged.add(args => heard.Add(args[0]));

		click(back.asset.getChildByName<MovieClip>("hitBox"));
		Assert.Equal(2, selector.currentValue);
		click(forward.asset.getChildByName<MovieClip>("hitBox"));
		Assert.Equal(0, selector.currentValue);
		Assert.Equal(new object[] { 2, 0 }, heard);
	}

	[Fact]
	public void ALetterFadesInWhileTheGameIsFrozen() {
		Letter letter = new Letter(new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "LetterAsset"));
		Time.timeScale = 0;
		letter.show("Dear Ann");
		Host.Run(0.5f);
		Assert.Equal(1f, letter.asset.getChildByName<TextField>("letterCopy").alpha);
	}
}
