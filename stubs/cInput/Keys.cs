// Stand-in for the cInput plug-in's Keys: the key names the game binds, spelt as the engine's KeyCode
// names, or as a joystick axis and direction ("Joy1 Axis 3+").
public static class Keys {
	public const string A = "A";
	public const string D = "D";
	public const string E = "E";
	public const string F = "F";
	public const string H = "H";
	public const string S = "S";
	public const string W = "W";
	public const string Tab = "Tab";
	public const string Escape = "Escape";
	public const string LeftShift = "LeftShift";
	public const string UpArrow = "UpArrow";
	public const string DownArrow = "DownArrow";
	public const string LeftArrow = "LeftArrow";
	public const string RightArrow = "RightArrow";
	public const string Mouse0 = "Mouse0";
	public const string Mouse1 = "Mouse1";
	public const string Xbox1TriggerLeft = "Joy1 Axis 9+";
	public const string Xbox1TriggerRight = "Joy1 Axis 10+";
}
