// Stands in for the SimpleJSON library: a small JSON tree read through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		// Throws System.Text.Json.JsonException on text that is not JSON.
		public static JSONNode Parse(string aJSON)
		{
			var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(aJSON ?? string.Empty, options)) {
				return JSONNode.From(doc.RootElement);
			}
		}
	}

	// The base node is also what a missing key or index gives: empty, 0, false, with no children.
	public class JSONNode
	{
		public virtual string Value { get { return string.Empty; } }
		public virtual int Count { get { return 0; } }

		/// <summary>
		/// A missing key gives a fresh plain node here, so node["x"] == null is false, while in
		/// SimpleJSON a missing key gives a lazy-creating node that compares equal to null.
		/// </summary>
		public virtual JSONNode this[string aKey] { get { return new JSONNode(); } }
		public virtual JSONNode this[int aIndex] { get { return new JSONNode(); } }

		public virtual JSONArray AsArray { get { return new JSONArray(); } }
		public virtual JSONClass AsObject { get { return new JSONClass(); } }

		public int AsInt {
			get {
				int i;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
				double d;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (int)d;
				return 0;
			}
		}

		public float AsFloat {
			get {
				float f;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
			}
		}

		public bool AsBool {
			get {
				bool b;
				if (bool.TryParse(Value, out b)) return b;
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d != 0;
			}
		}

		// The node's JSON text; a missing node gives "".
		public override string ToString() { return string.Empty; }

		/// <summary>
		/// A missing node converts to "" here, because only a real null reference gives null, while
		/// SimpleJSON gives null for a missing key since its lazy node equals null.
		/// </summary>
		public static implicit operator string(JSONNode d) { return ReferenceEquals(d, null) ? null : d.Value; }

		// Nodes are equal only to themselves, as in SimpleJSON.
		public static bool operator ==(JSONNode a, JSONNode b) { return ReferenceEquals(a, b); }
		public static bool operator !=(JSONNode a, JSONNode b) { return !ReferenceEquals(a, b); }
		public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				var obj = new JSONClass();
				foreach (JsonProperty p in e.EnumerateObject()) obj.Set(p.Name, From(p.Value));
				return obj;
			case JsonValueKind.Array:
				var arr = new JSONArray();
				foreach (JsonElement item in e.EnumerateArray()) arr.Add(From(item));
				return arr;
			case JsonValueKind.String:
				return new JSONData(e.GetString(), true);
			case JsonValueKind.Null:
				return new JSONData(null, false);
			default:
				return new JSONData(e.GetRawText(), false);
			}
		}

		internal static string Quote(string s)
		{
			var sb = new StringBuilder("\"");
			foreach (char c in s) {
				switch (c) {
				case '\\': sb.Append("\\\\"); break;
				case '"': sb.Append("\\\""); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default: sb.Append(c); break;
				}
			}
			return sb.Append('"').ToString();
		}
	}

	// A string, number, true/false or null.
	public class JSONData : JSONNode
	{
		private readonly string data;
		private readonly bool isString;

		public JSONData(string aData, bool aIsString)
		{
			data = aData;
			isString = aIsString;
		}

		public override string Value { get { return data ?? string.Empty; } }

		public override string ToString()
		{
			if (data == null) return "null";
			return isString ? Quote(data) : data;
		}
	}

	public class JSONArray : JSONNode, IEnumerable<JSONNode>
	{
		private readonly List<JSONNode> list = new List<JSONNode>();

		public override int Count { get { return list.Count; } }

		public override JSONNode this[int aIndex] {
			get { return aIndex >= 0 && aIndex < list.Count ? list[aIndex] : new JSONNode(); }
		}

		public override JSONArray AsArray { get { return this; } }

		public void Add(JSONNode aItem) { list.Add(aItem); }

		public IEnumerator<JSONNode> GetEnumerator() { return list.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public override string ToString()
		{
			var parts = new List<string>();
			foreach (JSONNode n in list) parts.Add(n.ToString());
			return "[" + string.Join(",", parts) + "]";
		}
	}

	public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
	{
		private readonly List<string> keys = new List<string>();
		private readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

		// Keys in document order.
		public IEnumerable<string> Keys { get { return keys; } }

		public override JSONNode this[string aKey] {
			get {
				JSONNode n;
				return aKey != null && dict.TryGetValue(aKey, out n) ? n : new JSONNode();
			}
		}

		public override JSONClass AsObject { get { return this; } }

		// A repeated key keeps its first place and takes the last value.
		public void Set(string aKey, JSONNode aItem)
		{
			if (!dict.ContainsKey(aKey)) keys.Add(aKey);
			dict[aKey] = aItem;
		}

		public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			foreach (string k in keys) yield return new KeyValuePair<string, JSONNode>(k, dict[k]);
		}
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public override string ToString()
		{
			var parts = new List<string>();
			foreach (string k in keys) parts.Add(Quote(k) + ":" + dict[k].ToString());
			return "{" + string.Join(",", parts) + "}";
		}
	}
}
