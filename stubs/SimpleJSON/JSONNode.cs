// Stand-in for the SimpleJSON library: a node of parsed JSON (a System.Text.Json element), read by key,
// as text, or as an array. A missing key gives a node whose Value is empty.
using System.Text.Json;

namespace SimpleJSON {
	public class JSONNode {
		protected JsonElement element;

		public JSONNode(JsonElement element) {
			this.element = element;
		}

		public JSONNode this[string key] {
			get {
				JsonElement child;
				return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child) ? new JSONNode(child) : new JSONNode(default(JsonElement));
			}
		}

		public string Value {
			get { return element.ValueKind == JsonValueKind.Undefined ? "" : element.ToString(); }
		}

		public JSONArray AsArray {
			get { return element.ValueKind == JsonValueKind.Array ? new JSONArray(element) : null; }
		}
	}
}
