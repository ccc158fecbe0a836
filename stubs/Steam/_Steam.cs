// Stand-in for the store's achievements wrapper: the store is a sign-in service that is not rebuilt here,
// so the achievements granted are recorded in unlocked and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class _Steam {
	public static HashSet<string> unlocked = new HashSet<string>();

	public static void setSimpleAchievement(string id) {
		unlocked.Add(id);
		Debug.Log("Achievement: " + id);
	}

	public static void resetAchievements() {
		unlocked.Clear();
	}

	public static string getPlayerName() {
		return Environment.UserName ?? "";
	}
}
