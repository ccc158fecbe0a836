/*
 * When the player enters, the zero filter is muffled to 200 Hz, the skeleton band loop is fully
 * opened at full volume, and the "orc_voices" lowpass is automated; ZeroOn does the reverse.
 */
using UnityEngine;

public class ZeroOff : MonoBehaviour 
{
	public AudioLowPassFilter zero;
	public AudioLowPassFilter skel;
	// Use this for initialization
	void Start () 
	{
		skel = GameObject.Find("skeleton_band_loop").GetComponent<AudioLowPassFilter>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag == "Player")
		{
			zero.cutoffFrequency = 200f;
			skel.cutoffFrequency = SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ;
			skel.gameObject.audio.volume = 1f;
			SoundPlayer.AutomateLowpass(1.0f, 1.0f, "orc_voices");
		}
	}
}
