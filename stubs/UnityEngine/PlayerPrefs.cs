// Stand-in for Unity's PlayerPrefs: typed key/values kept in a JSON file under Application.persistentDataPath, loaded on first use and written on each change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;   // value prefixed by its type: i or s

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}

		static string Get(string key, char type) { return Values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null; }
		/// <summary>
		/// Unity keeps changes in memory until Save or a normal quit; here every Set writes the
		/// whole file at once.
		/// </summary>
		static void Set(string key, char type, string v) { Values[key] = type + v; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

		internal static void Forget() { values = null; }
	}
}
