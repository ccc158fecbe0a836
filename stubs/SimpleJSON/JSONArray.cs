// Stand-in for the SimpleJSON library: an array node, enumerated as its element nodes.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON {
	public class JSONArray : JSONNode {
		public JSONArray(JsonElement element) : base(element) {
		}

		public IEnumerator<JSONNode> GetEnumerator() {
			foreach (JsonElement item in element.EnumerateArray()) {
				yield return new JSONNode(item);
			}
		}
	}
}
