// Stand-in for the SimpleJSON library's JSONNode; System.Text.Json does the parsing.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;
        JSONNode(JsonElement element) { this.element = element; }

        public static JSONNode Parse(string aJSON) => new JSONNode(JsonDocument.Parse(aJSON).RootElement);

        public JSONNode this[int aIndex] =>
            element.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength() ? new JSONNode(element[aIndex]) : null;

        public JSONNode this[string aKey] =>
            element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out var v) ? new JSONNode(v) : null;

        public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0;

        /// <summary>The node's JSON text: a string keeps its quotes.</summary>
        public override string ToString() => element.GetRawText();

        public static explicit operator string(JSONNode d) =>
            d == null ? null : d.element.ValueKind == JsonValueKind.String ? d.element.GetString() : d.element.GetRawText();
    }
}
