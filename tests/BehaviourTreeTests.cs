/*
 * Checks that a mob's behaviour tree, built as GameObjects under the mob's "ai" child, runs its
 * leaf components on engine frames and records results in its blackboard. Each test calls Scene to
 * clear shared state and create the named scene objects, then builds a mob with MobWithTree. It
 * then adds sequences with Sequence, adds leaves as components on them, and drives frames with
 * Host.Frame or Host.Run.
 */
using UnityEngine;
using Xunit;

public class BehaviourTreeTests {
	// The scene objects MobBehaviourController.Start looks up, as scene 0 has them.
	static void Scene() {
		// A new empty directory on each call, so nothing left under GAME_DATA_DIR by another test
		// is found.
		System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", System.IO.Directory.CreateTempSubdirectory().FullName);
		Host.Reset();
		CR.destroy();
		new GameObject("Chase Camera").AddComponent<Camera>();
		new GameObject("+Main");
		new GameObject("Main Camera");
		new GameObject("Game World").AddComponent<GameState>();
	}

	// A mob as its prefab has it: Mob and MobBehaviourController, and an "ai" child with the tree.
	static BehaviourTree MobWithTree(Vector3 position) {
		GameObject mob = new GameObject("skeleton");
		mob.transform.position = position;
		mob.AddComponent<Mob>();
		mob.AddComponent<MobBehaviourController>();
		GameObject ai = new GameObject("ai");
		// The tree's parent is the mob; the first test reaches the Mob through
		// tree.transform.parent.
		ai.transform.parent = mob.transform;
		return ai.AddComponent<BehaviourTree>();
	}

	/// <summary>
	/// Each call adds one child under the tree, after those made before; the second test expects
	/// sequences to be tried in this order.
	/// </summary>
	static GameObject Sequence(BehaviourTree tree) {
		GameObject child = new GameObject("sequence");
		child.transform.parent = tree.transform;
		return child;
	}

	/// <summary>
	/// The key appears in the blackboard only if the sequence got as far as this leaf, which is
	/// what the ContainsKey checks test.
	/// </summary>
	static void SetTrue(GameObject sequence, string key) {
		UpdateBoolAction action = sequence.AddComponent<UpdateBoolAction>();
		action.fieldName = key;
		action.fieldValue = true;
	}

	[Fact]
	public void TreeRunsItsLeavesOnTheMobEachFrameUnlessDisabled() {
		Scene();
		BehaviourTree tree = MobWithTree(Vector3.zero);
		GameObject heal = Sequence(tree);
		heal.AddComponent<IsEnablePatrolCondition>();
		heal.AddComponent<LowHealthCondition>();
		heal.AddComponent<RegenerateHealthAction>();
		Mob mob = tree.transform.parent.GetComponent<Mob>();
		mob.hp = 10;
		Host.Frame();
		Assert.False((bool)tree.blackboard.things["shop_orc"]);

		// With hp at 1 and the tree disabled, the frame must leave hp unchanged, showing that no
		// leaf ran.
		mob.hp = 1;
		tree.disabled = true;
		Host.Frame();
		Assert.Equal(1, mob.hp);

		tree.disabled = false;
		Host.Frame();
		Assert.Equal(10, mob.hp);
	}

	[Fact]
	public void ChildrenAreSequencesTriedInOrderUntilOneSucceeds() {
		Scene();
		BehaviourTree tree = MobWithTree(Vector3.zero);
		GameObject first = Sequence(tree);
		SetTrue(first, "first_ran");
		// With go false this condition fails, so first_done is never written and the tree moves on
		// to the second sequence, whose SuccessAction keeps the third from running.
		IsBoolCondition go = first.AddComponent<IsBoolCondition>();
		go.fieldName = "go";
		go.fieldValue = true;
		SetTrue(first, "first_done");
		GameObject second = Sequence(tree);
		UpdateFloatAction speed = second.AddComponent<UpdateFloatAction>();
		speed.fieldName = "speed";
		speed.fieldValue = 2.5f;
		second.AddComponent<SuccessAction>();
		SetTrue(Sequence(tree), "third_ran");
		tree.blackboard.things["go"] = false;
		Host.Frame();

		Assert.True((bool)tree.blackboard.things["first_ran"]);
		Assert.False(tree.blackboard.things.ContainsKey("first_done"));
		Assert.Equal(2.5f, (float)tree.blackboard.things["speed"]);
		Assert.False(tree.blackboard.things.ContainsKey("third_ran"));

		tree.blackboard.things["go"] = true;
		// speed is removed so that its absence after the frame shows the second sequence was not
		// reached once the first one succeeded.
		tree.blackboard.things.Remove("speed");
		Host.Frame();
		Assert.True((bool)tree.blackboard.things["first_done"]);
		Assert.False(tree.blackboard.things.ContainsKey("speed"));
	}

	[Fact]
	public void RandomFromBlackboardConditionTakesItsThresholdFromTheBlackboard() {
		Scene();
		BehaviourTree tree = MobWithTree(Vector3.zero);
		GameObject chance = Sequence(tree);
		chance.AddComponent<RandomFromBlackboardCondition>();
		SetTrue(chance, "passed");
		// The test expects -1 to fail and 1 to pass, so neither outcome rests on which random
		// number is drawn.
		tree.blackboard.things["threshold"] = -1f;
		Host.Frame();
		Assert.False(tree.blackboard.things.ContainsKey("passed"));

		tree.blackboard.things["threshold"] = 1f;
		Host.Frame();
		Assert.True((bool)tree.blackboard.things["passed"]);
	}

	[Fact]
	public void TargetNearestWaypointActionPicksTheNearestWaypointActivatedByTheAvatar() {
		Scene();
		new GameObject("avatar");
		WaypointAt(new Vector3(3, 0, 0));
		GameObject nearer = WaypointAt(new Vector3(8, 0, 0));
		WaypointAt(new Vector3(14, 0, 0));
		// From the mob at x 13 the waypoints lie 10, 5 and 1 away, yet the test expects the one at
		// 8 rather than the closest one, at 14.
		BehaviourTree tree = MobWithTree(new Vector3(13, 0, 0));
		Sequence(tree).AddComponent<TargetNearestWaypointAction>();
		Host.Run(0.1f);
		Assert.Same(nearer, tree.blackboard.things["nearest_waypoint"]);
	}

	static GameObject WaypointAt(Vector3 position) {
		GameObject waypoint = new GameObject("waypoint");
		waypoint.transform.position = position;
		waypoint.AddComponent<Waypoint>();
		return waypoint;
	}
}
