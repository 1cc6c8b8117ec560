// Host scenes: the bonus alignment, latency calibration, the two sync checks, the music controls and the video samples.
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class SmallScenes
{
	static GameObject Text(string name, string text)
	{
		GameObject go = Kit.GuiText(name);
		go.guiText.text = text;
		return go;
	}

	// AudioWaveFormVisualizer: three waveform panels, the loader's art (musSincText), prompts, buttons and the slider.
	public static void Bonus()
	{
		Kit.FadeObjects();
		Kit.Add<GUITexture>(Kit.Obj(Kit.L(2163)));
		Kit.Add<GUITexture>(Kit.Obj(Kit.L(2174)));
		foreach (int id in new[] { 3070, 2715, 1334, 1370, 1834 })
			Kit.GuiText(Kit.L(id));
		Kit.Add<Animator>(Kit.GuiText(Kit.L(10552)));
		Kit.Obj(Kit.L(8216));
		Kit.Animated(Kit.L(8194));
		Kit.Obj(Kit.L(11083));
		Kit.Add<GUITexture>(Kit.Obj(Kit.L(1372)));
		Kit.Obj(Kit.L(1995)).transform.position = new Vector3(0.5f, 0f, 0f);
		Kit.AnimatedButton(Kit.L(12061), 0.5f, 0.35f);
		Kit.AnimatedButton(Kit.L(1987), 0.85f, 0.85f);
		Kit.AnimatedButton(Kit.L(1363), 0.85f, 0.65f);
		GameObject art = Kit.Obj(Kit.L(1381));
		Kit.Add<GUITexture>(art);
		Kit.Add<musSincText>(art);
		GameObject go = Kit.Obj("AudioWaveFormVisualizer");
		Kit.Add<GUITexture>(go);
		Kit.Add<AudioSource>(go);
		Kit.Add<ScreenFade>(go);
		Kit.Add<AudioWaveFormVisualizer>(go);
	}

	// ajustaAudio: the start/tap button, the two exit buttons, the countdown text (its first word "OK", the word the
	// retry button puts back), instructions, result panels and the progress bar.
	public static void Calibration()
	{
		Kit.FadeObjects();
		Text("feedback", "OK");
		foreach (string n in new[] { "textAjuste", "GtaxTr", "miriX", "textAjustOk" })
			Kit.GuiText(n);
		foreach (string n in new[] { "miriS", "atj1", "atj2", "Ataj" })
			Kit.Obj(n);
		Kit.AnimatedButton("botajust", 0.5f, 0.45f);
		Kit.AnimatedButton("sair", 0.25f, 0.15f);
		Kit.AnimatedButton("SairAjust", 0.75f, 0.15f);
		GameObject go = Kit.Obj("ajustaAudio");
		Kit.Add<AudioSource>(go).clip = Kit.Clip("beat");
		Kit.Add<ScreenFade>(go);
		Kit.Add<ajustaAudio>(go);
	}

	// verifSinc: the swinging ball, the two arrows that ping, + and - and the offset label (an integer).
	public static void Sync()
	{
		Kit.Obj("bolinhaSyn");
		Kit.Animated("setaPos");
		Kit.Animated("setaNeg");
		Kit.GuiButton("setaPos1", 0.75f, 0.5f);
		Kit.GuiButton("setaNeg1", 0.25f, 0.5f);
		Text("valoratua", "0");
		GameObject go = Kit.Obj("verifSinc");
		Kit.Add<AudioSource>(go).clip = Kit.Clip("click");
		Kit.Add<verifSinc>(go);
	}

	// verifSinc2: the ball, the pause toggle, + and - and the offset label.
	public static void Sync2()
	{
		Kit.Obj("bolinhaSyn");
		Kit.GuiButton("setaOn", 0.5f, 0.2f);
		Kit.GuiButton("setaPos1", 0.75f, 0.5f);
		Kit.GuiButton("setaNeg1", 0.25f, 0.5f);
		Text("valoratua", "0");
		GameObject go = Kit.Obj("verifSinc2");
		Kit.Add<AudioSource>(go).clip = Kit.Clip("click");
		Kit.Add<verifSinc2>(go);
	}

	// iOSMusicGUI with iOSMusic (its AudioSource holding a clip), AppleMusicController and the two buttons it disables.
	public static void Music()
	{
		GameObject music = Kit.Obj("iOSMusic");
		Kit.Add<AudioSource>(music).clip = Kit.Clip("song", 5f);
		Kit.Add<iOSMusic>(music);
		Kit.Add<AppleMusicController>(Kit.Obj("AppleMusicController"));
		Kit.Add<Button>(Kit.Obj(Kit.L(32146)));
		Kit.Add<Button>(Kit.Obj(Kit.L(32153)));
		Kit.Add<iOSMusicGUI>(Kit.Obj("iOSMusicGUI"));
	}

	// The placeholder video shipped in host/data.
	public static string SampleVideo() { return Kit.RepoFile(Path.Combine("host", "data", "sample_video.mp4")); }

	static MediaPlayerCtrl Player(GameObject go)
	{
		MediaPlayerCtrl p = Kit.Add<MediaPlayerCtrl>(go);
		p.m_strFileName = SampleVideo();
		p.m_iDuration = 12000;
		return p;
	}

	public static void Video()
	{
		MediaPlayerCtrl p = Player(Kit.Obj("VideoManager"));
		Kit.Add<MedaiPlayerSampleGUI>(Kit.Obj("GUI")).scrMedia = p;
	}

	public static void VideoSphere()
	{
		GameObject sphere = Kit.Obj("Sphere");
		MediaPlayerCtrl p = Player(sphere);
		Kit.Add<MedaiPlayerSampleSphereGUI>(sphere).scrMedia = p;
	}
}
