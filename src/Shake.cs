using UnityEngine;
using System.Collections;

/// <summary>
/// Camera shakes on the chase camera container, gated by the "shake" option, and the slow motion
/// effects. Slow motion restores _TimeManager.maxTimeScale when it ends, unless matrix is on.
/// </summary>
public class Shake {
	
	public static bool isMatrix = false;
	public static bool shakeEnabled = true;
	
	public static void init() {
		shakeEnabled = PlayerPrefs.GetString("shake", "true") != "false";
	}
	
	public static void nano() {
		shake(0.02f, 0.2f);
	}
	
	public static void tiny() {
		shake(0.05f, 0.25f);
	}
	
	public static void smaller() {
		shake(0.08f, 0.3f);
	}
	
	public static void small() {
		shake(0.12f, 0.35f);
	}
	
	public static void medium() {
		shake(0.2f, 0.45f);
	}
	
	public static void big() {
		shake(0.35f, 0.6f);
	}
	
	private static void shake(float amount, float time) {
		if (shakeEnabled) {
			iTween.ShakePosition(GameObject.Find("Chase Camera Container"), iTween.Hash("amount", new Vector3(amount, amount, amount), "time", time));
		}
	}
	
	/// <summary>
	/// The lengths are in scaled time: at Timing.SLOMO, 0.3 lasts one real second.
	/// </summary>
	public static void slow() {
		Time.timeScale = Timing.SLOMO;
		CR.getInstance().startCoroutine(endSlow, 0.3f);
	}
	
	public static void slowLong() {
		Time.timeScale = Timing.SLOMO;
		CR.getInstance().startCoroutine(endSlow, 1f);
	}
	
	private static IEnumerator endSlow() {
		if (!isMatrix) {
			Time.timeScale = _TimeManager.maxTimeScale;
		}
		yield return null;
	}
	
	public static void doMatrix(bool on) {
		isMatrix = on;
		Time.timeScale = on ? Timing.SLOMO : _TimeManager.maxTimeScale;
	}
	
	/// <summary>
	/// Two bumps and a settle, as when the portal takes the avatar.
	/// </summary>
	public static IEnumerator bumpy2() {
		small();
		yield return new WaitForSeconds(0.8f);
		medium();
		yield return new WaitForSeconds(1.2f);
		tiny();
	}
	
	/// <summary>
	/// Bumps over the five seconds that the lift moves.
	/// </summary>
	public static IEnumerator bumpy3() {
		for (int i = 0; i < 3; i++) {
			yield return new WaitForSeconds(1.5f);
			smaller();
		}
	}
	
	/// <summary>
	/// An earthquake that grows and dies away.
	/// </summary>
	public static IEnumerator skullRumble() {
		tiny();
		yield return new WaitForSeconds(0.3f);
		small();
		yield return new WaitForSeconds(0.3f);
		medium();
		yield return new WaitForSeconds(0.4f);
		big();
		yield return new WaitForSeconds(0.6f);
		medium();
		yield return new WaitForSeconds(0.4f);
		small();
		yield return new WaitForSeconds(0.35f);
		tiny();
	}
	
	/// <summary>
	/// A rumble that builds over the seven seconds before the skeletons arrive.
	/// </summary>
	public static IEnumerator invasion() {
		for (int i = 0; i < 8; i++) {
			tiny();
			yield return new WaitForSeconds(0.5f);
		}
		for (int i = 0; i < 4; i++) {
			medium();
			yield return new WaitForSeconds(0.5f);
		}
		big();
	}
}
