// Stand-in for the uniSWF-style Flash GUI library (pumpkin.events): the base event, dispatched through the display list.
namespace pumpkin.events {
	public class CEvent {
		public const string ENTER_FRAME = "enterFrame";
		public const string RESIZE = "resize";

		public string type;
		public bool bubbles;
		public object target;

		public CEvent(string type, bool bubbles = false) {
			this.type = type;
			this.bubbles = bubbles;
		}
	}
}
