using UnityEngine;

// Control the reset of the scene

public class cInputDemoRestart : MonoBehaviour {
	public GUIText resetText;
	
	// Use this for initialization
	void Start () {
		resetText.enabled = false;		
	}
	
	/// <summary>
	/// OnMouseDown needs a collider on this object, and the named scene must be in the build
	/// settings.
	/// </summary>
	void OnMouseDown () {
			Application.LoadLevel("Main (C#)");
		}
}
