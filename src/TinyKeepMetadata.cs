public class TinyKeepMetadata {
	
	/// <summary>
	/// Letter sketch indices; the letter shows frame index + 1.
	/// </summary>
	public enum OMEN {
		SWORD = 1
	}
}
