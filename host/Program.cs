// The start: plays Unity's part through the engine stand-in's Driver (scenes, frames, input, screen).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game's scenes from the command line. Setup registers each host scene builder and the
/// level names the game loads, then hands Build to Driver so level loads rebuild the matching
/// scene. Open resets Driver and loads a scene under the level name the game itself would use, so
/// Build sees the same name either way. An optional input script then turns each line into touches,
/// keys, GUI clicks or reflective calls, each followed by Driver frames. Screen prints the visible
/// texts, and Main maps a bad scene to exit code 2 and a failing script to 1.
/// </summary>
public static class HostApp
{
	// Scenes by host name.
	public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
	// Level names the game asks for -> host scene (only where the code shows which scene a level is).
	public static readonly Dictionary<string, string> Levels = new Dictionary<string, string>();
	static bool ready;

	public static void Setup()
	{
		// Setup does its work once per process, although Open calls it on every run; a second pass
		// would add duplicate entries to the prefix lists.
		if (ready)
			return;
		ready = true;
		WWW.LocalPrefixes.Add(Kit.L(15274));
		WWW.ServerPrefixes.AddRange(new[] { Kit.L(15305), "https://www.rhythm-game.example", "http://www.rhythm-game.example", "http://www.rhythmgame.example" });
		// The device description: the marker, then the two-digit platform level (menuMus and GameController read the two
		// characters 4 places after the marker's start, and need at least 14).
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_OS")))
			Environment.SetEnvironmentVariable("GAME_OS", Kit.L(15195) + "19");
		Scenes["menu"] = MenuScene.Build;
		Scenes["game"] = GameScene.Build;
		Scenes["bonus"] = SmallScenes.Bonus;
		Scenes["calibration"] = SmallScenes.Calibration;
		Scenes["sync"] = SmallScenes.Sync;
		Scenes["sync2"] = SmallScenes.Sync2;
		Scenes["music"] = SmallScenes.Music;
		Scenes["video"] = SmallScenes.Video;
		Scenes["video-sphere"] = SmallScenes.VideoSphere;
		Levels[Kit.L(13424)] = "menu";
		Levels[Kit.L(11365)] = "game";
		Levels[Kit.L(12215)] = "bonus";
		// From here on, every level load goes through Build, whether it comes from Open or from
		// game code.
		Driver.SceneBuilder = Build;
	}

	// A level name the game uses, or a host scene name (the scenes no game code loads by name).
	static bool Build(string level)
	{
		string scene;
		// A level name is looked up first, and a host scene name is the fallback; a name that is
		// neither prints a message and returns false.
		if (!Levels.TryGetValue(level, out scene))
			scene = Scenes.ContainsKey(level) ? level : null;
		if (scene == null)
		{
			Console.WriteLine("level " + level + ": not part of this program, the run ends");
			return false;
		}
		Console.WriteLine("level " + level + " -> scene " + scene);
		Scenes[scene]();
		return true;
	}

	public static bool Open(string scene)
	{
		Setup();
		Driver.Reset();
		// Reverse lookup: for "game" this finds the key L(11365). For a scene with no level, such
		// as "sync", FirstOrDefault yields a default pair whose Key is null, so the scene name
		// itself is loaded and Build accepts it from Scenes.
		string level = Levels.FirstOrDefault(p => p.Value == scene).Key ?? scene;
		// The ContainsKey check comes first, so an unknown name never reaches Driver.LoadLevel.
		return Scenes.ContainsKey(scene) && Driver.LoadLevel(level);
	}

	public static void RunScript(IEnumerable<string> lines)
	{
		foreach (string raw in lines)
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			// Run returns false only for "end", and a stopped Driver also ends the script; an
			// unknown command or a missing object throws, and Main reports it.
			if (Driver.Stopped || !Run(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)))
				return;
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// `L<id>` stands for ResourceBootstrap.LookupString(id), also in a path a/b and joined to text with + (L9891+4).
	public static string Name(string s)
	{
		// Each path segment is split on '+', and a piece that is L followed only by digits becomes
		// the looked-up text. A bare "L" or "Lx" stays literal, so L9891+4 gives the text of 9891
		// followed by "4".
		return string.Join("/", s.Split('/').Select(n => string.Concat(n.Split('+').Select(p =>
			p.Length > 1 && p[0] == 'L' && p.Skip(1).All(char.IsDigit) ? Kit.L(int.Parse(p.Substring(1))) : p))));
	}

	static GameObject Obj(string s)
	{
		GameObject go = GameObject.Find(Name(s));
		if (go == null)
			throw new ArgumentException("no object " + s);
		return go;
	}

	static void Touch(Vector2 p, TouchPhase phase, Vector2 d)
	{
		// Each touch is set for a single Step, so every phase is seen for exactly one frame.
		Driver.SetTouches(new Touch(p, phase, d));
		Driver.Step();
	}

