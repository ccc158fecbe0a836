/*
 * Holds per-tileset generation and lighting settings. A static constructor fills ENVIRONMENTS with
 * nine entries and AMBIENT with seven colours before the class is first used. Each entry starts
 * from the defaults declared on the fields, and its object initializer overrides only the fields
 * it names.
 */
using UnityEngine;

/// <summary>
/// Per-tileset settings. name is the folder under _TinyKeep/Prefabs/Environments. Levels pick an
/// entry of ENVIRONMENTS and an entry of AMBIENT through lightingIndex.
/// </summary>
public class WorldEnvironment {

	/// <summary>
	/// Entries 2, 3 and 8 all use the "Desolation" folder, and entries 6 and 7 reuse "Prison" and
	/// "Mayan". So the folder alone does not identify an entry; only the settings differ.
	/// </summary>
	public static WorldEnvironment[] ENVIRONMENTS;
	/// <summary>
	/// Holds seven colours, so any lightingIndex above 6 throws IndexOutOfRangeException when
	/// indexed.
	/// </summary>
	public static Color[] AMBIENT;

	public string name;
	public float mobLightIntensity = 1f;
	public float trapChance = 0.01f;
	public float junkCount = 0.02f;
	public float junkScale = 1f;
	public float slopChance = 0.2f;
	public bool addBones = true;
	public float boneChance = 0.3f;
	public float deadSkeletonChance = 0.05f;
	public int numCoreFloorTypes = 4;
	public int numCorridorFloorTypes = 4;
	public int numPoshFloorTypes = 2;
	public int numPoshCorridorFloorTypes = 2;
	public int numFloorDividerTypes = 3;

	/// <summary>
	/// Only name is set here; every other field keeps its declared default unless an initializer
	/// changes it. Example: Cave sets trapChance 0 and addBones false, but keeps slopChance 0.2 and
	/// boneChance 0.3.
	/// </summary>
	public WorldEnvironment(string name) {
		this.name = name;
	}

	/// <summary>
	/// The runtime runs this once, before the first access to any static member, so both arrays are
	/// never null when read.
	/// </summary>
	static WorldEnvironment() {
		ENVIRONMENTS = new WorldEnvironment[] {
			// 0: prison
			new WorldEnvironment("Prison"),
			// 1: jungle
			new WorldEnvironment("Mayan") { mobLightIntensity = 0.8f, junkCount = 0.015f, slopChance = 0.1f, boneChance = 0.2f },
			// 2: desolation
			new WorldEnvironment("Desolation") { mobLightIntensity = 1.2f, trapChance = 0.015f, boneChance = 0.4f, deadSkeletonChance = 0.1f },
			// 3: hell
			new WorldEnvironment("Desolation") { mobLightIntensity = 1.5f, trapChance = 0.02f, junkScale = 1.2f, boneChance = 0.5f, deadSkeletonChance = 0.15f },
			// 4: cave
			new WorldEnvironment("Cave") { mobLightIntensity = 0.6f, trapChance = 0f, junkCount = 0.01f, addBones = false, deadSkeletonChance = 0f },
			// 5: lair
			new WorldEnvironment("Lair") { mobLightIntensity = 0.6f, trapChance = 0f, junkCount = 0.01f, slopChance = 0.1f, boneChance = 0.1f },
			// 6: prison, hell variant
			new WorldEnvironment("Prison") { mobLightIntensity = 1.5f, trapChance = 0.02f, boneChance = 0.5f, deadSkeletonChance = 0.15f },
			// 7: jungle, hell variant
			new WorldEnvironment("Mayan") { mobLightIntensity = 1.5f, trapChance = 0.015f, slopChance = 0.1f, boneChance = 0.4f, deadSkeletonChance = 0.1f },
			// 8: desolation, hell variant
			new WorldEnvironment("Desolation") { mobLightIntensity = 1.5f, trapChance = 0.02f, junkScale = 1.2f, boneChance = 0.5f, deadSkeletonChance = 0.15f }
		};

		AMBIENT = new Color[] {
			new Color(0.2f, 0.2f, 0.25f),
			new Color(0.25f, 0.25f, 0.3f),
			// 2: darkness
			new Color(0.02f, 0.02f, 0.03f),
			new Color(0.3f, 0.22f, 0.2f),
			new Color(0.2f, 0.28f, 0.2f),
			new Color(0.35f, 0.15f, 0.1f),
			new Color(0.15f, 0.15f, 0.2f)
		};
	}
}
