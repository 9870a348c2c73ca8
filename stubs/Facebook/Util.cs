// Stand-in for `Util`, the helper from the Facebook SDK samples: reads the graph answers for
// "/me" and "/me/friends" with System.Text.Json, and builds a picture query.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public static class Util
{
	public static Dictionary<string, string> DeserializeJSONMe(string response)
	{
		using (JsonDocument doc = JsonDocument.Parse(response))
			return Fields(doc.RootElement);
	}

	public static List<object> DeserializeJSONMyFriends(string response)
	{
		using (JsonDocument doc = JsonDocument.Parse(response))
		{
			if (!doc.RootElement.TryGetProperty("data", out JsonElement data)) return new List<object>();
			return data.EnumerateArray().Select(f => (object)Fields(f).ToDictionary(p => p.Key, p => (object)p.Value)).ToList();
		}
	}

	// An object's fields as text: strings as they are, anything else as its JSON.
	static Dictionary<string, string> Fields(JsonElement e)
	{
		return e.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText());
	}

	public static string GetPictureURL(string facebookID, int width, int height)
	{
		return "/" + facebookID + "/picture?width=" + width + "&height=" + height;
	}
}
