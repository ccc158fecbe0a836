using UnityEngine;

public class RandomEmitter : MonoBehaviour {
	
	public float maxSizeLower = 1;
	public float maxSizeUpper = 1;

	// Use this for initialization
	void Start () {
		// Picks the particle size once at start; with the defaults of 1 and 1 the size is always
		// 1.
		GetComponent<ParticleEmitter>().maxSize = Random.Range(maxSizeLower, maxSizeUpper);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
