// Tests of the small scenes through the host: latency calibration, the sync checks, the bonus alignment screen and its
// art loader, the music controls, the video samples; with them the calibration's rules (enough taps, the largest group)
// and the second sync check's pause.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallScenesTests : SceneTest
{
	public SmallScenesTests(ServerFixture server) : base(server) { }

	static string Text(string name) { return Find(name).guiText.text; }

	// The latency the calibration saves for taps `frames` after the beats: the mean lead minus 0.166 s, in 1/48 s.
	static int Steps(int frames) { return (int)Math.Round((frames * Driver.FrameStep - 0.166) * 48); }

	// Starts the calibration and taps offsets[k] frames after beat k (beat 0 is the one that ends the countdown);
	// returns the result text.
	static string Calibrate(IList<int> offsets)
	{
		PlayerPrefs.SetString("idioma", "e");
		PlayerPrefs.SetInt("deslocamento", 99);
		PlayerPrefs.Save();
		Assert.True(HostApp.Open("calibration"));
		AudioSource beat = Find("ajustaAudio").audio;
		Run("tap botajust");
		Assert.True(Driver.RunUntil(() => Text("feedback") == "", 10));
		for (int i = 0; i < offsets.Count; i++)
		{
			Driver.Step(offsets[i] - 1);
			Run("tap botajust");
			if (i == offsets.Count - 1)
				break;
			Assert.True(Driver.RunUntil(() => !beat.isPlaying, 1));
			Assert.True(Driver.RunUntil(() => beat.isPlaying, 1));
		}
		Assert.True(Driver.RunUntil(() => Text("textAjustOk") != "", 40));
		return Text("textAjustOk");
	}

	// Latency calibration: every beat tapped 12 frames late gives the mean lead and the offset saved; leaving fades out.
	[Fact]
	public void Calibration_TapsOnTheBeats_SavesTheOffset_ThenLeaves()
	{
		string result = Calibrate(Enumerable.Repeat(12, 39).ToList());
		Assert.Equal(Steps(12), PlayerPrefs.GetInt("deslocamento"));
		Assert.StartsWith("Adjustment\n completed.", result);
		Assert.EndsWith("\nTL: " + Steps(12) + " ms", result);
		Assert.InRange(float.Parse(result.Split('\n')[3], System.Globalization.CultureInfo.InvariantCulture), 12 * Driver.FrameStep - 0.001f, 12 * Driver.FrameStep + 0.001f);
		// Leaving fades out and asks for the level "ExitLevel", which no scene here is.
		Run("tap sair", "wait 2");
		Assert.Equal("ExitLevel", Application.loadedLevelName);
	}

	// More than 20 of the 39 beats must be tapped: 20 give no result, nothing saved; the retry button starts over.
	[Fact]
	public void Calibration_TwentyTaps_NoResult_RetryStartsOver()
	{
		string result = Calibrate(Enumerable.Repeat(12, 20).ToList());
		Assert.Equal("Adjustment\n uncompleted.\n Try again!", result);
		Assert.Equal(99, PlayerPrefs.GetInt("deslocamento"));
		Run("tap SairAjust");
		Assert.Equal("OK", Text("feedback"));
		Run("tap botajust", "wait 0.3");
		Assert.Equal("SIM!", Text("feedback"));
	}

	public static IEnumerable<object[]> Clusters()
	{
		// Two groups interleaved, 15 at 21 frames (the first beats) and 24 at 6: the larger one replaces the first found,
		// and the other stays out of the mean.
		yield return new object[] { Enumerable.Range(0, 39).Select(i => i % 8 < 3 ? 21 : 6).ToArray(), 6 };
		// Just enough taps: 21 of 39, one more than the 20 that give no result (above).
		yield return new object[] { Enumerable.Repeat(18, 21).ToArray(), 18 };
		// Every beat tapped but spread 4 frames (67 ms) apart over 9 leads: no group holds a third of the taps.
		yield return new object[] { Enumerable.Range(0, 39).Select(i => 1 + 4 * (i % 9)).ToArray(), 0 };
		// 22 taps 2 frames (33 ms) late and 17 beats missed: the missed beats do not join the group near 0.
		yield return new object[] { Enumerable.Repeat(2, 22).ToArray(), 2 };
	}

	[Theory]
	[MemberData(nameof(Clusters))]
	public void Calibration_Clustering_KeepsTheLargestGroupWithin50ms(int[] offsets, int winner)
	{
		string result = Calibrate(offsets);
		if (winner == 0)
		{
			Assert.StartsWith("Adjustment\n uncompleted.", result);
			Assert.Equal(99, PlayerPrefs.GetInt("deslocamento"));
		}
		else
		{
			Assert.Equal(Steps(winner), PlayerPrefs.GetInt("deslocamento"));
			Assert.EndsWith("\nTL: " + Steps(winner) + " ms", result);
		}
	}

	// The two sync checks. The first: the ball swings between the arrows in a second each way, clicking and pinging
	// the arrow at each end; + and - count on the label. The second: the ball goes right to left, and the click comes
	// 1/48 s earlier for each step of the label.
	[Fact]
	public void SyncChecks_BallSwingsAndPings_EachOffsetStepMovesTheClickBy1_48s()
	{
		Assert.True(HostApp.Open("sync"));
		Run("tap setaPos1", "tap setaPos1", "tap setaPos1", "tap setaNeg1");
		Assert.Equal("2", Text("valoratua"));
		Transform ball = Find("bolinhaSyn").transform;
		AudioSource click = Find("verifSinc").audio;
		Animator right = Find("setaNeg").GetComponent<Animator>(), left = Find("setaPos").GetComponent<Animator>();
		float dt = Driver.FrameStep;
		Assert.True(Driver.RunUntil(() => right.CurrentState == "ping", 2));
		float t1 = Time.timeSinceLevelLoad;
		Assert.InRange(t1, 1f - dt, 1f + 2 * dt);
		Assert.Equal(0.25f, ball.position.x);
		Assert.True(click.isPlaying);
		Run("wait 0.5");
		// Half a second back from the end (reached up to a frame past a second).
		Assert.InRange(ball.position.x, 0.125f - 0.25f * dt, 0.125f + 0.5f * dt);
		Assert.True(Driver.RunUntil(() => left.CurrentState == "ping", 3));
		Assert.InRange(Time.timeSinceLevelLoad - t1, 2f - dt, 2f + 2 * dt);
		Assert.Equal(-0.25f, ball.position.x);
		Assert.True(click.isPlaying);

		Assert.True(HostApp.Open("sync2"));
		Run("tap setaPos1", "tap setaNeg1", "tap setaNeg1", "tap setaNeg1");
		int steps = 1 - 3;
		Assert.Equal(steps.ToString(), Text("valoratua"));
		ball = Find("bolinhaSyn").transform;
		click = Find("verifSinc2").audio;
		// After the ball wraps round to the right, the click sounds in the first frame the ball is left of 0.25 - steps/48.
		Assert.True(Driver.RunUntil(() => ball.position.x > 0.9f, 2));
		Assert.True(Driver.RunUntil(() => click.isPlaying, 2));
		float at = 0.25f - steps / 48f;
		Assert.InRange(ball.position.x, at - dt - 1e-4f, at);
	}

	// The pause of the second sync check holds the ball while + and - still change the offset.
	[Fact]
	public void SyncCheck2_PauseHoldsTheBall_OffsetStillChanges()
	{
		Assert.True(HostApp.Open("sync2"));
		Run("wait 0.6", "tap setaOn");
		Transform ball = Find("bolinhaSyn").transform;
		float x = ball.position.x;
		Run("wait 0.5", "tap setaPos1", "tap setaPos1");
		Assert.Equal(x, ball.position.x);
		Assert.Equal("2", Text("valoratua"));
		Run("tap setaOn", "wait 0.1");
		Assert.True(ball.position.x < x);
	}

	// The bonus song the menu hands over: its number (from 1000 up, the suffixed file names), the file and folder names
	// in the saved values, the MP3 where the screen reads it, the art, and the song's alignment data file. That file
	// holds key/value records split by the first characters of L(7590) and L(7560); with placeholder strings both are
	// the same digit, so no record can carry a value: the file is left empty and the screen keeps its defaults
	// (15 s panels, marks at 0).
	const int Song = 1001;

	static string DataFile { get { return SavedFile(L(14411) + Song + L(14415)); } }

	static string ArtFile(string variant) { return Application.persistentDataPath + "/" + FileNameResolver.Md5Sum("mask/" + Song + ".png" + variant) + ".png"; }

	void Bonus(int artWidth, int artHeight, string song = "stubs/GameServer/songs/sample/audio.mp3")
	{
		FileNameResolver.SetInt(L(13500), Song);
		FileNameResolver.SetString(L(11569), "bonus" + L(15952) + "song.mp3");
		FileNameResolver.SetString(L(7570), "song.mp3");
		FileNameResolver.SetString(L(7582), "bonus");
		PlayerPrefs.Save();
		File.Copy(ServerFixture.RepoFile(song), Data.Replace(L(11750), "") + L(11577) + "bonus" + L(15952) + "song.mp3");
		if (artWidth > 0)
			File.WriteAllBytes(ArtFile(""), new Texture2D(artWidth, artHeight).EncodeToPNG());
		File.WriteAllBytes(ArtFile("music/"), new Texture2D(20, 10).EncodeToPNG());
		File.WriteAllText(DataFile, "");
	}

	// Points of the waveform colour in a panel, off the flat line drawn where there is no sound to show.
	static List<int> WaveX(Texture2D t)
	{
		List<int> xs = new List<int>();
		for (int x = 0; x < t.width; x++)
			for (int y = 0; y < t.height; y++)
				if (y != 56 && t.GetPixel(x, y).Equals(Color.red))
					xs.Add(x);
		return xs;
	}

	// The bonus alignment screen: the song's waveform, the start and end marks set with the slider, saved for the game.
	[Fact]
	public void BonusAlignment_StartAndEndMarks_SavedForTheGame()
	{
		Bonus(24, 16);
		Assert.True(HostApp.Open("bonus"));
		GameObject screen = Find("AudioWaveFormVisualizer");
		Assert.True(Driver.RunUntil(() => PlayerPrefs.GetInt(L(3047)) == 2, 5));
		Assert.Equal(L(1539), Text(L(3070)));
		// The song is drawn from the start of the middle panel (15 s wide) for its length; before it only the flat line.
		List<int> mid = WaveX((Texture2D)screen.guiTexture.texture);
		Assert.NotEmpty(mid);
		Assert.InRange(mid.Max(), 1, 400 * screen.audio.clip.length / 15f + 1);
		Assert.Empty(WaveX((Texture2D)Find(L(2163)).guiTexture.texture));
		Run("tap L1987", "wait 1");
		Assert.Null(Find(L(11083)));
		Assert.Equal(L(1614), Text(L(3070)));
		// The slider: 0.0005 per pixel dragged, 15 s (the panel) per slider unit.
		Run("drag 640 200 840 200 0.25", "wait 3.5", "tap L1363", "wait 1");
		Assert.Equal(L(427), Text(L(1370)));
		Assert.Equal(20, Find(L(1381)).guiTexture.texture.width);
		Run("drag 640 200 540 200 0.25", "wait 3.5", "tap L1363");
		float start = FileNameResolver.GetFloat(L(13629)), end = FileNameResolver.GetFloat(L(11538));
		Assert.InRange(start, 200 * 0.0075f - 0.001f, 200 * 0.0075f + 0.001f);
		Assert.InRange(end, -100 * 0.0075f - 0.001f, -100 * 0.0075f + 0.001f);
		Assert.Equal(L(1841) + start + L(1851) + end + L(1827) + "song.mp3", File.ReadAllText(Data.Replace(L(11750), "") + L(11577) + "bonus" + L(9879)));
		Assert.True(Driver.RunUntil(() => Application.loadedLevelName == L(11365), 3));
	}

	// A mono song, 4 s of tone then 4 s of silence (MPEG-1, 32 kHz): each part of the panel is drawn from its own time,
	// so the wave ends where the tone ends (and the decoder's delay).
	[Fact]
	public void BonusAlignment_MonoSong_EachPartDrawnFromItsOwnTime()
	{
		Bonus(24, 16, "tests/data/bonus/tone-then-silence.mp3");
		Assert.True(HostApp.Open("bonus"));
		GameObject screen = Find("AudioWaveFormVisualizer");
		Assert.True(Driver.RunUntil(() => PlayerPrefs.GetInt(L(3047)) == 2, 5));
		Assert.Equal(1, screen.audio.clip.channels);
		Assert.InRange(WaveX((Texture2D)screen.guiTexture.texture).Max(), 400 * 4 / 15f - 2, 400 * 4.1f / 15f);
	}

	// The art loader: a present image is shown; a missing one (an error) or Unity's 8 x 8 error image ends the screen.
	[Theory]
	[InlineData(24, 16, 1)]
	[InlineData(0, 0, 3)]
	[InlineData(8, 8, 3)]
	public void ArtLoader_PresentImageShown_MissingOrErrorSizeEndsTheScreen(int width, int height, int state)
	{
		Bonus(width, height);
		Assert.True(HostApp.Open("bonus"));
		musSincText art = Find(L(1381)).GetComponent<musSincText>();
		Assert.True(Driver.RunUntil(() => art.GetLoadState() != 0, 3));
		Assert.Equal(state, art.GetLoadState());
		Assert.Equal(width > 0 ? width : 8, Find(L(1381)).guiTexture.texture.width);
		Assert.Equal(width == 0, Driver.Log.Any(l => l.StartsWith("Error getting image: ")));
		if (state == 1)
			return;
		// Without usable art the screen drops the song's data file and fades back to the menu.
		Assert.True(Driver.RunUntil(() => Application.loadedLevelName == L(13424), 3));
		Assert.False(File.Exists(DataFile));
		Assert.Equal(2, PlayerPrefs.GetInt(L(3047)));
	}

	// The music controls: the Unity side stops the clip and disables the buttons; the native calls are skipped off iOS.
	[Fact]
	public void MusicControls_UnitySide_NativeSideSkippedOffIOS()
	{
		Assert.True(HostApp.Open("music"));
		Driver.Step();
		iOSMusic music = iOSMusic.Instance;
		AudioSource source = music.iOSMusicAudioSource;
		Button a = Find(L(32146)).GetComponent<Button>(), b = Find(L(32153)).GetComponent<Button>();
		// Not playing: the picker opens (natively) and the started flag stays.
		music.HasAudioClipStartedPlaying = true;
		Run("call iOSMusicGUI iOSMusicGUI StopIfPlaying");
		Assert.True(music.HasAudioClipStartedPlaying);
		// Playing: stopped first, flag cleared.
		source.Play();
		Run("call iOSMusicGUI iOSMusicGUI StopIfPlaying");
		Assert.False(source.isPlaying);
		Assert.False(music.HasAudioClipStartedPlaying);
		Assert.True(a.interactable && b.interactable);
		foreach (string method in new[] { "ResetAudioAndButtons", "ResetPlaybackState", "ClearStartedFlagAndDisable" })
		{
			a.interactable = b.interactable = music.HasAudioClipStartedPlaying = true;
			Run("call iOSMusicGUI iOSMusicGUI " + method);
			Assert.False(a.interactable || b.interactable || music.HasAudioClipStartedPlaying);
		}
		Run("call AppleMusicController AppleMusicController LogTagged3 paused", "call AppleMusicController AppleMusicController SendBridgeMessage someone",
			"call AppleMusicController AppleMusicController CloseBridge", "call iOSMusicGUI iOSMusicGUI ResetAudioSession");
		Assert.Contains("onPlayerStateChange paused", Driver.Log);
		Assert.DoesNotContain(Driver.Log, l => l.StartsWith("Exception"));
		Run("call iOSMusicGUI iOSMusicGUI LoadLevelTwo");
		Assert.Equal(L(32243), Application.loadedLevelName);
	}

	// The video samples: play, pause, seek and the end on the first, the labels showing the player's position; on
	// the sphere a drag turns the view by the pixels dragged, and play and stop.
	[Fact]
	public void VideoSamples_PlayPauseSeekEnd_DragTurnsTheSphere()
	{
		Assert.True(HostApp.Open("video"));
		Driver.Step();
		MediaPlayerCtrl player = Find("VideoManager").GetComponent<MediaPlayerCtrl>();
		Assert.Contains("Fin: False", Driver.GuiButtons);
		Run("gui Play", "wait 1", "gui Pause");
		int played = player.GetSeekPosition();
		Assert.True(played > 0);
		Run("wait 1");
		Assert.Equal(played, player.GetSeekPosition());
		Assert.Contains(played.ToString(), Driver.GuiButtons);
		Run("gui Seek 10");
		Assert.Equal(10000, player.GetSeekPosition());
		Assert.Contains((10000 * 100 / player.GetDuration()).ToString(), Driver.GuiButtons);
		Run("gui Play");
		Assert.True(Driver.RunUntil(() => Driver.GuiButtons.Contains("Fin: True"), 5));

		Assert.True(HostApp.Open("video-sphere"));
		Driver.Step();
		Transform sphere = Find("Sphere").transform;
		player = sphere.GetComponent<MediaPlayerCtrl>();
		float y = sphere.localEulerAngles.y;
		Run("drag 600 300 690 300 0.25");
		Assert.InRange(sphere.localEulerAngles.y, y + 90f - 0.01f, y + 90f + 0.01f);
		Run("gui Play");
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());
		Run("gui Stop");
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED, player.GetCurrentState());
	}
}
