/// <summary>
/// Random place-name-like seed words, such as "Winchlow". It keeps its own random source, so
/// drawing a seed never disturbs the dungeon generator.
/// </summary>
public class SeedGen {
	
	private static SeedGen instance;
	
	private static readonly string[] STARTS = {
		"Ash", "Bram", "Brod", "Carn", "Cult", "Dun", "Elm", "Fen", "Glen", "Grim", "Hal", "Hons",
		"Kil", "Lang", "Marl", "Nor", "Oak", "Pen", "Rams", "Stan", "Thorn", "Ul", "Wex", "Winch"
	};
	private static readonly string[] ENDS = {
		"ae", "birgh", "bury", "by", "dale", "den", "ford", "gate", "ham", "holt", "hurst", "ley",
		"low", "mere", "moor", "ness", "stead", "ton", "wick", "worth"
	};
	
	private System.Random random = new System.Random();
	
	public static SeedGen getInstance() {
		if (instance == null) {
			instance = new SeedGen();
		}
		return instance;
	}
	
	public string next() {
		return STARTS[random.Next(STARTS.Length)] + ENDS[random.Next(ENDS.Length)];
	}
}
