// Stand-in for Unity's engine: textures, materials, renderers, legacy GUI elements (GUITexture, GUIText), TextMesh,
// particles, animation, the one fixed main Camera, Physics.Raycast and Collider. No drawing: holders the host reads.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	// Pixels row by row from the bottom, as in Unity.
	public sealed class Texture2D : Texture
	{
		internal Color[] pixels;

		public Texture2D(int width, int height) { w = width; h = height; pixels = new Color[width * height]; }

		/// <summary>
		/// Outside the texture this returns a zero Color (transparent black), while Unity clamps or
		/// repeats the coordinates according to the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < w && y < h ? pixels[y * w + x] : new Color(); }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
		public void SetPixels(Color[] colors, int miplevel) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		/// <summary>
		/// This does nothing here, because the pixels array is read directly, while Unity's Apply
		/// uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var data = new byte[w * h * 4];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color c = pixels[y * w + x];
					int i = ((h - 1 - y) * w + x) * 4;
					data[i] = B(c.r); data[i + 1] = B(c.g); data[i + 2] = B(c.b); data[i + 3] = B(c.a);
				}
			using (var ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}

		static byte B(float f) { return (byte)Math.Round(Mathf.Clamp(f, 0f, 1f) * 255f); }

		// PNG or JPEG bytes; anything else gives Unity's 8x8 stand-in texture.
		internal static Texture2D Decode(byte[] bytes)
		{
			try
			{
				var img = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				var t = new Texture2D(img.Width, img.Height);
				for (int y = 0; y < img.Height; y++)
					for (int x = 0; x < img.Width; x++)
					{
						int i = ((img.Height - 1 - y) * img.Width + x) * 4;
						t.pixels[y * img.Width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
					}
				return t;
			}
			catch (Exception)
			{
				return new Texture2D(8, 8);
			}
		}
	}

	public class Material : Object
	{
		internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; textures = new Dictionary<string, Texture>(source.textures); }

		public Color color { get; set; } = Color.white;
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public sealed class Mesh : Object { }

	public sealed class Sprite : Object { }

	public class Renderer : Component
	{
		Material mat;
		[NonSerialized] bool own;

		public bool enabled { get; set; } = true;

		// As in Unity, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				if (!own) { mat = mat == null ? new Material() : new Material(mat); own = true; }
				return mat;
			}
			set { mat = value; own = false; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public Color startColor { get; set; }
		/// <summary>
		/// This does nothing here, while Unity's starts the particle system emitting.
		/// </summary>
		public void Play() { }
	}

	public sealed class Animator : Behaviour
	{
		public string CurrentState { get; private set; }
		/// <summary>
		/// This only records the state name for the host to read, while Unity's Animator switches
		/// to that state and plays it.
		/// </summary>
		public void Play(string stateName) { CurrentState = stateName; }
	}

	public sealed class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// This only sets isPlaying, which then stays true, while Unity's plays the default clip
		/// and isPlaying turns false when it ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public sealed class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }

		// The rectangle at transform.position (viewport 0..1 times the screen size) plus pixelInset.
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			Rect r = pixelInset;
			return new Rect(p.x * Screen.width + r.x, p.y * Screen.height + r.y, r.width, r.height);
		}

		public bool HitTest(Vector3 screenPosition)
		{
			return enabled && gameObject.activeInHierarchy && GetScreenRect().Contains(screenPosition);
		}
	}

	public sealed class GUIText : Behaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; }
	}

	// One fixed orthographic camera at (0, 0, -10) looking along +z, 8 world units from the middle to the top of its
	// viewport (so about -14.2..14.2 by -8..8 on the 1280x720 screen with the full viewport).
	public sealed class Camera : Behaviour
	{
		static Camera cam;
		const float HalfHeight = 8f;

		public static Camera main
		{
			get
			{
				if (cam == null)
				{
					cam = Driver.NewPrefab("Main Camera").AddComponent<Camera>();
					cam.transform.position = new Vector3(0f, 0f, -10f);
				}
				return cam;
			}
		}

		internal static void ResetMain() { cam = null; }

		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float pw = rect.width * Screen.width, ph = rect.height * Screen.height;
			float u = (position.x - rect.x * Screen.width) / pw, v = (position.y - rect.y * Screen.height) / ph;
			Vector3 c = transform.position;
			return new Vector3(c.x + (u * 2f - 1f) * HalfHeight * pw / ph, c.y + (v * 2f - 1f) * HalfHeight, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pw = rect.width * Screen.width, ph = rect.height * Screen.height;
			Vector3 c = transform.position;
			float u = ((position.x - c.x) / (HalfHeight * pw / ph) + 1f) / 2f, v = ((position.y - c.y) / HalfHeight + 1f) / 2f;
			return new Vector3(rect.x * Screen.width + u * pw, rect.y * Screen.height + v * ph, position.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), new Vector3(0f, 0f, 1f));
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	// A box around the object's position (size in the object's space, scaled with it, rotation ignored), like Unity's BoxCollider.
	public class Collider : Component
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public static class Physics
	{
		// The nearest collider of an active scene object whose box the ray passes through.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (var g in Driver.scene)
			{
				if (!g.live) continue;
				foreach (var comp in g.comps)
				{
					Collider c = comp as Collider;
					if (c == null) continue;
					Vector3 mid = g.transform.position, half = Vector3.Scale(g.transform.lossyScale, c.size) / 2f;
					float t;
					if (Hit(ray, mid, half, out t) && t < best)
					{
						best = t;
						hitInfo = new RaycastHit { collider = c };
					}
				}
			}
			return hitInfo.collider != null;
		}

		static bool Hit(Ray r, Vector3 mid, Vector3 half, out float t)
		{
			// Because lo starts at 0, a ray that starts inside a box hits it at t = 0, while
			// Unity's Physics.Raycast does not detect colliders that contain the ray's origin.
			float lo = 0f, hi = float.PositiveInfinity;
			t = 0f;
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
			float[] m = { mid.x, mid.y, mid.z }, h = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < m[i] - h[i] || o[i] > m[i] + h[i]) return false;
					continue;
				}
				float a = (m[i] - h[i] - o[i]) / d[i], b = (m[i] + h[i] - o[i]) / d[i];
				if (a > b) { float x = a; a = b; b = x; }
				lo = Math.Max(lo, a); hi = Math.Min(hi, b);
				if (lo > hi) return false;
			}
			t = lo;
			return true;
		}
	}
}
