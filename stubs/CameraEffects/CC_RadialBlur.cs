// Stand-in for the camera image effect CC_RadialBlur: nothing is drawn here, the game only turns it on and off.
using UnityEngine;

public class CC_RadialBlur : MonoBehaviour {
}
