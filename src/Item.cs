/*
 * A base for pickups; collectItem is an empty virtual hook for subclasses.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	public string collectSoundName;
	
	public virtual void collectItem (GameObject avatar)
	{
	}
}
