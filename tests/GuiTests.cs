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
		// Each call makes a new blank asset, so the two buttons in the selector test have separate
		// hitBox children.
		return new TinyKeepButton(new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "TinyKeepButtonAsset"), "grey", 70, 54, string.Empty, 0);
	}

	[Fact]
	public void ClicksOnSelectorButtonsStepAndWrapTheValue() {
		TinyKeepButton back = button(), forward = button();
		Selector selector = new Selector(back, forward, 0, 2);
		List<object> heard = new List<object>();
		// Records args[0], the new value, on every change, so heard lists the values in order.
		selector.valueChanged.add(args => heard.Add(args[0]));

		// Back gives 2, then forward gives 0, the two ends of the 0 to 2 range, so each click
		// crosses the wrap and heard ends up as 2 then 0.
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

	// The Strings fields whose text starts a message (MessageScreen reads a colour or prompt part first).
	static readonly string[] messageStarts = {
		"EXIT_UNLOCKED", "OBJECTIVE_1", "FOOD_DROP_2", "FOOD_DROP_1", "SHRINE_EMPTY", "SHRINE_PAID",
		"BUFF_USE", "LOOT_ACQUIRED", "PRISONER_RELEASED", "PRISONER_USELESS", "LOOT_EMPTY",
		"MAGGIE_SWORD_STUCK", "TIME_TAKEN", "TIME_TAKEN_2", "MAGGIE_DEAD", "MAGGIE_REVENGE",
		"CAULDRON_DIP2", "CAULDRON_DIP", "CAULDRON_DESC", "INVASION_COUNTDOWN", "INVASION_BEGUN",
		"LOOT_KEY", "TUTORIAL_PLUS", "TUTORIAL_MAGGIE_PLUS", "TUTORIAL_PRISON1", "TUTORIAL_PRISON2",
		"TUTORIAL_MATRIX", "MAGGIE_HURT", "BOSS_DEFEATS", "PRISONER_FOLLOWER", "BLAST_DOOR_GRANT",
		"BLAST_DOOR_DENY", "PEDESTAL_SWORD_ERROR", "PEDESTAL_SWORD_RELEASED", "ZONE_YOUR",
		"ZONE_LOCKED_DOOR", "MAGGIE_LOOP", "MAGGIE_STEAL", "MAGGIE_BETRAYAL", "DEATH_NOTES", "WIN_NOTES",
		"PRISON1_CHAPTER", "PRISON2_CHAPTER", "PRISON3_CHAPTER", "OVERGROWN1_CHAPTER",
		"OVERGROWN2_CHAPTER", "OVERGROWN3_CHAPTER", "DESOLATION1_CHAPTER", "DESOLATION2_CHAPTER",
		"HELL1_CHAPTER", "MAGGIE1_CHAPTER", "PRISON4_CHAPTER", "PRISON5_CHAPTER", "PRISON6_CHAPTER",
		"OVERGROWN4_CHAPTER", "OVERGROWN5_CHAPTER", "OVERGROWN6_CHAPTER", "DESOLATION3_CHAPTER",
		"DESOLATION4_CHAPTER", "HELL2_CHAPTER", "MAGGIE2_CHAPTER", "SHOP_CHAPTER", "BEDROOM_CHAPTER"
	};

	[Fact]
	public void EveryShippedStringThatStartsAMessageCanBePosted() {
		Strings.populate("en");
		MessageScreen messages = new MessageScreen(new DisplayObjectContainer());
		foreach (string field in messageStarts) {
			object value = typeof(Strings).GetField(field).GetValue(null);
			// A field holds either a single string or a list of strings; both are posted. The test
			// passes if no post throws.
			foreach (string text in value as List<string> ?? new List<string> { (string)value }) {
				messages.postMessage(text, 1, 2, 0.5f, false, 0, false, 1);
			}
		}
	}
}
