/*
 * On start, shifts the blanket's texture offset and tints it with the first blanket colour.
 */
using UnityEngine;

public class DirtyBlanket : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		Renderer renderer = gameObject.renderer;
		renderer.material.mainTextureOffset = new Vector2(0.056f,0.0f);
		renderer.material.color = Colours.BLANKETS[0];
	}
}
