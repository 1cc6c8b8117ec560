// The game's session state for the rankings: the Facebook friends FacebookLoginController saved (with the signed-in
// player's own Facebook id, name and game id), the avatars the menu downloaded, and the age of the cached rankings.
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
/// <summary>
/// Keeps static lookups from game id to Facebook id, from Facebook id to name, the ordered game
/// ids, and downloaded avatars. Refresh rebuilds the first three from saved preferences and the
/// friends file. Every friend and avatar call first goes through Load, which clears the avatars and
/// reruns Refresh when the data folder differs from the one remembered, so the first call fills
/// everything. RankingCacheAge stands apart and only reads a cache file's write time.
/// </summary>
public static class GameStatus
{
	private static Dictionary<string, string> fbIdByGameId = new Dictionary<string, string>();
	private static Dictionary<string, string> nameByFbId = new Dictionary<string, string>();
	private static List<string> gameIds = new List<string>();
	private static Dictionary<string, Texture2D> avatars = new Dictionary<string, Texture2D>();
	private static string folder;
	
	public static void Refresh()
	{
		folder = Application.persistentDataPath;
		fbIdByGameId.Clear();
		nameByFbId.Clear();
		gameIds.Clear();
		// When not signed in, the lookups stay empty, so friend calls return empty strings.
		if (FileNameResolver.GetString("fbLogado") != "true")
		{
			return;
		}
		string myFbId = FileNameResolver.GetString("fbUserId");
		// The game id becomes text, e.g. 42 gives "42", the same form as the friend entries' keys.
		string myGameId = string.Empty + FileNameResolver.GetInt("idGF");
		fbIdByGameId[myGameId] = myFbId;
		nameByFbId[myFbId] = FileNameResolver.GetString("fbUserName");
		gameIds.Add(myGameId);
		string friendsFile = folder + "/data/fb/" + FileNameResolver.Md5Sum("friends") + ".gf";
		if (!File.Exists(friendsFile))
		{
			return;
		}
		// Entries are separated by "/", each "fbId-name-gameId"; an entry with under three parts,
		// or a game id already present (the player's own included), is skipped, so the first
		// occurrence wins.
		foreach (string entry in File.ReadAllText(friendsFile).Split(new string[] { "/" }, StringSplitOptions.None))
		{
			string[] parts = entry.Split(new string[] { "-" }, StringSplitOptions.None);
			if (parts.Length < 3 || fbIdByGameId.ContainsKey(parts[2]))
			{
				continue;
			}
			fbIdByGameId[parts[2]] = parts[0];
			nameByFbId[parts[0]] = parts[1];
			gameIds.Add(parts[2]);
		}
	}
	
	private static void Load()
	{
		// folder starts null, so the first call always loads.
		if (folder != Application.persistentDataPath)
		{
			avatars.Clear();
			Refresh();
		}
	}
	
	public static string friendIdFB(string userKey)
	{
		Load();
		string fbId;
		return userKey != null && fbIdByGameId.TryGetValue(userKey, out fbId) ? fbId : string.Empty;
	}
	
	public static string FriendName(string friendId)
	{
		Load();
		string name;
		return friendId != null && nameByFbId.TryGetValue(friendId, out name) ? name : string.Empty;
	}
	
	public static string FriendIds()
	{
		Load();
		return string.Join(",", gameIds);
	}
	
	public static void SetAvatar(string facebookId, Texture2D texture)
	{
		Load();
		avatars[facebookId] = texture;
	}
	
	public static Texture2D GetAvatar(string facebookId)
	{
		Load();
		Texture2D texture;
		return avatars.TryGetValue(facebookId, out texture) ? texture : null;
	}
	
	public static int RankingCacheAge(string songKey, int rankType, string modeKey)
	{
		string cacheName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(12839) + songKey);
		// Type 0 hashes song and mode, 2 the mode only, and any other value the song only.
		if (rankType == 0)
			cacheName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(12883) + songKey + modeKey);
		else if (rankType == 2)
			cacheName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(11665) + modeKey);
		string cacheFile = Application.persistentDataPath + ResourceBootstrap.LookupString(12842) + cacheName + ResourceBootstrap.LookupString(15291);
		if (!File.Exists(cacheFile))
		{
			return int.MaxValue;
		}
		// Whole minutes, truncated: a file written 90 seconds ago gives 1.
		return (int)(DateTime.Now - File.GetLastWriteTime(cacheFile)).TotalMinutes;
	}
}
