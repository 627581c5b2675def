// Stand-in for the SimpleJSON library (only JSONTextMode.cs is in src/): JSON.Parse and the
// JSONNode members the banner's server overrides call. Parsing is handed to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public static class JSON
	{
		/// <summary>The parsed tree, or null when the text is not JSON.</summary>
		public static JSONNode Parse(string text) {
			try {
				return new JSONNode(JToken.Parse(text));
			} catch (JsonException) {
				return null;
			}
		}
	}

	/// <summary>A node of the tree. A missing member or index is a node that equals null and whose
	/// Value is empty.</summary>
	public class JSONNode
	{
		readonly JToken token;
		internal JSONNode(JToken token) { this.token = token; }

		public JSONNode this[string key] {
			get { var o = token as JObject; return new JSONNode(o != null ? o[key] : null); }
		}
		public JSONNode this[int index] {
			get { var a = token as JArray; return new JSONNode(a != null && index >= 0 && index < a.Count ? a[index] : null); }
		}
		public string Value {
			get {
				if (token == null || token.Type == JTokenType.Null) return "";
				return token is JValue ? ((JValue)token).ToString(System.Globalization.CultureInfo.InvariantCulture) : token.ToString(Formatting.None);
			}
		}
		public int Count { get { return token is JContainer ? ((JContainer)token).Count : 0; } }
		public bool IsObject { get { return token is JObject; } }
		public bool IsArray { get { return token is JArray; } }
		public override string ToString() { return token == null ? "" : token.ToString(Formatting.None); }

		public static bool operator ==(JSONNode a, object b) {
			bool an = ReferenceEquals(a, null) || a.token == null;
			if (b == null) return an;
			return !an && ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o; }
		public override int GetHashCode() { return token == null ? 0 : token.GetHashCode(); }
	}
}
