/*
 * Shows the player's coin total on the HUD and counts the displayed number toward a target instead
 * of jumping to it. The constructor reads the saved total as the target and starts a CR coroutine;
 * updateCoins only moves the target. Because currentCoins starts at 0, the label counts up from
 * zero on creation.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using System.Collections;

public class Coins {

	public MovieClip asset;
	private TextField coinLabel;
	private int currentCoins;
	private int targetCoins;

	public Coins() {
		// Movieclip
		asset = new MovieClip("_TinyKeep/Flash/Bin/TinyKeepUI.swf", "CoinHudAsset");
		coinLabel = asset.getChildByName<TextField>("coinLabel");
		targetCoins = GameObject.Find("avatar").GetComponent<Avatar>().appearance.numCoins;
		CR.getInstance().startCoroutine(new CR.CoroutineMethod(this.updateCoinsLoop), 0);
	}

	public void updateCoins(int numCoins) {
		targetCoins = numCoins;
	}

#region COROUTINES
	private IEnumerator updateCoinsLoop() {
		const int stepSize = 5;
		while (this != null) {
			if (currentCoins < targetCoins) {
				// The step is clamped so the target is never passed; for example, current 12 and
				// target 15 give 15, not 17.
				if (currentCoins + stepSize > targetCoins) {
					currentCoins = targetCoins;
				} else {
					currentCoins += stepSize;
				}
			} else if (currentCoins > targetCoins) {
				if (currentCoins - stepSize < targetCoins) {
					currentCoins = targetCoins;
				} else {
					currentCoins -= stepSize;
				}
			}
			// The label is rewritten every 0.01 s tick, even when the count already equals the
			// target.
			coinLabel.text = currentCoins + string.Empty;
			yield return new WaitForSeconds(0.01f);
		}
	}
#endregion
}
