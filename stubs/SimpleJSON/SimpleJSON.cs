// Stand-in for the SimpleJSON library (namespace SimpleJSON); the parsing is System.Text.Json's.
// A missing key or index gives an empty node: Value "", Count 0, AsInt 0, AsBool false.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) =>
            new JSONNode(string.IsNullOrWhiteSpace(aJSON) ? null : JsonNode.Parse(aJSON), true);
    }

    public class JSONNode
    {
        readonly JsonNode node;
        readonly bool present; // false for a missing key/index
        internal JSONNode(JsonNode node, bool present) { this.node = node; this.present = present; }

        public JSONNode this[string aKey] =>
            node is JsonObject o && o.TryGetPropertyValue(aKey, out var v) ? new JSONNode(v, true) : new JSONNode(null, false);

        public JSONNode this[int aIndex]
        {
            get
            {
                if (node is JsonArray a && aIndex >= 0 && aIndex < a.Count) return new JSONNode(a[aIndex], true);
                if (node is JsonObject o && aIndex >= 0 && aIndex < o.Count) return new JSONNode(o[aIndex], true);
                return new JSONNode(null, false);
            }
        }

        public int Count => node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0;

        // A string's text without quotes, a number's or bool's text, "" for objects, arrays and missing nodes.
        public string Value
        {
            get
            {
                if (node == null) return present ? "null" : "";
                if (node is JsonValue v)
                    return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
                return "";
            }
        }

        public int AsInt => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (int)d : 0;
        public bool AsBool => bool.TryParse(Value, out var b) ? b : !string.IsNullOrEmpty(Value) && Value != "null" && Value != "0";

        public static implicit operator string(JSONNode n) => n?.Value;

        public override string ToString() => node != null ? node.ToJsonString() : present ? "null" : "";
    }
}
