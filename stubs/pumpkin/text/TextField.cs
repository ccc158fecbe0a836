// Stand-in for the uniSWF-style Flash GUI library (pumpkin.text): a text field holding its text and format.
// Nothing is drawn; its size is what the code sets (0x0 for a blank).
namespace pumpkin.text {
	public class TextField : pumpkin.display.DisplayObject {
		public string text = "";
		public int maxChars;
		public bool multiline;
		public TextFormat textFormat = new TextFormat();
	}
}
