// The game's second store of the player's best scores and list version, apart from PlayerPrefs: kept in its own
// file in the data folder, written by Save and read back on the next run (reloaded when the data folder changes).
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
public static class ScoreStore
{
	private static Dictionary<string, string> values;
	private static string folder;
	
	private static string FilePath
	{
		get { return Path.Combine(folder, "scorestore.json"); }
	}
	
	private static Dictionary<string, string> Values
	{
		get
		{
			string p = Application.persistentDataPath;
			if (values == null || p != folder)
			{
				folder = p;
				values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
			}
			return values;
		}
	}
	
	public static int GetInt(string key)
	{
		string v;
		int n;
		return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
	}
	
	public static void SetInt(string key, int value)
	{
		Values[key] = value.ToString(CultureInfo.InvariantCulture);
	}
	
	public static string GetString(string key)
	{
		string v;
		return Values.TryGetValue(key, out v) ? v : string.Empty;
	}
	
	public static void SetString(string key, string value)
	{
		Values[key] = value ?? string.Empty;
	}
	
	public static void DeleteKey(string key)
	{
		Values.Remove(key);
	}
	
	public static void Save()
	{
		Dictionary<string, string> v = Values;
		File.WriteAllText(FilePath, JsonSerializer.Serialize(v));
	}
}
