/*
 * Hides the gem unless its saved preference matches an MD5 of its index and install id; a visible
 * gem spins each physics step.
 */
using UnityEngine;

public class GemStand : MonoBehaviour
{
	public GameObject gem;
	public int bitgemIndex;

	// Use this for initialization
	void Start ()
	{
		if (PlayerPrefs.GetString ("Gem" + bitgemIndex, "false") != MD5.sum (bitgemIndex + _TinyKeepMain.uuid + "TinyKeepBitgemSecret")) {
			gem.SetActive(false);
		}
	}
	
	void FixedUpdate() {
		
		if (gem.activeSelf) {
			gem.transform.Rotate(Vector3.up, 1);
		}
	
	}
}
