/// <summary>
/// Exposes the small and large obstacle tags under TinyKeepGame names.
/// </summary>
public class TinyKeepGame {
	
	public const string SMALL_OBSTACLE_TAG = Tags.SMALL_OBSTACLE;
	public const string LARGE_OBSTACLE_TAG = Tags.LARGE_OBSTACLE;
}
