// Stand-in for the uniSWF-style Flash GUI library (pumpkin.display): a clip made from a symbol of a .swf file.
// No .swf exists here, so a clip made from a symbol is a blank placeholder; a blank accepts any frame number.
namespace pumpkin.display {
	public class MovieClip : DisplayObjectContainer {
		public MovieClip() {
		}

		public MovieClip(string swf, string symbol) {
			name = symbol;
			blank = true;
		}

		public void gotoAndStop(int frame) {
		}

		// Frames never advance here (no timeline is loaded), so a clip is always stopped.
		public void stop() {
		}
	}
}
