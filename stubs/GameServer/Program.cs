// Stand-in for the game's server: a small HTTP server on 127.0.0.1 that serves the song list, the song files
// and the avatars from a folder, and keeps players and scores in memory for the score upload, the rankings and
// the Facebook sync. Paths and form fields are the game's own lookups (L(n) = ResourceBootstrap.LookupString(n)),
// signatures are FileNameResolver.Md5Sum, so both sides agree by construction.
// Start: dotnet GameServer.dll <port> <songs folder>
//
// Songs folder:
//   version.txt            the song list version (an integer)
//   avatars/<id>.<ext>     the image served for avatar id <id> (song list avatars and players' avatars)
//   <dir>/info.txt         one song, key=value lines: number (default <dir>), name, artist, price, avatar, level,
//                          type (0 built-in, 1 download, bonus), flag; a value "@<n>" stands for L(n)
//   <dir>/chart-1.txt, chart-2.txt, chart-3.txt   the charts of the styles L(15300), L(13709), L(13811)
//   <dir>/audio.mp3        the song
//   <dir>/bonus-1.bin, bonus-2.bin, bonus-3.bin   the parts of a bonus song
// The sample (songs/sample) holds the files of the first downloadable song of musListX's built-in table, number
// L(4123); version.txt says 80, the built-in table's version, so the game keeps that table and never fetches the
// list (its XML, with digit placeholders as element and attribute names, cannot be parsed).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Web;

class Player
{
	public int Id, MusLib, Rev;
	public string Name, FbId, FbName;
	public Dictionary<string, int> Best = new Dictionary<string, int>(); // song + "\n" + style -> best score
}

class Refused : Exception { }

static class GameServer
{
	static string folder;
	static Dictionary<int, Player> players = new Dictionary<int, Player>();
	static Dictionary<string, int[]> tokens = new Dictionary<string, int[]>(); // token -> player id, revision
	static NameValueCollection form;

	static string L(int n) { return ResourceBootstrap.LookupString(n); }
	static string P(string rest) { return "/" + rest.TrimStart('/'); } // the path WWW sends for site + rest
	static string F(string field) { return form[field] ?? string.Empty; }
	static int Int(string s) { int n; return int.TryParse(s, out n) ? n : 0; }
	static string[] Styles() { return new[] { L(15300), L(13709), L(13811) }; } // a, b, c of the Facebook sync

	static void Main(string[] args)
	{
		folder = args[1];
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
		listener.Start();
		Console.WriteLine("GameServer on 127.0.0.1:" + args[0] + ", songs in " + Path.GetFullPath(folder));
		while (true)
		{
			HttpListenerContext ctx = listener.GetContext();
			string path = Uri.UnescapeDataString(ctx.Request.RawUrl);
			int status = 200;
			byte[] body;
			try
			{
				form = HttpUtility.ParseQueryString(new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd());
				body = Handle(path);
				if (body == null)
					status = 404;
			}
			catch (Refused)
			{
				status = 403;
				body = null;
			}
			catch (Exception e)
			{
				status = 500;
				body = Encoding.UTF8.GetBytes(e.Message);
				Console.WriteLine(e);
			}
			Console.WriteLine(ctx.Request.HttpMethod + " " + path + " " + status);
			ctx.Response.StatusCode = status;
			body = body ?? new byte[0];
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}
	}

