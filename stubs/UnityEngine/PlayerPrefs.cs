// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not available here): kept in PlayerPrefs.txt in the
// data folder named by the environment variable PROGRAM_DATA (default: ProgramData under the current directory),
// one "type<TAB>key<TAB>value" line each (key and value as JSON strings). Every change is saved at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string folder;
		static Dictionary<string, object> values;

		internal static string DataFolder
		{
			get
			{
				if (folder == null)
				{
					folder = Environment.GetEnvironmentVariable("PROGRAM_DATA");
					if (string.IsNullOrEmpty(folder))
						folder = Path.Combine(Directory.GetCurrentDirectory(), "ProgramData");
				}
				return folder;
			}
		}

		static string FilePath { get { return Path.Combine(DataFolder, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						foreach (var line in File.ReadAllLines(FilePath))
						{
							var parts = line.Split('\t');
							if (parts.Length != 3)
								continue;
							string key = Unescape(parts[1]), value = Unescape(parts[2]);
							if (parts[0] == "i")
								values[key] = int.Parse(value, CultureInfo.InvariantCulture);
							else if (parts[0] == "f")
								values[key] = float.Parse(value, CultureInfo.InvariantCulture);
							else
								values[key] = value;
						}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			var text = new StringBuilder();
			foreach (var pair in Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(DataFolder);
			File.WriteAllText(FilePath, text.ToString());
		}

		// Keys and values are written as JSON strings, so tabs and line ends in them stay.
		static string Escape(string s) { return JsonSerializer.Serialize(s); }
		static string Unescape(string s) { return JsonSerializer.Deserialize<string>(s); }

		// A new run: the data folder is read again from PROGRAM_DATA and the values from its file.
		internal static void Reset()
		{
			folder = null;
			values = null;
		}
	}
}
