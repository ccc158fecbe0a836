/// <summary>
/// Random prisoner names: next() gives the full name and the short name used in messages.
/// </summary>
public class NameGen {
	
	/// <summary>
	/// The shared instance, created lazily by getInstance.
	/// </summary>
	private static NameGen instance;
	
	private static readonly string[] MALE = {
		"Aldric", "Bertram", "Cedric", "Dunstan", "Edwin", "Godfrey", "Hamlin", "Jasper", "Leofric",
		"Merek", "Osric", "Percival", "Roderick", "Tobias", "Wystan"
	};
	private static readonly string[] FEMALE = {
		"Adela", "Beatrix", "Cecily", "Edith", "Elswyth", "Giselle", "Hilda", "Isolde", "Joan",
		"Matilda", "Maud", "Rosamund", "Sybil", "Wilda", "Ysolde"
	};
	private static readonly string[] SURNAMES = {
		"Ashdown", "Blackwood", "Cobb", "Fletcher", "Greave", "Hartley", "Kettle", "Marsh", "Pike",
		"Rook", "Scrope", "Thatcher", "Underhill", "Wainwright", "Yarrow"
	};
	
	/// <summary>
	/// NameGen has its own random source, so drawing names leaves ParkMiller's seeded sequence
	/// untouched.
	/// </summary>
	private System.Random random = new System.Random();
	
	public static NameGen getInstance() {
		if (instance == null) {
			instance = new NameGen();
		}
		return instance;
	}
	
	/// <summary>
	/// The result has two entries: [0] is "first surname" and [1] is the first name alone, for
	/// example "Edith Marsh" and "Edith".
	/// </summary>
	public string[] next(bool female) {
		string[] firstNames = female ? FEMALE : MALE;
		// Next(n) returns a value from 0 to n - 1, so the index is always in range.
		string first = firstNames[random.Next(firstNames.Length)];
		return new string[] { first + " " + SURNAMES[random.Next(SURNAMES.Length)], first };
	}
}
