using UnityEngine;

/// <summary>
/// Runs the mob's AI each frame. Each child object of this "ai" object is a sequence of its nodes,
/// in component order, stopping at the first that fails; the children are tried in order until
/// one sequence succeeds.
/// </summary>
public class BehaviourTree : MonoBehaviour {
	public bool disabled;
	public Blackboard blackboard;

	void Awake() {
		// Made at once, since the mob's other scripts write to it before this starts.
		blackboard = new Blackboard();
		bind();
	}

	void Start() {
		// Bound again, in case the mob got its parts after this was added.
		bind();
	}

	void bind() {
		if (transform.parent != null) {
			blackboard.parent = transform.parent.gameObject;
			blackboard.behaviour = blackboard.parent.GetComponent<MobBehaviourController>();
		}
	}

	void Update() {
		if (disabled) {
			return;
		}
		for (int i = 0; i < transform.childCount; i++) {
			if (runSequence(transform.GetChild(i).gameObject) == C.SUCCESS) {
				return;
			}
		}
	}

	int runSequence(GameObject sequence) {
		foreach (Node node in sequence.GetComponents<Node>()) {
			if (node.run(blackboard) == C.FAIL) {
				return C.FAIL;
			}
		}
		return C.SUCCESS;
	}
}
