// Stand-in for the Facebook SDK for Unity (6.x API): FB, FBResult, FacebookDelegate, Facebook.HttpMethod,
// Facebook.MiniJSON.Json. Signs in the account of the profile file named by env GAME_FB_PROFILE
// ({"id","first_name","email","friends":[{"id","first_name"}]}); without one, login is refused. Sends nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Error { get; private set; }
	public string Text { get; private set; }
}

public static class FB
{
	static Dictionary<string, object> profile;

	public static bool IsLoggedIn { get { return profile != null; } }
	public static string UserId { get { return profile != null ? Field(profile, "id") : ""; } }

	public static void Login(string scope, FacebookDelegate callback)
	{
		string path = Environment.GetEnvironmentVariable("GAME_FB_PROFILE");
		profile = !string.IsNullOrEmpty(path) && File.Exists(path) ? Facebook.MiniJSON.Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object> : null;
		if (profile == null)
			callback(new FBResult("", "Login refused: no Facebook profile (GAME_FB_PROFILE)"));
		else
			callback(new FBResult(JsonSerializer.Serialize(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", UserId } })));
	}

	// The game's one query: me?fields=first_name,email,friends...fields(first_name,id), answered Graph-style.
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback)
	{
		// The query and method are never read, so every query gets the same answer built from the
		// profile file, where the SDK sends the query to the Graph API.
		if (profile == null)
		{
			callback(new FBResult("", "Not logged in"));
			return;
		}
		var me = new Dictionary<string, object>();
		if (profile.ContainsKey("first_name")) me["first_name"] = Field(profile, "first_name");
		if (profile.ContainsKey("email")) me["email"] = Field(profile, "email");
		var data = new List<object>();
		object friends;
		if (profile.TryGetValue("friends", out friends) && friends is List<object>)
			foreach (object f in (List<object>)friends)
			{
				var d = f as Dictionary<string, object>;
				if (d != null)
					data.Add(new Dictionary<string, object> { { "first_name", Field(d, "first_name") }, { "id", Field(d, "id") } });
			}
		me["friends"] = new Dictionary<string, object> { { "data", data } };
		me["id"] = UserId;
		callback(new FBResult(JsonSerializer.Serialize(me)));
	}

	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		// The callback runs at once with an empty JSON object, where the SDK first shows the
		// request dialog to the player.
		if (callback != null)
			callback(new FBResult("{}"));
	}

	static string Field(Dictionary<string, object> d, string key)
	{
		object v;
		return d.TryGetValue(key, out v) && v != null ? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) : "";
	}
}

namespace Facebook
{
	public enum HttpMethod { GET }
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// JSON -> Dictionary<string, object> / List<object> / string / long / double / bool / null; null for text that is no JSON.
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return Convert(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					var l = new List<object>();
					foreach (JsonElement i in e.EnumerateArray())
						l.Add(Convert(i));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long n;
					return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
