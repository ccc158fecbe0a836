/*
 * Plays a random furniture impact clip of the given type on hard enough collisions.
 */
using UnityEngine;

public class FurnitureSound : MonoBehaviour {
	
	public bool playerOnly;
	
	public string type="wood_imp";
	public int variantFrom=1;
	public int variantTo=11;
	public string groupName="furniture";
	
	/// <summary>
	/// Starts silent until enable is called; disable mutes it for 2 seconds.
	/// </summary>
	public bool disabled=true;
	
	public void disable () {
		disabled=true;
		Invoke("enable", 2);
	}
	
	public void enable () {
		disabled=false;
	}

	void Start () {
		if(_TinyKeepMain.isMobile() && rigidbody != null){
			rigidbody.mass *= 0.5f;
		}
	}
	
	void OnCollisionEnter (Collision collision) {
		// Collisions with no attached rigidbody still pass this filter.
		if(playerOnly && collision.collider.attachedRigidbody != null && collision.collider.attachedRigidbody.gameObject.name != "avatar"){
			Debug.Log(collision.collider.attachedRigidbody.gameObject.name);
			return;
		}
	
		if(!disabled){
			// A squared relative speed of 0.5 is a speed of about 0.71.
			if(collision.relativeVelocity.sqrMagnitude >= 0.5f){
				SoundPlayer.Play3DSound("NewGame/SFX/sfx_furniture_"+type, variantFrom, variantTo, gameObject.transform.position, groupName);
			}
		}
	}
}
