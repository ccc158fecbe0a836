// The start: builds scene 0, then turns each line of standard input into keys, clicks, typing or waiting.
using UnityEngine;

public static class Program {
	public static void Main() {
		Host.Reset();
		Host.SceneBuilder = Scene0.Build;
		Host.LoadScene0();
		string line;
		while (!Host.QuitRequested && (line = System.Console.ReadLine()) != null) {
			Player.Input(line);
		}
	}
}
