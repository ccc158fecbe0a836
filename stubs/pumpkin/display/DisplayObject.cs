// Stand-in for the uniSWF-style Flash GUI library (pumpkin.display): a display-list node with position, scale,
// rotation, alpha and visibility. Drawing is plain: nothing is rendered. Its size is its own content size
// (0x0 for a blank, or what the code sets) times its scale; a blank adds nothing to its parent's size.
using UnityEngine;
using pumpkin.events;

namespace pumpkin.display {
	public class DisplayObject : EventDispatcher {
		public string name;
		public float x { get; set; }
		public float y { get; set; }
		public float scaleX { get; set; } = 1;
		public float scaleY { get; set; } = 1;
		public float rotation { get; set; }
		public float alpha { get; set; } = 1;
		public bool visible = true;
		public bool mouseEnabled = true;
		public bool mouseChildrenEnabled = true;
		public object userData;
		public Rect clipRect;
		public Color colorTransform = Color.white;

		internal float contentWidth;
		internal float contentHeight;
		internal DisplayObjectContainer parentContainer;

		public DisplayObjectContainer parent {
			get { return parentContainer; }
			set { parentContainer = value; }
		}

		public Stage stage {
			get {
				DisplayObject root = this;
				while (root.parentContainer != null) {
					root = root.parentContainer;
				}
				return root as Stage;
			}
		}

		internal override EventDispatcher bubbleParent {
			get { return parentContainer; }
		}

		// Bounds in its own coordinates as minX, minY, maxX, maxY; false when it has no size.
		internal virtual bool localBounds(out float minX, out float minY, out float maxX, out float maxY) {
			minX = 0;
			minY = 0;
			maxX = contentWidth;
			maxY = contentHeight;
			return contentWidth != 0 || contentHeight != 0;
		}

		public float width {
			get {
				float minX, minY, maxX, maxY;
				if (!localBounds(out minX, out minY, out maxX, out maxY) || maxX == minX) {
					return 0;
				}
				return (maxX - minX) * Mathf.Abs(scaleX);
			}
			set {
				float minX, minY, maxX, maxY;
				if (!localBounds(out minX, out minY, out maxX, out maxY) || maxX == minX) {
					contentWidth = value;
					scaleX = 1;
				} else {
					scaleX = value / (maxX - minX);
				}
			}
		}

		public float height {
			get {
				float minX, minY, maxX, maxY;
				if (!localBounds(out minX, out minY, out maxX, out maxY) || maxY == minY) {
					return 0;
				}
				return (maxY - minY) * Mathf.Abs(scaleY);
			}
			set {
				float minX, minY, maxX, maxY;
				if (!localBounds(out minX, out minY, out maxX, out maxY) || maxY == minY) {
					contentHeight = value;
					scaleY = 1;
				} else {
					scaleY = value / (maxY - minY);
				}
			}
		}
	}
}
