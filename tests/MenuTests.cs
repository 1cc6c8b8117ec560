// Tests of the menu scene through the host beside the server stand-in: the catalogue, the menu's jobs (unlock, download,
// ranking, launch), Facebook login and score sync; then the rules they rest on (list versions, unlock price, free play).
// Values another scene would have left (coins earned in a game, the login scene's keys) are stored before a run and
// saved, as the app saves PlayerPrefs when it quits.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The server stand-in with a song list version (81) above the menu's built-in table (80).
public class NewerListServer : ServerFixture
{
	public NewerListServer() : base(RepoFile(Path.Combine("tests", "data", "menu", "newer"))) { }
}

public class MenuTests : SceneTest, IClassFixture<NewerListServer>
{
	readonly NewerListServer newer;

	public MenuTests(ServerFixture server, NewerListServer newer) : base(server) { this.newer = newer; }

	static GameObject Menu { get { return Find(L(9925)); } }
	static musListX List { get { return Menu.GetComponent<musListX>(); } }
	static string SavedList { get { return SavedFile(L(4243)); } }
	// The friends file FacebookLoginController writes, and the menu's cached friends ranking of song 1.
	static string FriendsFile { get { return Data + "/data/fb/" + FileNameResolver.Md5Sum("friends") + ".gf"; } }
	static string FriendsRankingOfSong1 { get { return Data + L(12842) + FileNameResolver.Md5Sum(L(12839) + 1) + L(15291); } }
	static string RowText(int row, int part) { return Find(L(9891) + row).transform.Find(L(part)).GetComponent<TextMesh>().text; }

	// Another data folder (a device), with PlayerPrefs read afresh from it.
	void Device(string name)
	{
		Driver.DataPath = Path.Combine(Root, name, "data");
		Directory.CreateDirectory(Driver.DataPath);
		Driver.Reset();
	}

	// The last list check was at another minute (musListX checks at most once a clock minute).
	static void LastCheckElsewhen() { PlayerPrefs.SetInt(L(4260), (DateTime.Now.Minute + 30) % 60); }

	static void Open(float seconds = 3f)
	{
		PlayerPrefs.Save();
		Assert.True(HostApp.Open("menu"));
		Driver.Run(seconds);
	}

	static FacebookLoginController Login(string profile)
	{
		string old = Environment.GetEnvironmentVariable("GAME_FB_PROFILE");
		Environment.SetEnvironmentVariable("GAME_FB_PROFILE", profile);
		try
		{
			LastCheckElsewhen();
			Open();
			FacebookLoginController fb = Menu.GetComponent<FacebookLoginController>();
			Run("call L9925 FacebookLoginController CallFBLogin");
			Driver.RunUntil(() => fb.logCorreto || fb.deuErro || fb.deuErroLogin || fb.deuErroLoginD, 10);
			PlayerPrefs.Save();
			return fb;
		}
		finally { Environment.SetEnvironmentVariable("GAME_FB_PROFILE", old); }
	}

	string Profile(string id, string name, string friendId, string friendName)
	{
		string path = Path.Combine(Root, id + ".json");
		File.WriteAllText(path, "{\"id\":\"" + id + "\",\"first_name\":\"" + name + "\",\"email\":\"" + id + "@example.com\",\"friends\":[{\"id\":\"" + friendId + "\",\"first_name\":\"" + friendName + "\"}]}");
		return path;
	}

	// The catalogue: the built-in table, the update check with nothing newer, then a newer list downloaded and saved;
	// a login waits for that check.
	[Fact]
	public void Catalogue_BuiltInTable_UpdateCheck_NewerListDownloadedAndSaved()
	{
		LastCheckElsewhen();
		Open();
		Assert.True(List.IsCheckDone());
		Assert.Equal(84, List.GetRowCount());
		Assert.Equal(L(4248), RowText(0, 13500));
		Assert.Equal(0, PlayerPrefs.GetInt(L(4286)));
		Assert.False(File.Exists(SavedList));

		Driver.ServerAddress = newer.Address;
		LastCheckElsewhen();
		Open();
		Assert.Equal(1, PlayerPrefs.GetInt("musListAtu"));
		Assert.True(File.Exists(SavedList));
		// The saved list decrypts and holds its markers, but its element names are placeholders (digits), which no XML
		// parser takes: the check ends, the built-in table stays in use and the saved version goes back to 0.
		Assert.True(List.IsCheckDone());
		Assert.Equal(84, List.GetRowCount());
		Assert.Equal(0, PlayerPrefs.GetInt(L(4286)));
		Assert.True(Login(Profile("fb" + Guid.NewGuid().ToString("N"), "Cid", "fbnone", "Dan")).logCorreto);
	}

