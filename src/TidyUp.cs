/*
 * Destroys the parent object of any entering rigidbody whose name contains "bone" or "block", and
 * the rigidbody goes with it.
 */
using UnityEngine;

public class TidyUp : MonoBehaviour 
{
	void OnTriggerEnter(Collider c)
	{
		if(c.attachedRigidbody != null)
		{
			if(c.attachedRigidbody.gameObject.name.Contains("bone") || c.attachedRigidbody.gameObject.name.Contains("block"))
			{
				Destroy(c.attachedRigidbody.gameObject.transform.parent.gameObject);
			}
		}
	}
}
