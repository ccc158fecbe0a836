// Stand-in for the uniSWF-style Flash GUI library (pumpkin.text): the bitmap-font text settings.
namespace pumpkin.text {
	public class BitmapTextField : TextField {
		public static int globalPixelSnapping;
	}
}
