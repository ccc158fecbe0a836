using UnityEngine;

/// <summary>
/// Park-Miller minimal standard generator: state = state * 16807 mod (2^31 - 1). One shared
/// instance, so a seed given to createInstance reproduces every draw that follows.
/// </summary>
public class ParkMiller {
	
	private const int MODULUS = 2147483647;
	private const int MULTIPLIER = 16807;
	
	private static ParkMiller instance;
	
	private int state;
	
	private ParkMiller(int seed) {
		// Any int maps into the valid states 1 .. 2^31 - 2.
		long s = seed % (long)(MODULUS - 1);
		if (s < 0) {
			s += MODULUS - 1;
		}
		state = (int)s + 1;
	}
	
	public static ParkMiller createInstance(int seed) {
		instance = new ParkMiller(seed);
		return instance;
	}
	
	public static ParkMiller getInstance() {
		if (instance == null) {
			createInstance(System.Environment.TickCount);
		}
		return instance;
	}
	
	public static float n() {
		return getInstance().uniform();
	}
	
	/// <summary>
	/// The top 24 bits of state - 1, so the float is exact and never reaches 1.
	/// </summary>
	public float uniform() {
		state = (int)((long)state * MULTIPLIER % MODULUS);
		return ((state - 1) >> 7) / 16777216f;
	}
	
	/// <summary>
	/// Standard normal draw (Box-Muller).
	/// </summary>
	public float normal() {
		float u1 = 1f - uniform();
		float u2 = uniform();
		return Mathf.Sqrt(-2f * Mathf.Log(u1)) * Mathf.Cos(2f * Mathf.PI * u2);
	}
}
