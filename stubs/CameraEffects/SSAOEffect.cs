// Stand-in for the camera image effect SSAOEffect: nothing is drawn here, the game only turns it on and off.
using UnityEngine;

public class SSAOEffect : MonoBehaviour {
}
