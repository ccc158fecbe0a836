/*
 * Holds the object that arrows for this bow are attached to.
 */
using UnityEngine;

public class Bow : MonoBehaviour {

	public GameObject arrowHolder;
}
