// Stand-in for the uniSWF-style Flash GUI library (pumpkin.display): a display object holding an ordered list of
// children. A blank placeholder (a clip whose symbol could not be loaded) makes any named child it is asked for as
// a blank of the asked type, adds it and keeps it, so the same name gives the same child.
using System.Collections.Generic;
using pumpkin.events;

namespace pumpkin.display {
	public class DisplayObjectContainer : DisplayObject {
		private List<DisplayObject> children = new List<DisplayObject>();
		internal bool blank;
		private Dictionary<string, DisplayObject> madeBlanks;

		public int numChildren {
			get { return children.Count; }
		}

		public DisplayObject addChild(DisplayObject child) {
			if (child.parentContainer != null) {
				child.parentContainer.removeChild(child);
			}
			children.Add(child);
			child.parentContainer = this;
			return child;
		}

		public DisplayObject removeChild(DisplayObject child) {
			if (children.Remove(child)) {
				child.parentContainer = null;
			}
			return child;
		}

		public DisplayObject getChildAt(int index) {
			return children[index];
		}

		public T getChildByName<T>(string name) where T : DisplayObject, new() {
			foreach (DisplayObject child in children) {
				if (child.name == name) {
					return child as T;
				}
			}
			if (!blank) {
				return null;
			}
			if (madeBlanks == null) {
				madeBlanks = new Dictionary<string, DisplayObject>();
			}
			DisplayObject made;
			if (!madeBlanks.TryGetValue(name, out made)) {
				T t = new T();
				t.name = name;
				DisplayObjectContainer c = t as DisplayObjectContainer;
				if (c != null) {
					c.blank = true;
				}
				madeBlanks[name] = t;
				addChild(t);
				made = t;
			}
			return made as T;
		}

		internal override bool localBounds(out float minX, out float minY, out float maxX, out float maxY) {
			bool any = base.localBounds(out minX, out minY, out maxX, out maxY);
			foreach (DisplayObject child in children) {
				float cx0, cy0, cx1, cy1;
				if (!child.localBounds(out cx0, out cy0, out cx1, out cy1)) {
					continue;
				}
				float ax = child.x + cx0 * child.scaleX, bx = child.x + cx1 * child.scaleX;
				float ay = child.y + cy0 * child.scaleY, by = child.y + cy1 * child.scaleY;
				float x0 = System.Math.Min(ax, bx), x1 = System.Math.Max(ax, bx);
				float y0 = System.Math.Min(ay, by), y1 = System.Math.Max(ay, by);
				if (!any) {
					minX = x0; minY = y0; maxX = x1; maxY = y1;
					any = true;
				} else {
					minX = System.Math.Min(minX, x0); minY = System.Math.Min(minY, y0);
					maxX = System.Math.Max(maxX, x1); maxY = System.Math.Max(maxY, y1);
				}
			}
			return any;
		}
	}
}
