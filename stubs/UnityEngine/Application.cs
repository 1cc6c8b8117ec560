// Stand-in for Unity's engine: Application, Screen, SystemInfo, PlayerPrefs, Debug and their enums.
// Settings come from environment variables (GAME_DATA_DIR, GAME_OFFLINE, GAME_OS, GAME_MEMORY_MB) or the Driver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public enum KeyCode { Escape = 27 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		internal static string level = "";

		/// <summary>
		/// The platform is always Android in this stub, whatever machine runs it; Unity reports the
		/// platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get { return level; } }

		public static string persistentDataPath
		{
			get
			{
				string p = Driver.DataPath;
				if (string.IsNullOrEmpty(p)) p = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rhythm-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static NetworkReachability internetReachability
		{
			get
			{
				string off = Environment.GetEnvironmentVariable("GAME_OFFLINE");
				return !string.IsNullOrEmpty(off) && off != "0" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		// Only records the level: the driver loads it at the end of the frame.
		public static void LoadLevel(string name) { Driver.pendingLevel = name; }

		/// <summary>
		/// Only logs the URL; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here; Unity reports the current screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Taken from GAME_OS with a fixed default; Unity reports the real operating system.
		/// </summary>
		public static string operatingSystem { get { return Environment.GetEnvironmentVariable("GAME_OS") ?? "Android OS"; } }

		public static int systemMemorySize
		{
			get { int mb; return int.TryParse(Environment.GetEnvironmentVariable("GAME_MEMORY_MB"), out mb) ? mb : 2048; }
		}
	}

	// Kept in playerprefs.json under the data folder: written by Save, read on first use after Driver.Reset.
	public static class PlayerPrefs
	{
		internal static bool loaded;
		static Dictionary<string, string[]> prefs = new Dictionary<string, string[]>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, string[]> Prefs
		{
			get
			{
				if (!loaded)
				{
					loaded = true;
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
				}
				return prefs;
			}
		}

		static string Get(string key, string type)
		{
			string[] v;
			return Prefs.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
		}

		static void Set(string key, string type, string value) { Prefs[key] = new[] { type, value }; }

		public static int GetInt(string key) { string v = Get(key, "i"); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key) { string v = Get(key, "f"); return v == null ? 0f : float.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return Get(key, "s") ?? ""; }
		public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
	}

	public static class Debug
	{
		static void Write(string line)
		{
			Driver.Log.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Write("Error: " + (message == null ? "Null" : message.ToString())); }

		static readonly HashSet<string> traced = new HashSet<string>();

		// The stack trace goes to the error stream once for each distinct exception.
		public static void LogException(Exception exception)
		{
			Write("Exception: " + exception.GetType().Name + ": " + exception.Message);
			if (traced.Add(exception.ToString())) Console.Error.WriteLine(exception);
		}
	}
}
