/*
 * When the player enters, the zero filter is fully opened, the skeleton band loop is muffled to
 * 200 Hz at half volume, and "orc_voices" is automated starting from 0.001; ZeroOff reverses this.
 */
using UnityEngine;

public class ZeroOn : MonoBehaviour 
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
			zero.cutoffFrequency = SoundPlayer.MAX_LOWPASS_CUTOFF_FREQ;
			skel.cutoffFrequency = 200f;
			skel.gameObject.audio.volume = 0.5f;
			SoundPlayer.AutomateLowpass(.001f, 1.0f, "orc_voices");
		}
	}
}
