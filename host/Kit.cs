// Host helpers: build scene objects the way Unity's scene files would hold them (names, engine components, places);
// find files of the repository.
using System;
using System.IO;
using UnityEngine;

public static class Kit
{
	public static string L(int id) { return ResourceBootstrap.LookupString(id); }

	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	// A GUITexture at a viewport place with a 100x60 pixel rectangle around it, so distinct places are distinct buttons.
	public static GameObject GuiButton(string name, float vx, float vy, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		go.transform.position = new Vector3(vx, vy, 0f);
		Add<GUITexture>(go).pixelInset = new Rect(-50f, -30f, 100f, 60f);
		return go;
	}

	// An object with an Animator (the scripts play its states).
	public static GameObject Animated(string name, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		Add<Animator>(go);
		return go;
	}

	// A GuiButton with an Animator.
	public static GameObject AnimatedButton(string name, float vx, float vy, GameObject parent = null)
	{
		GameObject go = GuiButton(name, vx, vy, parent);
		Add<Animator>(go);
		return go;
	}

	public static GameObject GuiText(string name, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		Add<GUIText>(go);
		return go;
	}

	// Centre of a GUITexture's screen rectangle, or the object's position seen through Camera.main.
	public static Vector2 ScreenPoint(GameObject go)
	{
		GUITexture t = Find<GUITexture>(go);
		if (t != null)
		{
			Rect r = t.GetScreenRect();
			return new Vector2(r.x + r.width / 2f, r.y + r.height / 2f);
		}
		Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
		return new Vector2(s.x, s.y);
	}

	// The repository file or folder at `path`, found from the program's folder upwards; null if there is none.
	public static string RepoFile(string path)
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, path)) || Directory.Exists(Path.Combine(d.FullName, path)))
				return Path.Combine(d.FullName, path);
		return null;
	}

	// The component if the object has it; never adds one (GetComponent adds missing engine components).
	public static T Find<T>(GameObject go) where T : Component
	{
		T[] all = go.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}

	// A silent clip (blank art).
	public static AudioClip Clip(string name, float seconds = 0.1f)
	{
		return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
	}

	// ScreenFade's black cover and loading text, in every scene that has a ScreenFade.
	public static void FadeObjects()
	{
		Add<GUITexture>(Obj(L(11328)));
		GuiText(L(11333));
	}
}
