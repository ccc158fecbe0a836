using UnityEngine;

/// <summary>
/// A leaf of a mob's behaviour tree: a condition or an action that reports C.SUCCESS or C.FAIL.
/// </summary>
public class Node : MonoBehaviour {
	public virtual int run(Blackboard blackboard) {
		return C.FAIL;
	}
}
