// Stand-in for SimpleJSON: JSON.Parse hands the text to System.Text.Json; a JSONNode reads members,
// Value, AsBool and converts to string.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text)) return new JSONNode(doc.RootElement.Clone());
		}
	}

	public class JSONNode
	{
		readonly JsonElement element;
		readonly bool exists;

		internal JSONNode(JsonElement element) { this.element = element; exists = true; }
		JSONNode() { }

		public JSONNode this[string key]
		{
			get
			{
				if (exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement child))
					return new JSONNode(child);
				return new JSONNode();
			}
		}

		public string Value
		{
			get
			{
				if (!exists) return "";
				switch (element.ValueKind)
				{
					case JsonValueKind.String: return element.GetString();
					case JsonValueKind.Null: return "";
					default: return element.GetRawText();
				}
			}
		}

		public bool AsBool
		{
			// Text other than true or false, such as "1", gives false in this stub; SimpleJSON's
			// AsBool treats any other non-empty text as true.
			get { return bool.TryParse(Value, out bool b) && b; }
		}

		public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
	}
}
