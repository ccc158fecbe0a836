// Stand-in for the camera image effect CC_Sharpen: nothing is drawn here, the game only turns it on and off.
using UnityEngine;

public class CC_Sharpen : MonoBehaviour {
}
