// Stand-in for the camera image effect FastBloom: nothing is drawn here, the game only turns it on and off.
using UnityEngine;

public class FastBloom : MonoBehaviour {
}
