// Stand-in for Unity's engine: the player loop (Driver: scenes, frames on simulated time, script life cycle,
// coroutines, input feeding), Coroutine, WaitForSeconds, Time, Input, Touch, GUI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Driver
	{
		/// <summary>
		/// Every frame advances simulated time by this fixed step; Unity advances by the measured
		/// time of the frame.
		/// </summary>
		public static float FrameStep = 1f / 60f;
		public static Func<string, bool> SceneBuilder;
		public static string DataPath;
		public static string ServerAddress;
		public static bool Stopped;
		public static List<string> Log = new List<string>();
		public static Vector3 Acceleration;
		public static List<string> GuiButtons = new List<string>();
		public static IEnumerable<GameObject> Objects { get { return scene.Where(g => g.inScene).ToList(); } }

		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<WWW> requests = new List<WWW>();
		internal static List<AudioSource> sources = new List<AudioSource>();
		internal static bool building, inFrame, inFixed;
		internal static string pendingLevel, click;
		internal static double time, levelStart, fixedTime;
		internal static int frame;
		internal static Touch[] touches = new Touch[0], nextTouches;
		internal static HashSet<string> keysDown = new HashSet<string>(), keysUp = new HashSet<string>();
		internal static HashSet<string> nextDown = new HashSet<string>(), nextUp = new HashSet<string>();
		internal static HashSet<KeyCode> codesDown = new HashSet<KeyCode>(), nextCodes = new HashSet<KeyCode>();
		static List<string> guiNow;
		static readonly Dictionary<Type, MethodInfo[]> callbacks = new Dictionary<Type, MethodInfo[]>();
		static readonly string[] callbackNames = { "Awake", "Start", "Update", "FixedUpdate", "OnGUI" };
		const int AWAKE = 0, START = 1, UPDATE = 2, FIXED = 3, ONGUI = 4;

		public static void Reset()
		{
			WaitRequests();
			requests.Clear();
			foreach (var g in scene) Kill(g);
			scene.Clear(); scripts.Clear(); coroutines.Clear(); sources.Clear(); toDestroy.Clear();
			time = fixedTime = levelStart = 0; frame = 0;
			touches = new Touch[0]; nextTouches = null;
			keysDown.Clear(); keysUp.Clear(); nextDown.Clear(); nextUp.Clear(); codesDown.Clear(); nextCodes.Clear();
			Acceleration = Vector3.zero; click = null; GuiButtons = new List<string>(); Log.Clear();
			pendingLevel = null; Application.level = ""; Stopped = false;
			// Random restarts from a fixed seed at each reset, so runs repeat; Unity seeds its
			// generator differently at each start.
			Random.rng = new System.Random(12345);
			PlayerPrefs.loaded = false;
			Camera.ResetMain();
			UnityEngine.Advertisements.Advertisement.ReadyForTests = false;
		}

		public static bool LoadLevel(string name)
		{
			pendingLevel = null;
			foreach (var g in scene) if (g.inScene) Kill(g);
			scene.RemoveAll(g => g.destroyed);
			scripts.RemoveAll(s => s.destroyed); sources.RemoveAll(s => s.destroyed);
			coroutines.Clear(); toDestroy.Clear();
			Application.level = name;
			levelStart = time;
			bool ok;
			building = true;
			try { ok = SceneBuilder != null && SceneBuilder(name); }
			finally { building = false; }
			if (!ok) { Stopped = true; return false; }
			foreach (var s in scripts.ToArray()) TryAwake(s);
			return true;
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !Stopped; i++) Frame();
		}

		public static void Run(float seconds)
		{
			double end = time + seconds - 1e-6;
			while (time < end && !Stopped) Frame();
		}

		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			double end = time + maxSeconds - 1e-6;
			while (!done())
			{
				if (time >= end || Stopped) return false;
				Frame();
			}
			return true;
		}

		public static void SetTouches(params Touch[] touches) { nextTouches = touches; }
		public static void KeyDown(string name) { nextDown.Add(name); }
		public static void KeyUp(string name) { nextUp.Add(name); }
		public static void KeyDown(KeyCode key) { nextCodes.Add(key); }
		public static void ClickGui(string text) { click = text; }

		public static GameObject NewPrefab(string name)
		{
			var g = new GameObject(name);
			g.prefab = true;
			return g;
		}

		static void Frame()
		{
			WaitRequests();
			inFrame = true;
			try
			{
				frame++;
				time += FrameStep;
				touches = nextTouches ?? new Touch[0]; nextTouches = null;
				Swap(ref keysDown, ref nextDown); Swap(ref keysUp, ref nextUp); Swap(ref codesDown, ref nextCodes);
				foreach (var a in sources.ToArray()) if (!a.destroyed) a.Advance(FrameStep);
				foreach (var s in scripts.ToArray()) TryAwake(s);
				foreach (var s in scripts.ToArray())
					if (!s.started && s.awoken && s.enabled && Live(s)) { s.started = true; Call(s, START); }
				inFixed = true;
				// The fixed step is held at 0.02 seconds; Unity takes it from Time.fixedDeltaTime,
				// which can be changed.
				while (fixedTime + 0.02 <= time + 1e-9)
				{
					fixedTime += 0.02;
					foreach (var s in scripts.ToArray()) if (Running(s)) Call(s, FIXED);
				}
				inFixed = false;
				foreach (var s in scripts.ToArray()) if (Running(s)) Call(s, UPDATE);
				ResumeCoroutines();
				guiNow = new List<string>();
				bool drew = false;
				foreach (var s in scripts.ToArray())
					if (Running(s) && Methods(s.GetType())[ONGUI] != null) { drew = true; Call(s, ONGUI); }
				GuiButtons = guiNow;
				if (drew) click = null;
				guiNow = null;
				DestroyPending();
				if (pendingLevel != null) LoadLevel(pendingLevel);
			}
			finally { inFrame = false; inFixed = false; }
		}

		static void Swap<T>(ref HashSet<T> now, ref HashSet<T> next)
		{
			var t = now; now = next; next = t; next.Clear();
		}

		// Waits (bounded, real time) for the requests still in flight, so that every request made in a frame is done
		// in the next one and runs repeat exactly.
		static void WaitRequests()
		{
			var pending = requests.Where(r => !r.task.IsCompleted).Select(r => r.task).ToArray();
			// Blocks the frame; Unity never waits on web requests, which finish over later frames.
			if (pending.Length > 0) Task.WaitAll(pending, TimeSpan.FromSeconds(30));
			foreach (var r in requests) if (r.task.IsCompleted) r.published = true;
			requests.RemoveAll(r => r.published);
		}

		internal static bool IsEngine(Type t)
		{
			return t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine."));
		}

		static bool Live(MonoBehaviour s)
		{
			return !s.destroyed && s.go.live;
		}

		// Started, enabled and live: gets FixedUpdate, Update and OnGUI.
		static bool Running(MonoBehaviour s)
		{
			return s.started && s.enabled && Live(s);
		}

		internal static void TryAwake(MonoBehaviour s)
		{
			if (building || s.awoken || !Live(s)) return;
			s.awoken = true;
			Call(s, AWAKE);
		}

		internal static void Activated(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (var s in scripts.ToArray()) if (!s.awoken && Under(s.go, g)) TryAwake(s);
		}

		// Unity stops the coroutines of an object that is deactivated.
		internal static void Deactivated(GameObject g)
		{
			foreach (var c in coroutines) if (Under(c.owner.go, g)) c.done = true;
		}

		static bool Under(GameObject g, GameObject top)
		{
			for (Transform t = g.transform; t != null; t = t.parent) if (t.go == top) return true;
			return false;
		}

		static MethodInfo[] Methods(Type type)
		{
			MethodInfo[] m;
			if (callbacks.TryGetValue(type, out m)) return m;
			m = new MethodInfo[callbackNames.Length];
			for (int i = 0; i < m.Length; i++)
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && m[i] == null; t = t.BaseType)
					m[i] = t.GetMethod(callbackNames[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			callbacks[type] = m;
			return m;
		}

		// An exception in a callback is logged and ends only that call.
		static void Call(MonoBehaviour s, int which)
		{
			MethodInfo m = Methods(s.GetType())[which];
			if (m == null) return;
			try
			{
				object r = m.Invoke(s, null);
				if (r is IEnumerator) s.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			if (routine == null || owner.destroyed || !owner.go.activeInHierarchy)
			{
				if (routine != null) Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.ranFrame = frame;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { Debug.LogException(e); c.done = true; return; }
			object y = c.routine.Current;
			if (y is WaitForSeconds) c.until = time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator) y = Start(c.owner, (IEnumerator)y);
			c.wait = y;
		}

		static bool Ready(Coroutine c)
		{
			object y = c.wait;
			if (y is WaitForSeconds) return time >= c.until - 1e-6;
			if (y is WWW) return ((WWW)y).isDone;
			if (y is Coroutine) return ((Coroutine)y).done;
			return true;
		}

		static void ResumeCoroutines()
		{
			for (int i = 0; i < coroutines.Count; i++)
			{
				var c = coroutines[i];
				if (c.done || c.ranFrame == frame) continue;
				if (c.owner.destroyed || c.owner.go.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (Ready(c)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void DestroyPending()
		{
			var list = toDestroy.ToArray();
			toDestroy.Clear();
			foreach (var o in list)
			{
				if (o is GameObject)
				{
					var g = (GameObject)o;
					if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
					g.transform.tparent = null;
					Kill(g);
				}
				else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
				else if (o is Component) { o.destroyed = true; ((Component)o).go.comps.Remove((Component)o); }
				else o.destroyed = true;
			}
			scene.RemoveAll(g => g.destroyed);
			scripts.RemoveAll(s => s.destroyed);
			sources.RemoveAll(s => s.destroyed);
			foreach (var c in coroutines) if (c.owner.destroyed) c.done = true;
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.comps) c.destroyed = true;
			foreach (var ch in g.transform.children) Kill(ch.go);
		}

		internal static bool GuiButton(string text)
		{
			if (guiNow != null) guiNow.Add(text);
			if (click == null || click != text) return false;
			click = null;
			return true;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal bool done;
		internal int ranFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time { get { return (float)Driver.time; } }
		public static float deltaTime { get { return Driver.inFixed ? 0.02f : Driver.FrameStep; } }
		public static float smoothDeltaTime { get { return Driver.FrameStep; } }
		/// <summary>
		/// Gives the simulated clock, the same as Time.time; Unity's value is real elapsed time,
		/// which keeps moving within a frame.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Driver.time; } }
		public static float timeSinceLevelLoad { get { return (float)(Driver.time - Driver.levelStart); } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		Vector2 pos, delta;
		TouchPhase ph;

		public Touch(Vector2 position, TouchPhase phase, Vector2 deltaPosition) { pos = position; ph = phase; delta = deltaPosition; }

		public Vector2 position { get { return pos; } }
		public Vector2 deltaPosition { get { return delta; } }
		public TouchPhase phase { get { return ph; } }
	}

	public static class Input
	{
		public static int touchCount { get { return Driver.touches.Length; } }
		public static Touch[] touches { get { return (Touch[])Driver.touches.Clone(); } }
		public static Touch GetTouch(int index) { return Driver.touches[index]; }
		public static Vector3 acceleration { get { return Driver.Acceleration; } }
		public static bool GetKeyDown(string name) { return Driver.keysDown.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return Driver.codesDown.Contains(key); }
		public static bool GetKeyUp(string name) { return Driver.keysUp.Contains(name); }
	}

	public static class GUI
	{
		/// <summary>
		/// The rectangle is ignored: a button counts as pressed only when its text matches the one
		/// given to Driver.ClickGui, and only the first such call in the frame gets true because
		/// the click is then cleared; Unity tests the pointer against the rectangle.
		/// </summary>
		public static bool Button(Rect position, string text) { return Driver.GuiButton(text); }
	}
}
