// Tests of the game scene through the host: a short chart played with keys and touches to the results and the saved and
// uploaded best score; the in-game sync offset buttons; a fade to another level. Then the rules the game rests on: the
// scoring bands, the score checks before saving, star power.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : SceneTest
{
	const int Song = 9001, Player = 77;
	static readonly string Style = L(13811); // the five-lane style
	// Lane keys and lane buttons, lanes 0 to 4.
	static readonly int[] Keys = { 15300, 13405, 13379, 13377, 13383 }, Lanes = { 14928, 14939, 14914, 14917, 14924 };
	readonly string server;

	public GameTests(ServerFixture fixture) : base(fixture) { server = fixture.Address; }

	// The chart and the MP3 where menuMus's download saves them, and the values the menu and the login leave for the game.
	void Install(string chart, bool loggedIn = true)
	{
		File.Copy(ServerFixture.RepoFile("tests/data/game/" + chart), SavedFile(L(14411) + Song + Style), true);
		File.Copy(ServerFixture.RepoFile("tests/data/game/song.mp3"), SavedFile(L(14411) + Song), true);
		FileNameResolver.SetInt(L(13500), Song);
		FileNameResolver.SetInt(L(13479), 1);
		FileNameResolver.SetInt(L(13623), 0);
		FileNameResolver.SetFloat(L(13629), 0f);
		FileNameResolver.SetString(L(14900), Style);
		FileNameResolver.SetInt(L(13809), 1);
		if (loggedIn)
		{
			FileNameResolver.SetString(L(12697), L(12708));
			FileNameResolver.SetInt(L(13116), Player);
			FileNameResolver.SetString(L(13089), "Tester");
		}
		PlayerPrefs.Save();
	}

	static void Open()
	{
		GameController.savedPoints = 0;
		GameController.paused = false;
		GameController.gameEnded = false;
		Assert.True(HostApp.Open("game"));
	}

	static Musica Music { get { return Find("GameController").GetComponent<Musica>(); } }

	static float Clock { get { return Music.GetTime(); } }

	static void At(float songTime) { Assert.True(Driver.RunUntil(() => Clock >= songTime, 30f), "song time " + songTime + " not reached: clock " + Clock + ", paused " + GameController.paused); }

	// The chart rows of the test charts: every 0.5 s from 2 s, lanes 0 to 4 in turn. A note reaches the buttons 0.2 s
	// after its time.
	static float Hit(int row) { return 2f + 0.5f * row + 0.2f; }

	// A key or a tap on the row's lane when its note is at the buttons, and one more frame for the fixed step that
	// judges it.
	static void Key(int row) { At(Hit(row)); Run("key L" + Keys[row % 5], "frames 1"); }

	static void Tap(int row) { At(Hit(row)); Run("tap L" + Lanes[row % 5], "frames 1"); }

	static int Points { get { return int.Parse(Ui("pontos")); } }

	static string Ui(string name) { return Find(name).GetComponent<Text>().text; }

	static string Gui(int id) { return Find(L(id)).guiText.text; }

	// Waits for the results screen: the game's own end of song, message and fade.
	static void Results() { Assert.True(Driver.RunUntil(() => Find("finalScreen") != null && Gui(13921) != "", 30f)); }

	// The top list of the song and style, asked of the server as the game asks.
	string TopList()
	{
		using (HttpClient http = new HttpClient())
		{
			var form = new FormUrlEncodedContent(new Dictionary<string, string> { { L(13027), "" + Song }, { L(13062), Style } });
			return http.PostAsync(server + "/" + L(12827), form).Result.Content.ReadAsStringAsync().Result;
		}
	}

	// The game: notes hit with keys and touches, the score and combo, a miss, restart, pause and resume, the results,
	// the best saved and uploaded.
	[Fact]
	public void Game_ShortChartWithKeysAndTouches_ScoresPausesAndSavesAndUploadsTheBest()
	{
		Install("play.txt");
		Open();
		// The countdown, then the song: the first notes spawn about 1.8 s before their time in their lanes.
		At(0.8f);
		Assert.Equal(-5f, Find(L(13449) + 0).transform.position.x);
		Assert.Equal(-2.5f, Find(L(13449) + 1).transform.position.x);
		Assert.Null(Find(L(13449) + 2));
		// Two notes with keys, then restart from the pause panel: the song and the score start over.
		Key(0);
		Key(1);
		Assert.Equal("10", Ui("pontos"));
		Run("click L15699", "wait 0.6", "tap L13597");
		Assert.Equal(0f, Clock);
		Assert.Equal("0", Ui("pontos"));
		for (int row = 0; row < 5; row++)
			Key(row);
		Assert.Equal("25", Ui("pontos"));
		Assert.Equal(L(15708) + 5, Ui("combo"));
		// Row 5 passes unhit: combo gone, life down, the guitar (the song's volume) off; a tap on an empty lane is a
		// wrong press; the next hit turns the guitar back on.
		At(Hit(5) + 0.25f);
		Assert.Equal(L(15708) + 0, Ui("combo"));
		Assert.Equal(0f, Find("GameController").audio.volume);
		Assert.Equal(-61f + 34 * 3.5f, Find(L(14990)).transform.localPosition.y);
		Run("tap L" + Lanes[3], "wait 0.1");
		Assert.Equal(-61f + 32 * 3.5f, Find(L(14990)).transform.localPosition.y);
		Tap(6);
		Assert.Equal(1f, Find("GameController").audio.volume);
		Assert.Equal("30", Ui("pontos"));
		// Pause: the song clock stops; resume counts down and goes on.
		for (int row = 7; row < 11; row++)
			Tap(row);
		Run("click L15699");
		float paused = Clock;
		Run("wait 2");
		Assert.Equal(paused, Clock);
		Run("tap L13695", "wait 2.5");
		Assert.Equal(paused, Clock);
		Run("wait 0.5");
		Assert.True(Clock > paused);
		for (int row = 11; row < 32; row++)
			Tap(row);
		// The results: 5 + 26 hits in bands 1 to 3, a longest combo of 26, 31 of 32 notes.
		Results();
		Assert.Equal("Test Song", Gui(13944));
		Assert.Equal("265", Gui(13921));
		Assert.Equal("26", Gui(13934));
		Assert.Equal("96", Gui(13910));
		Assert.Equal("31", Gui(13917));
		Assert.Equal("1", Gui(13897));
		Assert.Equal("1", Gui(12727));
		// Saved as the best of the song and style, and uploaded (status 1).
		Assert.Equal(265, FileNameResolver.GetInt(L(14411) + Song + Style));
		Assert.Equal(L(13997) + 1, Gui(14094));
		Assert.Contains(L(13327) + 265, TopList());
	}

	// The in-game sync offset buttons: steps of 1/48 s within -13 to 13, saved, and the notes move.
	[Fact]
	public void SyncButtons_StepTheOffsetWhilePaused_StopAt13AndMinus13_AndMoveTheNotes()
	{
		Install("play.txt");
		Open();
		Key(0);
		// Pause, open the options (they slide in after 0.5 s), then the + and - buttons.
		Run("click L15699", "tap L13672", "wait 0.6");
		for (int i = 0; i < 15; i++)
			Run("tap botaoSincMais");
		Assert.Equal("13", Find("valor sinc").guiText.text);
		for (int i = 0; i < 30; i++)
			Run("tap botaoSincMenos");
		Assert.Equal("-13", Find("valor sinc").guiText.text);
		Run("tap botaoSincMais");
		Assert.Equal("-12", Find("valor sinc").guiText.text);
		// Confirming saves the offset and resumes.
		Run("tap L14217", "wait 3");
		Assert.Equal(-12, FileNameResolver.GetInt(L(14880)));
		Assert.False(GameController.paused);
		// 12 steps of 1/48 s earlier: a note is hit at its own time; 0.2 s later it has gone by.
		int before = Points;
		At(2f + 0.5f * 3);
		Run("key L" + Keys[3], "frames 1");
		Assert.Equal(before + 5, Points);
		At(Hit(4));
		Run("key L" + Keys[4], "wait 0.1");
		Assert.Equal(before + 5, Points);
		Assert.Equal(L(15708) + 0, Ui("combo"));
	}

	// A fade to another level: quitting fades out over a second, then the menu loads.
	[Fact]
	public void Fade_QuitFromThePausePanel_FadesOutThenLoadsTheMenu_AsDoesAMissingChart()
	{
		Install("play.txt");
		Open();
		Key(0);
		Run("click L15699", "wait 0.6", "tap L13686", "wait 0.5");
		Assert.Equal(L(11365), Application.loadedLevelName);
		Assert.InRange(Find(L(11328)).guiTexture.color.a, 0.4f, 0.6f);
		Run("wait 0.6");
		Assert.Equal(L(13424), Application.loadedLevelName);
		// No chart file for the selected song: back to the menu at once.
		FileNameResolver.SetInt(L(13500), Song + 1);
		PlayerPrefs.Save();
		Open();
		Run("wait 0.2");
		Assert.Equal(L(13424), Application.loadedLevelName);
	}

	// A device description without the platform marker (another system): the menu and the game start, as on an old
	// platform (sound options greyed, no background movie).
	[Fact]
	public void DeviceWithoutThePlatformMarker_MenuAndGameStart()
	{
		string os = System.Environment.GetEnvironmentVariable("GAME_OS");
		System.Environment.SetEnvironmentVariable("GAME_OS", "Linux 6.1");
		try
		{
			Assert.True(HostApp.Open("menu"));
			Run("wait 3");
			Assert.NotNull(Find(L(9891) + 0));
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Find(L(9409)).guiText.color);
			Install("play.txt");
			Open();
			Key(0);
			Assert.Equal("5", Ui("pontos"));
		}
		finally { System.Environment.SetEnvironmentVariable("GAME_OS", os); }
	}

	// ---- the rules the game rests on ----

	[Fact]
	public void Scoring_BandsOfTenHits_Give5_10_15_20_AndTheMultiplierFollows()
	{
		Install("play.txt", false);
		Open();
		var seen = new List<string>();
		for (int row = 0; row < 32; row++)
		{
			Tap(row);
			seen.Add(Points + " " + Ui("multiplicador"));
		}
		Assert.Equal("45 " + L(13617), seen[8]);
		Assert.Equal("50 " + L(13617) + 2, seen[9]);
		Assert.Equal("60 " + L(13617) + 2, seen[10]);
		Assert.Equal("150 " + L(13617) + 3, seen[19]);
		Assert.Equal("165 " + L(13617) + 3, seen[20]);
		Assert.Equal("300 " + L(13617) + 4, seen[29]);
		Assert.Equal("320 " + L(13617) + 4, seen[30]);
		Assert.Equal("340 " + L(13617) + 4, seen[31]);
		Results();
		Assert.Equal("340", Gui(13921));
		Assert.Equal("32", Gui(13934));
		Assert.Equal("100", Gui(13910));
		// Saved (340 is within the 20 x 32 - 300 + 20 limit); not uploaded without a login (status 3).
		Assert.Equal(340, FileNameResolver.GetInt(L(14411) + Song + Style));
		Assert.Equal(L(13997) + 3, Gui(14094));
	}

	[Fact]
	public void Scoring_AHeldTrailScoresItsPieces_LetGoItStopsAndTurnsGrey()
	{
		// 5 s of trail: 5 x 48 - 8 = 232 pieces of 0.01 in band 1, on top of the 5 of the hit (row 1 goes by).
		Install("hold.txt", false);
		Open();
		At(Hit(0));
		Run("key L" + Keys[0] + " down", "wait 5.5", "key L" + Keys[0] + " up");
		Results();
		Assert.Equal("7", Gui(13921));
		Open();
		At(Hit(0));
		Run("key L" + Keys[0] + " down", "wait 0.5", "key L" + Keys[0] + " up", "frames 2");
		Assert.Equal("cinza", Find(L(13449) + 0 + "/" + L(13452)).renderer.material.name);
		Results();
		Assert.Equal("5", Gui(13921));
	}

	[Fact]
	public void ScoreChecks_AboveThePossibleForTheHits_ThirtyKeyReleases_NotBetterThanTheBest_AreNotSaved()
	{
		// Five hits score 25, more than 5 x 20 - 300 + 20: the check refuses it (status 5).
		Install("short.txt");
		Open();
		for (int row = 0; row < 5; row++)
			Tap(row);
		Results();
		Assert.Equal("25", Gui(13921));
		Assert.Equal(L(13997) + 5, Gui(14094));
		Assert.Equal(0, FileNameResolver.GetInt(L(14411) + Song + Style));
		// The whole chart with keys: 32 key releases, not saved, the message says why.
		Install("play.txt");
		Open();
		for (int row = 0; row < 32; row++)
			Key(row);
		Results();
		Assert.Equal("340", Gui(13921));
		Assert.Equal(L(14021), Gui(14094));
		Assert.Equal(0, FileNameResolver.GetInt(L(14411) + Song + Style));
		Assert.DoesNotContain(L(13327) + 340, TopList());
		// The results buttons still answer: continue, then quit goes back to the menu.
		Run("wait 1.2", "tap L14261", "wait 0.5", "tap L13494", "wait 1.5");
		Assert.Equal(L(13424), Application.loadedLevelName);
		// With a better best stored: the best stays, the score only goes to the song's top list.
		Install("play.txt");
		FileNameResolver.SetInt(L(14411) + Song + Style, 1000);
		PlayerPrefs.Save();
		Open();
		for (int row = 0; row < 32; row++)
			Tap(row);
		Results();
		Assert.Equal(1000, FileNameResolver.GetInt(L(14411) + Song + Style));
		Assert.Equal(L(13997) + 1, Gui(14094));
		Assert.Contains(L(13327) + 340, TopList());
	}

	[Fact]
	public void StarPower_TwoCompletedSequences_ATouchOnACornerDoublesThePointsFor7_5Seconds()
	{
		Install("starpower.txt", false);
		Open();
		// Row 0 is a one-note sequence: one charge. Row 2's sequence is missed: no charge, and one charge does not start
		// star power.
		Tap(0);
		Tap(1);
		At(Hit(2) + 0.3f);
		Run("tap L15054");
		Assert.Equal(L(13617), Ui("multiplicador"));
		Tap(3);
		// Rows 4 and 5: a two-note sequence, the second charge; the corner starts star power.
		Tap(4);
		Tap(5);
		Assert.Equal(25, Points);
		Run("tap L15054");
		Assert.Equal(L(13617) + 2, Ui("multiplicador"));
		var gain = new Dictionary<int, int>();
		for (int row = 6; row < 25; row++)
		{
			int before = Points;
			Tap(row);
			gain[row] = Points - before;
		}
		// Combo 4 in band 1 and combo 11 in band 2, doubled; 7.5 s later combo 20 in band 2, single again.
		Assert.Equal(10, gain[6]);
		Assert.Equal(20, gain[13]);
		Assert.Equal(10, gain[22]);
		Assert.Equal(L(13617) + 3, Ui("multiplicador"));
		// The results: 2 of the 3 sequences completed.
		Results();
		Assert.Equal("2" + L(14111) + "3", Gui(14096));
	}
}
