/*
 * Pulls the chase camera in close and high while a short linecast backwards from this object hits
 * a wall, and restores the normal follow offsets otherwise. Start finds the SmoothFollow on "Chase
 * Camera" and uses smaller offsets on mobile.
 */
using UnityEngine;

public class CameraBumper : MonoBehaviour 
{
	SmoothFollow follow;
	
	int numObjects = 0;
	public float followHeight = 2.5f;
	public float followDistance = 2.0f;
	public bool isEnabled = true;
	public float bumperSize = 0.5f;
	// Use this for initialization
	void Start () 
	{
		follow = GameObject.Find("Chase Camera").GetComponent<SmoothFollow>();
		if (_TinyKeepMain.isMobile())
		{
			followHeight = 2;
			followDistance = 1.5f;
		}
	}
	
	void FixedUpdate()
	{
		if (Physics.Linecast(gameObject.transform.position, 
			gameObject.transform.position + gameObject.transform.forward * -bumperSize, 
			LayerMaskHelper.OnlyIncluding(Layers.Wall)))
		{
			numObjects = 1;
		}
		else
		{
			numObjects = 0;
		}
		if (numObjects > 0 && isEnabled)
		{
			// When bumped, distance drops to a tenth and height doubles: 0.2 and 5 with the
			// defaults, or 0.15 and 4 on mobile. Damping of 1 makes the camera snap quickly.
			follow.distance = followDistance * 0.1f;
			follow.height = followHeight * 2.0f;
			follow.heightDamping = 1f;
			follow.distanceDamping = 1f;
		}
		else
		{
			follow.distance = followDistance;
			follow.height = followHeight;
			follow.heightDamping = 0.5f;
			follow.distanceDamping = 0.5f;
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		numObjects++;
	}
	
	void OnTriggerExit(Collider collider)
	{
		numObjects--;
	}
}
