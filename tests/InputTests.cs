/*
 * Checks key binding through cInput against a Host that builds Scene0, with each test given a
 * fresh temporary data folder before the Host is reset. A Jump rebinding must still hold after a
 * Host reset and a relaunch.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class InputTests {
	public InputTests() {
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory().FullName);
		Host.Reset();
		Host.SceneBuilder = Scene0.Build;
	}

	bool jumpAfter(KeyCode key) {
		Host.PressKey(key);
		Host.Frame();
		return cInput.GetKeyDown("Jump");
	}

	[Fact]
	public void LaunchBindsJumpToSpaceAndARebindingOutlivesARestart() {
		Host.LoadScene0();
		Host.Frame();
		Assert.True(jumpAfter(KeyCode.Space));

		// Rebinding slot 2 waits for the next key, and pressing K ends the scan.
		cInput.ChangeKey("Jump", 2);
		Host.PressKey(KeyCode.K);
		Host.Frame();
		Assert.False(cInput.scanning);

		Host.Reset();
		Host.LoadScene0();
		Host.Frame();
		Assert.Equal("K", cInput.GetText("Jump", 2));
		Assert.True(jumpAfter(KeyCode.K));
		Assert.False(jumpAfter(KeyCode.Space));
	}

	[Fact]
	public void StringsPopulateFillsTextAndListsFromTheJson() {
		Strings.populate("en");
		Assert.False(string.IsNullOrEmpty(Strings.STRAPLINE));
		Assert.NotEmpty(Strings.QUOTES);
	}
}
