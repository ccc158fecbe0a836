/*
 * Marks the linked WorldCell on the map the first time a Mapper-tagged collider enters; later
 * entries are ignored even when cell is null.
 */
using UnityEngine;

public class Mapper : MonoBehaviour {

	public WorldCell cell;
	bool didMap;
	
	TinyKeepGUIManager gui;
	
	void Start () {
		gui=GameObject.Find("Main Camera").GetComponent<TinyKeepGUIManager>();
	}

	void OnTriggerEnter (Collider other) {
		if(!didMap && other.tag=="Mapper"){
			didMap=true;
			
			if(cell != null){
				gui.game.mapCell(cell);
			}
		}
	}
}
