// Stand-in for the SimpleJSON library: Parse, the string indexer and the conversion to string,
// handing the parsing to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// A parsed JSON value.
    /// </summary>
    public class JSONNode
    {
        readonly JsonElement element;

        JSONNode(JsonElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Throws on bad JSON.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return new JSONNode(document.RootElement.Clone());
            }
        }

        /// <summary>
        /// The member under the key; null when it is missing or this is not an object.
        /// </summary>
        public JSONNode this[string aKey]
        {
            get
            {
                if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out JsonElement value))
                {
                    return new JSONNode(value);
                }
                return null;
            }
        }

        public static implicit operator string(JSONNode d)
        {
            return (object)d == null ? null : d.ToString();
        }

        /// <summary>
        /// Strings as they are, anything else as its JSON text.
        /// </summary>
        public override string ToString()
        {
            return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
        }
    }
}