	// The menu: unlock a song with earned coins, download it from the server, its ranking, and play it.
	[Fact]
	public void Menu_UnlockWithCoins_DownloadSong_Ranking_LaunchGame()
	{
		FileNameResolver.SetInt(L(14242), 3);
		LastCheckElsewhen();
		Open();
		Assert.Equal("1", Find(L(9751)).guiText.text);
		Assert.Null(Find(L(9891) + 4));

		Run("tap L9761", "wait 1");
		Assert.Equal(5, PlayerPrefs.GetInt(L(13102)));
		Assert.Equal(2, PlayerPrefs.GetInt(L(14242)));
		Assert.Equal("2", Find(L(8596)).guiText.text);
		Assert.Equal(L(4157), RowText(4, 13500));
		Assert.Equal(L(4105), Find(L(9751)).guiText.text);

		Run("drag 640 150 640 600", "wait 4", "tap L9891+4", "wait 3");
		string song = ServerFixture.RepoFile(Path.Combine("stubs", "GameServer", "songs", "sample"));
		Assert.Equal(File.ReadAllBytes(Path.Combine(song, "chart-1.txt")), File.ReadAllBytes(SavedFile(L(14411) + L(4123) + L(15300))));
		Assert.Equal(File.ReadAllBytes(Path.Combine(song, "chart-2.txt")), File.ReadAllBytes(SavedFile(L(14411) + L(4123) + L(13709))));
		Assert.Equal(File.ReadAllBytes(Path.Combine(song, "chart-3.txt")), File.ReadAllBytes(SavedFile(L(14411) + L(4123) + L(13811))));
		Assert.Equal(File.ReadAllBytes(Path.Combine(song, "audio.mp3")), File.ReadAllBytes(SavedFile(L(14411) + L(4123))));

		Assert.True(menuMus.isRankShown);
		Assert.Equal(Vector3.one, Find("rankPainelGO").transform.localScale);
		Assert.Equal(L(4157), Find(L(7663)).GetComponent<Text>().text);
		Assert.Equal(L(4143), Find(L(7643)).GetComponent<Text>().text);
		Assert.True(Find(L(10083)).activeSelf);
		Assert.False(Find(L(7762)).GetComponent<Text>().enabled);
		Assert.True(Find(L(6454)).GetComponent<Text>().enabled);

		Run("click L10037", "wait 2");
		Assert.Equal(L(11365), Application.loadedLevelName);
		Assert.Equal(int.Parse(L(4123)), PlayerPrefs.GetInt(L(13500)));
		Assert.Equal(1, PlayerPrefs.GetInt(L(13479)));
		// The downloaded song plays: its chart is loaded and the song clock runs.
		Assert.True(Find("GameController").GetComponent<Chart>().IsLoaded());
		Musica music = Find("GameController").GetComponent<Musica>();
		Assert.True(Driver.RunUntil(() => music.GetTime() > 2f, 10));
	}

