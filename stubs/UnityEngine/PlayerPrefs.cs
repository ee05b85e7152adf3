// Stand-in for the game engine's PlayerPrefs: the game's saved keys, kept in prefs.json under
// Application.persistentDataPath (numbers for Int keys, strings for String keys), so progress
// outlives the program as it does on the phone. The file is read once and written on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "prefs.json"); } }

		static Dictionary<string, object> Values {
			get {
				if (values != null)
					return values;
				values = new Dictionary<string, object> ();
				if (File.Exists (FilePath)) {
					using JsonDocument doc = JsonDocument.Parse (File.ReadAllText (FilePath));
					foreach (JsonProperty p in doc.RootElement.EnumerateObject ())
						values [p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32 () : (object)p.Value.GetString ();
				}
				return values;
			}
		}

		static void Save ()
		{
			File.WriteAllText (FilePath, JsonSerializer.Serialize (values, new JsonSerializerOptions { WriteIndented = true }));
		}

		public static bool HasKey (string key)
		{
			return Values.ContainsKey (key);
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return Values.TryGetValue (key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return Values.TryGetValue (key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Values [key] = value;
			Save ();
		}

		public static void SetString (string key, string value)
		{
			Values [key] = value;
			Save ();
		}

		public static void DeleteKey (string key)
		{
			if (Values.Remove (key))
				Save ();
		}
	}
}
