/*
 * Drives the title menu through Player's scripted lines of waits, clicks and typing. It then
 * checks the effects on PlayerPrefs, the continue file, the Chase Camera, the +Main object and
 * Host. Each test points the data folder and the continue path at its own temporary directory.
 * Console output is captured in log until Dispose restores the original writer.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class TitleTests : IDisposable {
	/// <summary>
	/// A new GUID per instance keeps the folders apart, since xUnit creates one instance per test.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "title-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	readonly TextWriter stdout = Console.Out;

	public TitleTests() {
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		// Read once per process by the game, so each test points it at its own folder.
		Paths.CONTINUE = Path.Combine(dir, "continue.dat");
		// Capturing output lets a test look for the key setup message.
		Console.SetOut(log);
		Host.Reset();
	}

	public void Dispose() {
		Console.SetOut(stdout);
	}

	// Launches, skips the intro with a click and waits for the menu, then plays the lines.
	void menu(params string[] lines) {
		Host.SceneBuilder = Scene0.Build;
		Host.LoadScene0();
		foreach (string line in new[] { "wait 2.5", "click bgScene", "wait 2.5" }) {
			Player.Input(line);
		}
		foreach (string line in lines) {
			Player.Input(line);
		}
	}

	/// <summary>
	/// Writes a binary Appearance at level 2 named Cy, which ContinueResumesTheSavedGame expects to
	/// load as a Prison2Level with that name.
	/// </summary>
	void save(bool continueGame) {
		using (FileStream file = File.Create(Paths.CONTINUE)) {
			new BinaryFormatter().Serialize(file, new Appearance { continueGame = continueGame, level = 2, playerName = "Cy" });
		}
	}

	[Fact]
	public void LaunchSetsTheLinuxKeys() {
		Host.SceneBuilder = Scene0.Build;
		Host.LoadScene0();
		Player.Input("wait 1");
		Assert.Contains("Setting default keys for Linux!", log.ToString());
	}

	[Fact]
	public void AClickEndsTheIntroAndShowsTheMenu() {
		menu();
		// Full alpha with mouse children enabled means the buttons are both visible and clickable.
		Assert.Equal(1f, Player.Find("menuButtons").alpha);
		Assert.True(Player.Find("menuButtons").mouseChildrenEnabled);
	}

	[Fact]
	public void BeginWritesTheProfile() {
		menu("click button2", "wait 4", "click textInput", "type Ann", "click beginButton", "wait 2.5");
		Assert.Equal("true", PlayerPrefs.GetString("played"));
		Assert.Equal("Ann", PlayerPrefs.GetString("name"));
		// The camera flies out through iTween before the game loads.
		Assert.True((new Vector3(-0.7f, 0.8f, 0f) - GameObject.Find("Chase Camera").transform.position).magnitude < 0.01f);
	}

	[Fact]
	public void ALockedStartLevelKeepsBeginIdle() {
		menu("click button2", "wait 4", "click levelForwardButton", "click beginButton", "wait 3");
		Assert.False(PlayerPrefs.HasKey("played"));
		// +Main is expected to exist but to carry no GameEngine, since the game never started.
		Assert.Null(GameObject.Find("+Main").GetComponent<GameEngine>());
	}

	[Fact]
	public void ResetDataClearsPrefsAndTheSave() {
		PlayerPrefs.SetString("played", "true");
		PlayerPrefs.SetInt("deaths", 3);
		PlayerPrefs.Save();
		save(false);
		Host.Reset();
		// Reset is clicked twice before the prefs and the save are expected to be gone.
		menu("click button4", "wait 2", "click resetButton", "click resetButton");
		Assert.False(PlayerPrefs.HasKey("deaths"));
		Assert.False(File.Exists(Paths.CONTINUE));
	}

	[Fact]
	public void ContinueResumesTheSavedGame() {
		save(true);
		menu("click button1", "wait 2");
		Level level = GameObject.Find("+Main").GetComponent<GameEngine>().level;
		Assert.IsType<Prison2Level>(level);
		Assert.Equal("Cy", level.appearance.playerName);
	}

	[Fact]
	public void QuitStopsThePlayer() {
		menu("click button5");
		Assert.True(Host.QuitRequested);
	}
}
