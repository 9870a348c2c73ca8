// Stand-in for `Util`, the helper from the Facebook SDK samples: reads the graph answers for
// "/me" and "/me/friends" with System.Text.Json, and builds a picture query.
using System.Collections.Generic;
using System.Text.Json;

public static class Util
{
	public static Dictionary<string, string> DeserializeJSONMe(string response)
	{
		var me = new Dictionary<string, string>();
		using (JsonDocument doc = JsonDocument.Parse(response))
			foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				me[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
		return me;
	}

	public static List<object> DeserializeJSONMyFriends(string response)
	{
		var friends = new List<object>();
		using (JsonDocument doc = JsonDocument.Parse(response))
		{
			if (!doc.RootElement.TryGetProperty("data", out JsonElement data)) return friends;
			foreach (JsonElement f in data.EnumerateArray())
			{
				var friend = new Dictionary<string, object>();
				foreach (JsonProperty p in f.EnumerateObject())
					friend[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
				friends.Add(friend);
			}
		}
		return friends;
	}

	public static string GetPictureURL(string facebookID, int width, int height)
	{
		return "/" + facebookID + "/picture?width=" + width + "&height=" + height;
	}
}
