/*
 * Finds a ragdoll bone by exact name, returning the first match or null.
 */
using UnityEngine;

public class MobMasterRagdollController : MonoBehaviour
{
	public GameObject[] ragdoll;
	
	
	public GameObject getRagdollBone(string name)
	{
		foreach (GameObject ragdollBone in ragdoll)
		{
			if (ragdollBone.name == name)
			{
				return ragdollBone;
			}
		}
		
		return null;
	}
}
