using UnityEngine;

/// <summary>
/// Moves light intensity toward targetIntensity by stepSize per frame.
/// </summary>
public class LightFader : MonoBehaviour
{
	public float targetIntensity;
	public float stepSize = 0.01f;
	private Light fadedLight;

	// Use this for initialization
	void Start ()
	{
		fadedLight = this.gameObject.light;
	}

	// Update is called once per frame
	void Update ()
	{
		// Can overshoot and then jitter by one step around the target when the gap is not a
		// multiple of stepSize.
		if (fadedLight.intensity < targetIntensity) {
			fadedLight.intensity += stepSize;
		} else if (fadedLight.intensity > targetIntensity) {
			fadedLight.intensity -= stepSize;
		}
	}
}
