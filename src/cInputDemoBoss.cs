using UnityEngine;

// Control the demo Boss that fires bullets from an instantiated template at the player

public class cInputDemoBoss : MonoBehaviour
{
	// the bulle gameobject instantiated when fired
	public GameObject bulletPrefab;


	// the rendered mesh of gameobject to check for visibleness
	public Renderer renderedMesh;
	
	// transform of player that the bullets will lock on at fire time
	public Transform playerTransform;
		

	/// <summary>
	/// This holds the time of the last volley; starting at 0 means the first volley comes once
	/// Time.time passes 1.5 s.
	/// </summary>
	private float bulletTimer = 0;
	
    void Start()
    {
	    // The object's own renderer, if any, replaces the inspector value.
	    if(renderer)
	    	renderedMesh = renderer;
	        
	}

	void Update ()
	{
		// Without a mesh to test for visibility, the boss removes itself.
		if(!renderedMesh){
			Destroy(gameObject);
			return;
		}
		
	    // The boss moves 5 units per second along its own forward axis.
	    transform.Translate(Vector3.forward * 5f *Time.deltaTime);
		
		// A volley of three fires at most once every 1.5 s, only while the boss is on screen and a
		// player is set.
		if(playerTransform && renderedMesh.isVisible && Time.time > bulletTimer + 1.5f){
		
			GameObject newObj = (GameObject) Instantiate(bulletPrefab, transform.position, Quaternion.identity);
			
			// head right for player
			newObj.transform.LookAt(playerTransform);
			newObj.tag = "Enemy";
			
			newObj =  (GameObject) Instantiate(bulletPrefab, transform.position, Quaternion.identity);
			
			//head left for player
			Vector3 newPosition = new Vector3(playerTransform.position.x - 10, playerTransform.position.y,playerTransform.position.z);
			newObj.transform.LookAt(newPosition);
			newObj.tag = "Enemy";			
			
			newObj =  (GameObject) Instantiate(bulletPrefab, transform.position, Quaternion.identity);
			
			//aim right of player
			newPosition = new Vector3(playerTransform.position.x + 10, playerTransform.position.y,playerTransform.position.z);
			newObj.transform.LookAt(newPosition);
			newObj.tag = "Enemy";			
			
			bulletTimer = Time.time;
			
		}
	}
}
