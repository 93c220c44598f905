// Stand-in for the SimpleJSON plug-in: a JSON reader that hands the parsing on to System.Text.Json.
// A missing entry, or a JSON null, compares equal to null.
using System.Text.Json;

namespace SimpleJSON {

	public static class JSON {
		public static JSONNode Parse (string text) {
			return new JSONNode(JsonDocument.Parse(text).RootElement);
		}
	}

	public class JSONNode {
		readonly JsonElement element;
		readonly bool missing;

		internal JSONNode (JsonElement element) {
			this.element = element;
			missing = element.ValueKind == JsonValueKind.Undefined || element.ValueKind == JsonValueKind.Null;
		}

		public JSONNode this[int index] {
			get {
				bool has = element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength();
				return new JSONNode(has ? element[index] : default(JsonElement));
			}
		}

		public JSONNode this[string key] {
			get {
				JsonElement value = default(JsonElement);
				bool has = element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out value);
				return new JSONNode(has ? value : default(JsonElement));
			}
		}

		public int Count {
			get {
				if (element.ValueKind == JsonValueKind.Array) return element.GetArrayLength();
				if (element.ValueKind == JsonValueKind.Object) {
					int n = 0;
					foreach (JsonProperty p in element.EnumerateObject()) n++;
					return n;
				}
				return 0;
			}
		}

		// A value's text: a string's contents, a number or literal as written.
		public static explicit operator string (JSONNode node) {
			if (node == null) return null;
			return node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
		}

		public static bool operator == (JSONNode a, object b) {
			bool aNull = (object)a == null || a.missing;
			if (b == null) return aNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator != (JSONNode a, object b) {
			return !(a == b);
		}

		public override bool Equals (object o) {
			return this == o;
		}

		public override int GetHashCode () {
			return element.GetHashCode();
		}
	}
}