	static byte[] Handle(string path)
	{
		if (path == P(L(2194)))
			return File.Exists(Path.Combine(folder, "version.txt")) ? Text(File.ReadAllText(Path.Combine(folder, "version.txt")).Trim()) : null;
		if (path == P(L(2275)))
			return Text(SongList());
		string[,] parts = { { L(5366), "chart-1.txt" }, { L(5368), "chart-2.txt" }, { L(5346), "chart-3.txt" }, { L(5348), "audio.mp3" },
			{ L(5353), "bonus-1.bin" }, { L(5334), "bonus-2.bin" }, { L(5336), "bonus-3.bin" } };
		foreach (Song s in Songs())
			for (int i = 0; i < parts.GetLength(0); i++)
				if (path == P(L(5295) + s.Number + parts[i, 0]))
					return File.Exists(Path.Combine(s.Dir, parts[i, 1])) ? File.ReadAllBytes(Path.Combine(s.Dir, parts[i, 1])) : null;
		string avatars = Path.Combine(folder, "avatars");
		if (Directory.Exists(avatars))
			foreach (string f in Directory.GetFiles(avatars))
			{
				string id = Path.GetFileNameWithoutExtension(f);
				if (path == P(L(5324) + id + L(5353)) || path == P(L(4585) + id + L(4544) + L(4604)) || path == P(L(4585) + id + L(4544) + L(4582)))
					return File.ReadAllBytes(f);
			}
		if (path == P(L(12966)))
			return Text(Upload());
		if (path == P(L(12827)))
			return Text(Top());
		if (path == P(L(13014)))
			return Text(Friends());
		if (path == P(L(12894)))
			return Text(Overall());
		if (path == "/mobile/asp/v1/inicial.asp")
			return Text(Login());
		if (path == "/mobile/asp/v1/atualiza.asp")
			return Text(Sync());
		if (path == "/mobile/asp/on.asp")
			return Text("1");
		return null;
	}

	static byte[] Text(string s) { return Encoding.UTF8.GetBytes(s); }

	// ---- songs ----

	class Song
	{
		public string Dir, Number;
		public Dictionary<string, string> Info = new Dictionary<string, string>();
		public string Get(string key, string missing) { string v; return Info.TryGetValue(key, out v) ? v : missing; }
	}

