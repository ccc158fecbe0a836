using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A mob's AI memory, shared by the nodes of its behaviour tree.
/// </summary>
public class Blackboard {
	public Dictionary<string, object> things = new Dictionary<string, object>();
	public GameObject parent;
	public MobBehaviourController behaviour;
}
