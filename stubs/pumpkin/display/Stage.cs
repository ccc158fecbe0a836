// Stand-in for the uniSWF-style Flash GUI library (pumpkin.display): the root of the display list, sized to the
// screen, with the mouse position in stage coordinates (y grows downward).
using UnityEngine;

namespace pumpkin.display {
	public class Stage : DisplayObjectContainer {
		internal void setSize(float w, float h) {
			contentWidth = w;
			contentHeight = h;
		}

		public float mouseX {
			get { return Input.mousePosition.x; }
		}

		public float mouseY {
			get { return Screen.height - Input.mousePosition.y; }
		}
	}
}