	// Facebook login and score sync: a player with a score signs in (created on the server, the score uploaded); a
	// friend signs in on another device (friends file) and sees that player in the song's friends ranking; the first
	// player on a new device gets the score back.
	[Fact]
	public void FacebookLogin_CreatesPlayer_SyncsScores_FriendsRankingHoldsTheFriend()
	{
		string bia = "fb" + Guid.NewGuid().ToString("N"), ana = "fb" + Guid.NewGuid().ToString("N");
		Device("bia");
		ScoreStore.SetInt("mus1a", 500);
		ScoreStore.Save();
		Assert.True(Login(Profile(bia, "Bia", ana, "Ana")).logCorreto);
		int biaId = FileNameResolver.GetInt("idGF");
		Assert.True(biaId > 0);
		Assert.Equal("ID: " + biaId, Find("configId").guiText.text);

		Device("ana");
		Assert.True(Login(Profile(ana, "Ana", bia, "Bia")).logCorreto);
		int anaId = FileNameResolver.GetInt("idGF");
		Assert.NotEqual(biaId, anaId);
		Assert.Equal(bia + "-Bia-" + biaId, File.ReadAllText(FriendsFile));

		// What the login scene (level L(9375), not part of this program) keeps for the menu: the login type and player;
		// and the rankings' cache folder, where the menu keeps each list it gets.
		Directory.CreateDirectory(Data + L(12842));
		FileNameResolver.SetString(L(12697), L(12708));
		FileNameResolver.SetInt(L(13116), anaId);
		Open();
		// The song's top list (the default style) holds Bia's synced score.
		Run("tap L9891+0", "wait 3");
		Assert.NotNull(Find(L(4528) + 0));
		// The friends list, asked with the friends file's players, holds Bia's synced score.
		Run("click L10088", "wait 3");
		Assert.Equal(biaId + L(13327) + 500, File.ReadAllText(FriendsRankingOfSong1));

		Device("bia2");
		Assert.True(Login(Profile(bia, "Bia", ana, "Ana")).logCorreto);
		Assert.Equal(biaId, FileNameResolver.GetInt("idGF"));
		Assert.Equal(500, ScoreStore.GetInt("mus1a"));
		Assert.Equal(500, FileNameResolver.GetInt("mus1a"));
	}

	// Scores the server lacks go up at login; a song whose saved run does not match its score is held back, not the
	// songs after it.
	[Fact]
	public void FacebookLogin_ASongHeldBack_TheNextSongStillSyncs()
	{
		string cid = "fb" + Guid.NewGuid().ToString("N");
		Device("cid");
		ScoreStore.SetInt("mus1a", 500);
		ScoreStore.SetInt("mus" + L(4351) + "a", 300);
		ScoreStore.Save();
		FileNameResolver.SetString("musInfo1a", "1:a:499:0:0:0:0:0:0:0");
		Assert.True(Login(Profile(cid, "Cid", "fbnone", "Dan")).logCorreto);
		Device("cid2");
		Assert.True(Login(Profile(cid, "Cid", "fbnone", "Dan")).logCorreto);
		Assert.Equal(0, ScoreStore.GetInt("mus1a"));
		Assert.Equal(300, ScoreStore.GetInt("mus" + L(4351) + "a"));
	}

	// The friends ranking passes over a line whose player is no known friend: the friend on the next line takes the
	// first row.
	[Fact]
	public void FriendsRanking_LineWithoutAKnownFriend_IsPassedOver()
	{
		FileNameResolver.SetString("fbLogado", "true");
		FileNameResolver.SetString("fbUserId", "fbana");
		FileNameResolver.SetInt("idGF", 5);
		FileNameResolver.SetString(L(12697), L(12708));
		FileNameResolver.SetInt(L(13116), 5);
		Directory.CreateDirectory(Data + "/data/fb");
		File.WriteAllText(FriendsFile, "fbbia-Bia-6");
		Directory.CreateDirectory(Data + L(12842));
		File.WriteAllText(FriendsRankingOfSong1, "999" + L(13327) + 700 + L(15952) + 6 + L(13327) + 500);
		Open();
		Run("tap L9891+0", "wait 3", "click L10088", "wait 3");
		Assert.Equal(new Vector3(0.85f, 0.85f, 1f), Find(L(4528) + 0).transform.localScale);
	}

	[Fact]
	public void FacebookLogin_WithoutProfile_FailsCleanly()
	{
		FacebookLoginController fb = Login(null);
		Assert.True(fb.deuErroLogin);
		Assert.False(fb.logCorreto);
		Assert.Equal(0, FileNameResolver.GetInt("idGF"));
		Assert.Equal("", Find("configId").guiText.text);
		Assert.False(File.Exists(FriendsFile));
	}

