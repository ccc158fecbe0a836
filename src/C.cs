/// <summary>
/// Integer results of behaviour tree nodes; a sequence stops at FAIL.
/// </summary>
public class C {
	public const int SUCCESS = 1;
	public const int FAIL = 0;
}
