/*
 * Attaches the sound prefab named by soundName under this object and keeps it in step with the
 * global SoundPlayer. enable builds it and records its base volume, pitch and lowpass cutoff.
 * Update rescales those values every frame. disable stops and destroys it and clears the
 * reference, so a later enable builds a fresh one.
 */
using UnityEngine;

public class TriggerSound : MonoBehaviour 
{
	public string soundName;
	public GameObject triggerSoundGameObject;
	public float pitchVariation;
	public float volumeVariation;
	
	private float baseVolume;
	private float basePitch;
	private float baseLowpassCutoff;
	
	public bool isEnabled = true;
	public bool isPrefab = true;
	
	private SoundPlayer soundPlayer;
	private AudioLowPassFilter filter;
	
	public void enable()
	{
		if(isEnabled && isPrefab && (triggerSoundGameObject == null))
		{
			triggerSoundGameObject = Prefabs.getInstance().fetch("_TinyKeep/Prefabs/TriggerSounds/" + soundName);
	
			triggerSoundGameObject.transform.parent = transform;
			triggerSoundGameObject.transform.localPosition = new Vector3(0,0,0);

			// Each value is randomised around the prefab's own setting: a volume of 0.8 with
			// volumeVariation 0.1 lands anywhere from 0.7 to 0.9, and that result becomes the
			// base.
			triggerSoundGameObject.audio.volume = triggerSoundGameObject.audio.volume + Random.Range(-1f,1f) * volumeVariation;
			triggerSoundGameObject.audio.pitch = triggerSoundGameObject.audio.pitch + Random.Range(-1f,1f) * pitchVariation;

			baseVolume = triggerSoundGameObject.audio.volume;
			basePitch = triggerSoundGameObject.audio.pitch;
			
			soundPlayer = GameObject.Find("_Sound Player").GetComponent<SoundPlayer>();
			
			if(filter == null)
			{
				filter = triggerSoundGameObject.GetComponent<AudioLowPassFilter>();
				baseLowpassCutoff = filter.cutoffFrequency;
			}			
		}
	}
	
	void Update()
	{
		// Nothing happens until enable has set all three references.
		if(triggerSoundGameObject != null && soundPlayer != null && filter != null)
		{
			Refresh();
		}
	}
	
	private void Refresh()
	{
		triggerSoundGameObject.audio.volume = baseVolume * soundPlayer.volume;
		// Pitch also follows the game's normalised time scale, so the sound slows down along with
		// the game.
		triggerSoundGameObject.audio.pitch = basePitch * _TimeManager.getNormalizedTimescale() * soundPlayer.pitch;
		
		filter.cutoffFrequency = baseLowpassCutoff * soundPlayer.lowpassMultiplier;
	}
	
	public void disable()
	{
		if(isPrefab && triggerSoundGameObject != null)
		{
			triggerSoundGameObject.audio.Stop();
			
			triggerSoundGameObject.transform.parent = null;
			
			Destroy(triggerSoundGameObject);
			
			triggerSoundGameObject = null;
		}
	}
}
