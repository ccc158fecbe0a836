using System.Collections;
using UnityEngine;

// very simple script to Ddestroy bullet after given delay

public class cInputDemoDestroy : MonoBehaviour
{
	/// <summary>
	/// Start runs as a coroutine here, so the object lives 1.5 s after it is spawned.
	/// </summary>
	IEnumerator Start() {
		yield return new WaitForSeconds(1.5f);
		
		Destroy(gameObject);
			
	}

}
