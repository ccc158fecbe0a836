/// <summary>
/// Layer numbers as integer constants; Floor repeats 13, and Mob aliases MOB.
/// </summary>
public class Layers : UnityEngine.MonoBehaviour {
	
	public const int HEAD = 10;
	public const int DYNAMIC_ENVIRONMENT = 13;
	public const int MOB = 19;
	public const int PLAYER = 9;
	public const int Wall = 12;
	public const int Floor = 13;
	public const int Mob = MOB;
	
}
