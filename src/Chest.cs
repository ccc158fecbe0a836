/*
 * Plain data for a chest: its open state, its content object and its container object.
 */
using UnityEngine;

public class Chest : MonoBehaviour {

	public bool isOpen;
	public GameObject content;
	public GameObject container;

}
