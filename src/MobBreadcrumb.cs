/*
 * Two seconds after Start, asks the owning MobBreadcrumber to drop a trail entry, then detaches
 * and destroys this crumb.
 */
using UnityEngine;

public class MobBreadcrumb : MonoBehaviour
{
	public MobBreadcrumber breadcrumber;
	
	// Use this for initialization
	void Start ()
	{
		Invoke("destroyBreadcrumb", 2f);
	}
	
	private void destroyBreadcrumb()
	{
		breadcrumber.removeBreadcrumb(gameObject);
		
		transform.parent = null;	
		Destroy(gameObject);
	}
}
