/*
 * Base class; interact does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class Interactor : MonoBehaviour {

	public virtual void interact () {}

}
