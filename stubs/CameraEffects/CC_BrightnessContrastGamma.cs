// Stand-in for the camera image effect CC_BrightnessContrastGamma: nothing is drawn here, it keeps the
// gamma the game sets and reads back.
using UnityEngine;

public class CC_BrightnessContrastGamma : MonoBehaviour {
	public float gamma = 1f;
}
