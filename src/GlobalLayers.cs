/// <summary>
/// Physics layer indices. TerrainOutside is the wall layer (Layers.Wall), so the walls around the
/// boss arena stop a charge.
/// </summary>
public class GlobalLayers {
	
	public enum LayerName {
		Terrain = 8,
		Item = 11,
		TerrainOutside = 12,
		SortedItem = 14,
		SortedEnvironment = 15
	}
}
