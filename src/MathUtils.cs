using UnityEngine;

public class MathUtils {
	
	/// <summary>
	/// Overlap only; rects that merely share an edge do not intersect.
	/// </summary>
	public static bool intersects(Rect a, Rect b) {
		return a.xMin < b.xMax && b.xMin < a.xMax && a.yMin < b.yMax && b.yMin < a.yMax;
	}
	
	/// <summary>
	/// Overlap or a shared edge or corner.
	/// </summary>
	public static bool touching(Rect a, Rect b) {
		return a.xMin <= b.xMax && b.xMin <= a.xMax && a.yMin <= b.yMax && b.yMin <= a.yMax;
	}
	
	/// <summary>
	/// Where v lies between min (0) and max (1), clamped to 0..1 when asked.
	/// </summary>
	public static float normalize(float v, float min, float max, bool clamp = false) {
		float t = (v - min) / (max - min);
		return clamp ? Mathf.Clamp01(t) : t;
	}
	
	public static bool isEven(float v) {
		return v % 2 == 0;
	}
}