	static bool Run(string[] a)
	{
		switch (a[0])
		{
			case "wait": Driver.Run(F(a[1])); break;
			case "frames": Driver.Step(int.Parse(a[1])); break;
			case "tap":
				// A tap takes two frames, Began then Ended, at the centre of the object's
				// GUITexture rectangle or at its projected position.
				Vector2 p = Kit.ScreenPoint(Obj(a[1]));
				Touch(p, TouchPhase.Began, Vector2.zero);
				Touch(p, TouchPhase.Ended, Vector2.zero);
				break;
			case "touch":
				Touch(new Vector2(F(a[1]), F(a[2])), (TouchPhase)Enum.Parse(typeof(TouchPhase), a[3]),
					a.Length > 5 ? new Vector2(F(a[4]), F(a[5])) : Vector2.zero);
				break;
			case "drag":
				Vector2 from = new Vector2(F(a[1]), F(a[2])), to = new Vector2(F(a[3]), F(a[4]));
				// The drag time (0.25 s by default) is split into whole frames, at least one. With
				// a 0.05 s step, 0.25 s gives n = 5 Moved frames, each covering a fifth of the way
				// with its delta measured from the previous point.
				int n = Math.Max(1, (int)Math.Round((a.Length > 5 ? F(a[5]) : 0.25f) / Driver.FrameStep));
				Touch(from, TouchPhase.Began, Vector2.zero);
				Vector2 last = from;
				for (int i = 1; i <= n; i++)
				{
					Vector2 q = from + (to - from) * ((float)i / n);
					Touch(q, TouchPhase.Moved, q - last);
					last = q;
				}
				Touch(to, TouchPhase.Ended, Vector2.zero);
				break;
			case "key":
				string key = Name(a[1]);
				// A KeyCode name gets only a down event, so "up" alone on a KeyCode does nothing.
				// Any other name gets down and then up, one frame each.
				bool code = Enum.GetNames(typeof(KeyCode)).Contains(key);
				if (a.Length < 3 || a[2] == "down")
				{
					if (code) Driver.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), key)); else Driver.KeyDown(key);
					Driver.Step();
				}
				if ((a.Length < 3 || a[2] == "up") && !code)
				{
					Driver.KeyUp(key);
					Driver.Step();
				}
				break;
			case "tilt": Driver.Acceleration = new Vector3(F(a[1]), F(a[2]), F(a[3])); break;
			case "click":
				Obj(a[1]).GetComponent<Button>().onClick.Invoke();
				Driver.Step();
				break;
			case "call":
				object r = Call(Obj(a[1]), a[2], a[3], a.Length > 4 ? string.Join(" ", a.Skip(4)) : null);
				if (r != null)
					Console.WriteLine(a[1] + " " + a[2] + "." + a[3] + " = " + r);
				Driver.Step();
				break;
			case "gui":
				Driver.ClickGui(string.Join(" ", a.Skip(1)));
				Driver.Step();
				break;
			case "screen": Console.Write(Screen()); break;
			case "end": return false;
			default: throw new ArgumentException("unknown command " + a[0]);
		}
		return true;
	}

	// A public method of a component, by name, with an optional string argument (converted to the parameter's type).
	public static object Call(GameObject go, string component, string method, string arg)
	{
		// Types are matched by simple name across the engine and game assemblies, and no match
		// throws out of First. The method is the first one with that name taking zero or one
		// argument, and the text is converted to its parameter type in the invariant culture, so
		// "1.5" reads as a float.
		Type t = new[] { typeof(Component).Assembly, typeof(ScreenFade).Assembly }.SelectMany(x => x.GetTypes()).First(x => x.Name == component && typeof(Component).IsAssignableFrom(x));
		object c = typeof(GameObject).GetMethods().First(m => m.Name == "GetComponent" && m.IsGenericMethod && m.GetParameters().Length == 0).MakeGenericMethod(t).Invoke(go, null);
		MethodInfo mi = t.GetMethods().First(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1));
		object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, mi.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
		// Only exceptions thrown inside the method are caught: they are logged and give null so
		// the script goes on. Lookup failures above still throw.
		try { return mi.Invoke(c, args); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
	}

	// The level and every visible GUIText, Text and TextMesh with its object's name; the GUI buttons of the last OnGUI.
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder("screen, level " + Application.loadedLevelName + "\n");
		foreach (GameObject go in Driver.Objects)
		{
			if (!go.activeInHierarchy)
				continue;
			GUIText g = Kit.Find<GUIText>(go);
			Text u = Kit.Find<Text>(go);
			TextMesh m = Kit.Find<TextMesh>(go);
			// An enabled GUIText wins over an enabled Text, which wins over any TextMesh. Newlines
			// are escaped so each object stays on one printed line.
			string s = g != null && g.enabled ? g.text : u != null && u.enabled ? u.text : m != null ? m.text : null;
			if (!string.IsNullOrEmpty(s))
				sb.Append("  " + go.name + ": " + s.Replace("\n", "\\n") + "\n");
		}
		if (Driver.GuiButtons.Count > 0)
			sb.Append("  gui: " + string.Join(" | ", Driver.GuiButtons) + "\n");
		return sb.ToString();
	}

	public static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.WriteLine("usage: Host <" + "menu|game|bonus|calibration|sync|sync2|music|video|video-sphere> [input script]");
			return 2;
		}
		if (!Open(args[0]))
		{
			Console.WriteLine("unknown scene " + args[0]);
			return 2;
		}
		int rc = 0;
		if (args.Length > 1)
		{
			try { RunScript(File.ReadAllLines(args[1])); }
			catch (Exception e) { Console.WriteLine("script stopped: " + e.Message); rc = 1; }
		}
		else
		{
			// Without a script, the scene runs for five seconds before the screen is printed once.
			Driver.Run(5f);
			Console.Write(Screen());
		}
		// Unity writes PlayerPrefs when the player quits.
		PlayerPrefs.Save();
		return rc;
	}
}
