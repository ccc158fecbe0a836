// Stand-in for the uniSWF-style Flash GUI library (pumpkin.events): mouse events, which bubble up the display list.
namespace pumpkin.events {
	public class MouseEvent : CEvent {
		public const string CLICK = "click";
		public const string MOUSE_DOWN = "mouseDown";
		public const string MOUSE_UP = "mouseUp";
		public const string MOUSE_ENTER = "mouseEnter";
		public const string MOUSE_LEAVE = "mouseLeave";

		public MouseEvent(string type) : base(type, true) {
		}
	}
}
