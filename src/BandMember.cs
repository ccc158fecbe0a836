/*
 * In LateUpdate, after animation, forces a uniform head scale and adds a further headRotationZ
 * degrees of roll on top of the pose.
 */
using UnityEngine;

public class BandMember : MonoBehaviour {

    public GameObject head;
	public float headScale = 0.8f;
	public float headRotationZ = 17;

	void LateUpdate ()
	{
		head.transform.localScale = new Vector3(headScale, headScale, headScale);
		head.transform.Rotate(Vector3.forward, headRotationZ);
	}
}
