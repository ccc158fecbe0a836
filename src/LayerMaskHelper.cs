/// <summary>
/// Builds a physics layer mask from layer indices.
/// </summary>
public class LayerMaskHelper {
	
	public static int OnlyIncluding(params int[] layers) {
		int mask = 0;
		foreach (int layer in layers) {
			mask |= 1 << layer;
		}
		return mask;
	}
}
