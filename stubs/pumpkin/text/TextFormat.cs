// Stand-in for the uniSWF-style Flash GUI library (pumpkin.text): a text field's format.
namespace pumpkin.text {
	public class TextFormat {
		public UnityEngine.Color color = UnityEngine.Color.white;
	}
}