	static List<Song> Songs()
	{
		List<Song> songs = new List<Song>();
		foreach (string dir in Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.Ordinal))
		{
			if (!File.Exists(Path.Combine(dir, "info.txt")))
				continue;
			Song s = new Song { Dir = dir };
			foreach (string line in File.ReadAllLines(Path.Combine(dir, "info.txt")))
			{
				int eq = line.IndexOf('=');
				if (eq <= 0)
					continue;
				string v = line.Substring(eq + 1).Trim();
				int n;
				if (v.StartsWith("@") && int.TryParse(v.Substring(1), out n))
					v = L(n);
				else if (v == "bonus")
					v = L(9917);
				s.Info[line.Substring(0, eq).Trim()] = v;
			}
			s.Number = s.Get("number", Path.GetFileName(dir));
			songs.Add(s);
		}
		return songs;
	}

	// The XML musListX reads, encrypted the way ContentDecryptor decrypts it: base64 of IV + AES-256-CBC (PKCS7),
	// key SHA-256 of the key text L(15251).
	static string SongList()
	{
		StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
		xml.Append("<!-- " + L(2102) + " " + L(2080) + " -->\n<" + L(15238) + ">\n");
		foreach (Song s in Songs())
		{
			xml.Append("<song");
			Attr(xml, 12905, s.Get("name", string.Empty));
			Attr(xml, 13709, s.Get("artist", string.Empty));
			Attr(xml, 2088, s.Get("price", "0"));
			Attr(xml, 5330, s.Get("avatar", null));
			Attr(xml, 2094, s.Number);
			Attr(xml, 13405, s.Get("level", "0"));
			Attr(xml, 2092, s.Get("type", "1"));
			Attr(xml, 2067, s.Get("flag", null));
			xml.Append("/>\n");
		}
		xml.Append("</" + L(15238) + ">\n");
		using (Aes aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(L(15251)));
			aes.GenerateIV();
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(xml.ToString()), aes.IV, PaddingMode.PKCS7);
			return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
		}
	}

	static void Attr(StringBuilder xml, int name, string value)
	{
		if (value != null)
			xml.Append(" " + L(name) + "=\"" + SecurityElement.Escape(value) + "\"");
	}

	// ---- players and scores ----

	static Player Get(int id)
	{
		Player p;
		if (!players.TryGetValue(id, out p))
			players[id] = p = new Player { Id = id };
		return p;
	}

	static void Record(Player p, string song, string style, int score)
	{
		if (score > Best(p, song, style))
		{
			p.Best[song + "\n" + style] = score;
			p.Rev++;
		}
	}

	static int Best(Player p, string song, string style)
	{
		int n;
		return p.Best.TryGetValue(song + "\n" + style, out n) ? n : 0;
	}

	static void Check(string signature, string signed)
	{
		if (!string.Equals(signature, FileNameResolver.Md5Sum(signed), StringComparison.OrdinalIgnoreCase))
			throw new Refused();
	}

	static string NewToken(Player p)
	{
		string token = Guid.NewGuid().ToString("N");
		tokens[token] = new[] { p.Id, p.Rev };
		return token;
	}

	// Score upload: keeps the best score per player, song and style; answers a fresh token.
	static string Upload()
	{
		string sep = L(13327);
		string id = F(L(13116)), name = F(L(13083)), score = F(L(13058)), song = F(L(14411)), style = F(L(13062)), unlocked = F(L(13066));
		Check(F(L(12962)), id + sep + name + sep + score + sep + song + sep + style + sep + unlocked);
		Player p = Get(Int(id));
		p.Name = name;
		if (Int(unlocked) > p.MusLib)
		{
			p.MusLib = Int(unlocked);
			p.Rev++;
		}
		Record(p, song, style, Int(score));
		return NewToken(p);
	}

	// Top list of a song and style; records a signed score first.
	static string Top()
	{
		string sep = L(13327);
		string song = F(L(13027)), style = F(L(13062)), id = F("id"), score = F(L(12816));
		if (score != string.Empty)
		{
			Check(F(L(12962)), id + sep + score + sep + song + sep + style);
			Record(Get(Int(id)), song, style, Int(score));
		}
		return Table(players.Values.Select(p => new KeyValuePair<Player, int>(p, Best(p, song, style))), Int(id));
	}

	// Overall ranking: the sum of each player's best scores in a style.
	static string Overall()
	{
		string style = F(L(13062));
		return Table(players.Values.Select(p => new KeyValuePair<Player, int>(p, p.Best.Where(b => b.Key.EndsWith("\n" + style)).Sum(b => b.Value))), Int(F(L(13116))));
	}

	// Lines "name, user key, score", best first, up to 50; with more players and the asking player below rank 50, the
	// 51-line window menuMus.loadRank reads: lines 0-38 the top 39, line 39 a placeholder (user key L(4509)) whose
	// third field v makes lines 40-49 show ranks v-5 .. v+4, lines 40-49 the players of those ranks (v = the player's
	// rank, moved up near the end of the list), line 50 (never read) the placeholder again.
	static string Table(IEnumerable<KeyValuePair<Player, int>> scores, int me)
	{
		string sep = L(13327);
		List<KeyValuePair<Player, int>> rows = scores.Where(r => r.Value > 0).OrderByDescending(r => r.Value).ThenBy(r => r.Key.Id).ToList();
		List<string> lines = rows.Select(r => (r.Key.FbName ?? r.Key.Name ?? r.Key.Id.ToString()) + sep + (r.Key.Name ?? r.Key.FbId ?? r.Key.Id.ToString()) + sep + r.Value).ToList();
		int mine = rows.FindIndex(r => r.Key.Id == me);
		if (lines.Count > 50 && mine >= 50)
		{
			int first = Math.Min(mine - 5, lines.Count - 10);
			string gap = sep + L(4509) + sep + (first + 6);
			return string.Join(L(15952), lines.Take(39).Concat(new[] { gap }).Concat(lines.Skip(first).Take(10)).Concat(new[] { gap }));
		}
		return string.Join(L(15952), lines.Take(50));
	}

	// Friends ranking: "id, score" for each listed player with a score for the song (in the style when one is sent,
	// else the best of the styles), best first.
	static string Friends()
	{
		string song = F(L(13027)), style = F(L(13062));
		List<string> ids = F(L(13032)).Split(',').ToList();
		ids.Add(F(L(13116)));
		var rows = new List<KeyValuePair<int, int>>();
		foreach (int id in ids.Where(i => i != string.Empty).Select(Int).Distinct())
		{
			Player p;
			if (!players.TryGetValue(id, out p))
				continue;
			int score = style != string.Empty ? Best(p, song, style) : Styles().Max(s => Best(p, song, s));
			if (score > 0)
				rows.Add(new KeyValuePair<int, int>(id, score));
		}
		return string.Join(L(15952), rows.OrderByDescending(r => r.Value).ThenBy(r => r.Key).Select(r => r.Key + L(13327) + r.Value));
	}

	// "song-a-b-c" per song with a score, joined by "/", or "0".
	static string Points(Player p)
	{
		if (p == null)
			return "0";
		string[] styles = Styles();
		var songs = p.Best.Keys.Select(k => k.Substring(0, k.IndexOf('\n'))).Distinct().OrderBy(s => s, StringComparer.Ordinal);
		string pts = string.Join("/", songs.Where(s => styles.Any(st => Best(p, s, st) > 0)).Select(s => s + "-" + string.Join("-", styles.Select(st => Best(p, s, st)))));
		return pts == string.Empty ? "0" : pts;
	}

	// Facebook login: finds or creates the player of the Facebook id (a device with no player yet, idGFAtual 0,
	// becomes that player's device; an unknown device player id is taken for a new account).
	static string Login()
	{
		string idRede = F("idRede"), email = F("email"), nome = F("nome"), idGF = F("idGFAtual"), musLib = F("musLib");
		Check(F("Seg"), idRede + "-" + email + "-" + idGF + "-" + musLib);
		int device = Int(idGF);
		Player p = players.Values.FirstOrDefault(x => x.FbId == idRede);
		if (p == null)
		{
			Player d;
			bool free = device != 0 && (!players.TryGetValue(device, out d) || d.FbId == null);
			p = Get(free ? device : players.Keys.DefaultIfEmpty(0).Max() + 1);
			p.FbId = idRede;
		}
		if (nome != string.Empty)
			p.FbName = nome;
		if (Int(musLib) > p.MusLib)
		{
			p.MusLib = Int(musLib);
			p.Rev++;
		}
		if (device == 0)
			device = p.Id;
		int[] t;
		bool same = tokens.TryGetValue(F("dataA"), out t) && t[0] == p.Id && t[1] == p.Rev && device == p.Id;
		List<string> friends = new List<string>();
		foreach (string f in F("friends").Split(','))
		{
			Player fp = players.Values.FirstOrDefault(x => x.FbId == f && f != string.Empty);
			if (fp != null)
				friends.Add(f + "-" + fp.Id);
		}
		Player dp;
		players.TryGetValue(device, out dp);
		string ptsGF = Points(p), ptsGFd = Points(dp);
		return JsonSerializer.Serialize(new Dictionary<string, object> {
			{ "id", p.Id }, { "musLib", p.MusLib }, { "ptsGF", ptsGF }, { "ptsGFd", ptsGFd }, { "idGFAtual", device },
			{ "dataI", same ? 1 : 0 }, { "friendsGF", friends.Count > 0 ? string.Join("/", friends) : "0" }, { "dataS", NewToken(p) },
			{ "seg", FileNameResolver.Md5Sum(p.Id + "-" + p.MusLib + "-" + ptsGF + "-" + ptsGFd + "-" + device) } });
	}

	// Facebook sync: stores the scores of ptsApar ("insert//update", each "song-a-b-c" joined by "/"); answers a fresh token.
	static string Sync()
	{
		string idGF = F("idGFAtual"), ptsApar = F("ptsApar"), ptsInsere = F("ptsInsere");
		Check(F("Seg"), idGF + "-" + ptsApar + "-" + ptsInsere);
		Player p = Get(Int(idGF));
		string[] styles = Styles();
		foreach (string entry in ptsApar.Split('/'))
		{
			string[] v = entry.Split('-');
			if (v.Length == 4)
				for (int i = 0; i < 3; i++)
					Record(p, v[0], styles[i], Int(v[i + 1]));
		}
		return NewToken(p);
	}
}
