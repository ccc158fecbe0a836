// Stand-in for the store's achievements wrapper: the store is a sign-in service that is not rebuilt here,
// so the achievements granted are logged.
using System;
using UnityEngine;

public static class _Steam {
	public static void setSimpleAchievement(string id) {
		Debug.Log("Achievement: " + id);
	}

	public static void resetAchievements() {
	}

	public static string getPlayerName() {
		return Environment.UserName ?? "";
	}
}