	// musListX: a saved version above the built-in one needs its saved list; without it, or with a damaged one, the
	// version goes back to 0, the built-in table is used and the server's version is compared with the built-in one.
	// A check in the same clock minute as the last is skipped.
	[Fact]
	public void ListVersionRules_SavedListMissingOrDamaged_CheckOncePerMinute()
	{
		PlayerPrefs.SetInt(L(4286), 85);
		Open();
		Assert.Equal(0, PlayerPrefs.GetInt(L(4286)));
		Assert.Equal(84, List.GetRowCount());

		// A damaged saved list (85): the built-in table, then the server's 81 is newer than that and downloads.
		Device("damaged");
		Driver.ServerAddress = newer.Address;
		File.WriteAllText(SavedList, "not the list");
		PlayerPrefs.SetInt(L(4286), 85);
		LastCheckElsewhen();
		Open();
		Assert.Equal(1, PlayerPrefs.GetInt("musListAtu"));
		Assert.NotEqual("not the list", File.ReadAllText(SavedList));
		Assert.Equal(84, List.GetRowCount());

		// The check reads the real clock: start early enough in a minute to end within it.
		Device("minute");
		Driver.ServerAddress = newer.Address;
		while (DateTime.Now.Second >= 55)
			Thread.Sleep(200);
		PlayerPrefs.SetInt(L(4260), DateTime.Now.Minute);
		Open();
		Assert.Equal(0, PlayerPrefs.GetInt(L(4286)));
		Assert.True(List.IsCheckDone());
	}

	// menuMus: when the saved list version differs from ScoreStore's (or none is saved), the levels kept in PlayerPrefs
	// are copied into ScoreStore and the version with them; when they agree, the rows show ScoreStore's levels.
	[Theory]
	[InlineData("", "", 700, 700, "1")]
	[InlineData("3", "2", 700, 700, "3")]
	[InlineData("2", "2", 400, 400, "2")]
	public void ListVersionRules_MenuCopiesLevelsWhenVersionsDiffer(string saved, string stored, int shown, int kept, string version)
	{
		string level = L(14411) + "1" + L(15300), key = L(12689) + L(15300);
		FileNameResolver.SetInt(level, 700);
		if (saved != "")
			FileNameResolver.SetString(key, saved);
		ScoreStore.SetInt(level, 400);
		if (stored != "")
			ScoreStore.SetString(key, stored);
		ScoreStore.Save();
		Open();
		Assert.Equal(shown.ToString(), RowText(0, 12816));
		Assert.Equal(kept, ScoreStore.GetInt(level));
		Assert.Equal(version, ScoreStore.GetString(key));
		Assert.Equal(version, FileNameResolver.GetString(key));
	}

	// Opening a row pushes its song's level from PlayerPrefs into ScoreStore under the song's number, not the row's.
	[Fact]
	public void OpenRow_CopiesTheLevelUnderTheSongNumber()
	{
		string song = L(14411) + L(4351) + L(15300), key = L(12689) + L(15300);
		FileNameResolver.SetInt(song, 900);
		FileNameResolver.SetString(key, "2");
		ScoreStore.SetInt(song, 400);
		ScoreStore.SetString(key, "2");
		ScoreStore.Save();
		Open();
		Run("tap L9891+1", "wait 1");
		Assert.Equal(900, ScoreStore.GetInt(song));
		Assert.Equal(0, ScoreStore.GetInt(L(14411) + "1" + L(15300)));
	}

	// The unlock takes the next song's price (1 coin) only when the coins cover it; otherwise the coins message shows.
	[Theory]
	[InlineData(0, 0, false)]
	[InlineData(1, 0, true)]
	public void UnlockRules_PriceMustBeCovered(int coins, int coinsAfter, bool unlocked)
	{
		FileNameResolver.SetInt(L(14242), coins);
		Open();
		Run("tap L9761", "wait 1");
		Assert.Equal(unlocked ? 5 : 0, PlayerPrefs.GetInt(L(13102)));
		Assert.Equal(coinsAfter, PlayerPrefs.GetInt(L(14242)));
		Assert.Equal(unlocked, Find(L(9891) + 4) != null);
		Assert.Equal(unlocked ? new Vector3(1f, 0f, 0f) : Vector3.zero, Find(L(8216)).transform.position);
		if (!unlocked)
			Assert.Equal(L(8529), Find(L(10552)).guiText.text);
	}

	// The free-play flag: always 1 with fewer than 10 songs unlocked; from 10 on, 1 until 24 whole hours after the
	// stored time, then 0.
	[Theory]
	[InlineData(5, 30, 1)]
	[InlineData(10, 25, 0)]
	[InlineData(10, 23, 1)]
	public void FreePlayRules_TenSongsAndADay(int unlocked, int hoursAgo, int freePlay)
	{
		FileNameResolver.SetInt(L(13102), unlocked);
		FileNameResolver.SetString(L(7514), DateTime.UtcNow.AddHours(-hoursAgo).ToString());
		Open();
		Assert.Equal(freePlay, PlayerPrefs.GetInt(L(13809)));
	}
}
