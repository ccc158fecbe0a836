/*
 * Holds one named group's volume, gain, pitch and lowpass settings, which each Sound in the group
 * multiplies into its mix. Awake builds a proxy object carrying a SoundGroupProxy that points back
 * here. The proxy sits under a "proxy_container" child, which is created only if it does not yet
 * exist, so groups on the same object share it. The Update methods are the setters the proxy
 * forwards to.
 */
using UnityEngine;

public class SoundGroup : MonoBehaviour {
	[HideInInspector]
	public GameObject proxy;

	public string groupName = "default";
	
	[Range(0, 1)]
	public float volume = 1.0f;
	
	[Range(1, 5)]
	public float gain = 1.0f;
	
	[Range(0, 5)]
	public float pitch = 1.0f;
	
	[Range(0, 1)]
	public float lowpassMultiplier = 1.0f;
	
	void Awake() {
		proxy = new GameObject("proxy_" + groupName);
		proxy.AddComponent<SoundGroupProxy>().owner = this;
		
		Transform container = transform.Find("proxy_container");
		if(container == null) {
			container = new GameObject("proxy_container").transform;
			container.parent = transform;
		}
		
		proxy.transform.parent = container;
	}
	
	public void UpdateGroupVolume(float volume) {
		this.volume = volume;
	}
	
	public void UpdateGroupPitch(float pitch) {
		this.pitch = pitch;
	}
	
	public void UpdateGroupLowpass(float multiplier) {
		this.lowpassMultiplier = multiplier;
	}
}
