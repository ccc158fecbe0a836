/*
 * Spins the look object about its up axis by rotation degrees per frame while lookEnabled is set;
 * reset tweens it back to its local rest rotation over one second.
 */
using UnityEngine;

public class MobLookController : MonoBehaviour
{
	public bool lookEnabled;
	public float rotation;
	
	public GameObject look;
		
	// Use this for initialization
	void Start ()
	{
	}
	
	public void reset()
	{
		iTween.RotateTo(look, iTween.Hash(
                                          "rotation", new Vector3(0f, 0f, 0f),
                                          "isLocal", true,
                                          "time", 1f
                                          ));
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (lookEnabled)
		{	
			// Applied per frame, not per second, so the spin speed follows the frame rate.
			look.transform.Rotate(Vector3.up, rotation);
		}
	}
}
