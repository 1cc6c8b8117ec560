// Stand-in for Unity's engine: Object, Component, Behaviour, MonoBehaviour, GameObject, Transform, RectTransform,
// Instantiate/Destroy, the component attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName;
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static implicit operator bool(Object exists) { return (object)exists != null && !exists.destroyed; }
		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) { bool an = !a, bn = !b; return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original) { return Clone(original, null); }
		/// <summary>
		/// The rotation argument is ignored here; Unity gives the copy that rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position); }
		public static void Destroy(Object obj) { if ((object)obj != null) Driver.toDestroy.Add(obj); }

		// Deep copy of an object with its children and components, as Unity copies serialized fields: public fields
		// of scripts, the state of engine components; references into the copied hierarchy are pointed at the copies.
		static Object Clone(Object original, Vector3? position)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if (src == null && original is Component) src = ((Component)original).go;
			if (src == null) return original is Material ? new Material((Material)original) : (Object)original.MemberwiseClone();
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(src, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			foreach (var p in pairs) if (p.Value is MonoBehaviour) Driver.TryAwake((MonoBehaviour)p.Value);
			return original is Component ? map[original] : root;
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(s.name, s.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			g.self = s.self;
			map[s] = g;
			foreach (var c in s.comps)
			{
				Component n = c is Transform ? g.transform : g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			if (parent != null) { g.transform.tparent = parent; parent.children.Add(g.transform); }
			foreach (var ch in s.transform.children) CloneTree(ch.go, g.transform, map, pairs);
			return g;
		}

		static void CopyFields(Component a, Component b, Dictionary<Object, Object> map)
		{
			for (Type t = a.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = Driver.IsEngine(t);
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
#pragma warning disable SYSLIB0050
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
#pragma warning restore SYSLIB0050
					if (!engine && (!f.IsPublic || !Serializable(f.FieldType))) continue;
					f.SetValue(b, Remap(f.GetValue(a), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if ((object)o != null) { Object n; return map.TryGetValue(o, out n) ? n : o; }
			Array arr = v as Array;
			if (arr != null)
			{
				arr = (Array)arr.Clone();
				for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
				return arr;
			}
			IList list = v as IList;
			if (list != null && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in list) n.Add(Remap(e, map));
				return n;
			}
			return v;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type[] types;
		public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Component c = t.go.Get(typeof(T));
				if (c != null) return (T)c;
			}
			// When no parent has the component, this falls back to GetComponent, which adds a
			// missing engine component; Unity returns null instead.
			return GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Driver.Start(this, routine); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool self = true, prefab;
		Transform tr;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			tr.go = this;
			comps.Add(tr);
			Driver.scene.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy
		{
			get { for (Transform t = tr; t != null; t = t.parent) if (!t.go.self) return false; return true; }
		}
		internal bool inScene
		{
			get { Transform t = tr; while (t.parent != null) t = t.parent; return !t.go.prefab && !destroyed; }
		}
		// A scene object (not a prefab, not destroyed) that is active: what Find, Raycast and the callbacks see.
		internal bool live { get { return inScene && activeInHierarchy; } }

		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			if (value) Driver.Activated(this); else Driver.Deactivated(this);
		}

		internal Component Get(Type t)
		{
			foreach (var c in comps) if (t.IsInstanceOfType(c)) return c;
			return null;
		}

		// The real scene objects carry their engine components, so an engine component that is missing is added.
		public Component GetComponent(Type type)
		{
			Component c = Get(type);
			// Unity returns null for a component the object lacks.
			if (c == null && Driver.IsEngine(type) && !type.IsAbstract) c = AddComponent(type);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		// The components this object holds; adds none.
		public T[] GetComponents<T>() where T : Component { return comps.OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(tr is RectTransform)) tr = tr.ToRect();
			if (typeof(Transform).IsAssignableFrom(type)) return tr;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var r in rc.types) if (r != null && Get(r) == null) AddComponent(r);
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			if (c is MonoBehaviour) Driver.TryAwake((MonoBehaviour)c);
			return c;
		}

		internal Component Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour) Driver.scripts.Add((MonoBehaviour)c);
			if (c is AudioSource) Driver.sources.Add((AudioSource)c);
			return c;
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (var g in Driver.scene)
			{
				Transform t = g.tr;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.go.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 && (!rooted || t == null) && g.live) return g;
			}
			return null;
		}
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform tparent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one, le;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		/// <summary>
		/// Scale is multiplied axis by axis and parent rotation is ignored; Unity's lossy scale
		/// takes rotation into account.
		/// </summary>
		public Vector3 lossyScale { get { return tparent == null ? ls : Vector3.Scale(tparent.lossyScale, ls); } }
		public Vector3 position
		{
			// The local position is scaled by the parent and added, but it is not turned by the
			// parent's rotation as it is in Unity.
			get { return tparent == null ? lp : tparent.position + Vector3.Scale(tparent.lossyScale, lp); }
			set { lp = tparent == null ? value : Div(value - tparent.position, tparent.lossyScale); }
		}
		public Vector3 localEulerAngles { get { return Norm(le); } set { le = value; } }
		public Vector3 eulerAngles
		{
			// World angles are the parent's angles plus the local angles, axis by axis; Unity
			// composes the rotations, which gives other angles once more than one axis is turned.
			get { return Norm(tparent == null ? le : tparent.eulerAngles + le); }
			set { le = tparent == null ? value : value - tparent.eulerAngles; }
		}
		public Transform parent { get { return tparent; } set { SetParent(value); } }

		public void Rotate(float xAngle, float yAngle, float zAngle) { le += new Vector3(xAngle, yAngle, zAngle); }

		// Keeps the world position, scale and angles, as Unity does.
		public void SetParent(Transform parent)
		{
			for (Transform t = parent; t != null; t = t.tparent) if (t == this) return;
			Vector3 p = position, s = lossyScale, e = eulerAngles;
			bool wasActive = go.activeInHierarchy;
			if (tparent != null) tparent.children.Remove(this);
			tparent = parent;
			if (parent != null) parent.children.Add(this);
			position = p;
			ls = parent == null ? s : Div(s, parent.lossyScale);
			eulerAngles = e;
			if (!wasActive && go.activeInHierarchy) Driver.Activated(go);
			else if (wasActive && !go.activeInHierarchy) Driver.Deactivated(go);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (var part in name.Split('/'))
			{
				Transform found = null;
				foreach (var c in t.children) if (c.go.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		internal Transform ToRect()
		{
			var r = new RectTransform { go = go, tparent = tparent, children = children, lp = lp, ls = ls, le = le };
			if (tparent != null) tparent.children[tparent.children.IndexOf(this)] = r;
			foreach (var c in children) c.tparent = r;
			go.comps[go.comps.IndexOf(this)] = r;
			return r;
		}

		static float D(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z)); }
		static float N(float a) { a %= 360f; return a < 0f ? a + 360f : a; }
		static Vector3 Norm(Vector3 v) { return new Vector3(N(v.x), N(v.y), N(v.z)); }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

		// Corners of the rectangle (pivot in its middle), clockwise from bottom left, rotation ignored.
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Vector3 p = position, s = lossyScale;
			float hx = sizeDelta.x * s.x / 2f, hy = sizeDelta.y * s.y / 2f;
			fourCornersArray[0] = new Vector3(p.x - hx, p.y - hy, p.z);
			fourCornersArray[1] = new Vector3(p.x - hx, p.y + hy, p.z);
			fourCornersArray[2] = new Vector3(p.x + hx, p.y + hy, p.z);
			fourCornersArray[3] = new Vector3(p.x + hx, p.y - hy, p.z);
		}
	}
}
